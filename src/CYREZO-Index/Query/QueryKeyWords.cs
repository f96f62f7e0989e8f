using System.Data.SqlClient;
using System.Collections;
using Connet;
using CYREZO.Utility;

namespace CYREZO.Query
{
	/// <summary>
	/// Summary description for QueryKeyWords.
	/// </summary>
	public class QueryKeyWords
	{
		public string word;
		public ArrayList orWords;

		/// <summary>
		/// 构造函数
		/// </summary>
		public QueryKeyWords()
		{
			// orWords starts empty, while word stays null until it is assigned.
			orWords = new ArrayList();
		}
	}
}
