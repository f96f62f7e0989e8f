/*
 * Reads rows from the knowledge server's database connection into a DataTable named after the
 * table.
 */
using System.Data;
using System.Data.SqlClient;
using Connet;

namespace CYREZO.Utility
{
	/// <summary>
	/// 数据库访问：在知识库服务器的数据库连接上读表
	/// </summary>
	public class DataBase
	{
		/// <summary>
		/// 取得表中满足条件的记录
		/// </summary>
		/// <param name="table">表名</param>
		/// <param name="where">条件</param>
		/// <returns>记录集</returns>
		public static DataTable GetTable(string table, string where)
		{
			// The condition is inserted as is after where; callers pass "1=1" to get every row.
			SqlDataAdapter adapter = new SqlDataAdapter("select * from " + table + " where " + where, (SqlConnection)Server.CurServer.Database);
			DataSet ds = new DataSet();
			adapter.Fill(ds, table);
			return ds.Tables[table];
		}
	}
}
