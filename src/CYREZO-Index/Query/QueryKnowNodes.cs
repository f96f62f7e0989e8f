using System.Data.SqlClient;
using System.Collections;
using Connet;
using CYREZO.Utility;
namespace CYREZO.Query
{
	/// <summary>
	/// Summary description for QueryKnowNodes.
	/// </summary>
	public class QueryKnowNodes
	{
		public KnowNode node;
		public ArrayList orNodes;

		/// <summary>
		/// 构造函数
		/// </summary>
		public QueryKnowNodes()
		{
			// orNodes starts empty, while node stays null until it is assigned.
			orNodes = new ArrayList();
		}
	}
}
