/*
 * Starts the system once: opens the database, builds the knowledge server on its connection,
 * shares its current domain with PublicModel, fills the Utilities tables, and opens the index when
 * it exists.
 */
using System;
using Connet;
using Lucene.Net.Index;

namespace CYREZO.Utility
{
	/// <summary>
	/// 系统启动：打开数据库，装载知识库领域，填充公共表，打开整合索引
	/// </summary>
	public class Load
	{
		public static Domain domain;
		public static IndexReader reader;

		/// <summary>
		/// 宿主程序启动时调用一次
		/// </summary>
		/// <param name="strConnection">数据库连接串</param>
		/// <param name="indexDir">整合索引的路径</param>
		public static void Start(string strConnection, string indexDir)
		{
			VSESOA.Store.DataBase db = new VSESOA.Store.DataBase(strConnection);
			if (!db.Open())
				throw new ArgumentException("数据库没有连接成功！");
			Server server = new Server(db.SqlCnn);
			domain = server.CurDomain;
			PublicModel.domain = domain;
			Utilities.Fill(domain);
			// If no index exists, reader stays null.
			if (IndexReader.IndexExists(indexDir))
				reader = IndexReader.Open(indexDir);
		}
	}
}
