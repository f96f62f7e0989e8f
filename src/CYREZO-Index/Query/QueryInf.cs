using System.Collections;
using Connet;
using Lucene.Net.Index;
using Lucene.Net.Search;
using CYREZO.Query;

namespace CYREZO.Query
{
	/// <summary>
	/// Summary description for QueryInf.
	/// </summary>
	public class QueryInf
	{
		/// <summary>
		/// Both lists start empty, so callers can add items without null checks.
		/// </summary>
		public ArrayList queryKnowNodes; //queryKnowNodes： QueryKnowNodes 型的 ArrayList
		public ArrayList queryKeyWords;  //queryKeyWords： QueryKeyWords 型的 ArrayList
		public QueryInf()
		{
			queryKeyWords = new ArrayList();
			queryKnowNodes = new ArrayList();
		}
	}
}
