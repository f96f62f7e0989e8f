/*
 * Runs one job of the search library from the command line against a database file, then prints
 * what the job produced. Start builds the database from three SQL scripts beside the program if
 * the file is missing, then passes the same connection string and the integrated index folder to
 * Load.Start. Main then either runs one indexer over a fixed index folder and prints the affected
 * tables, or runs one searcher and prints its result tables. For the search commands, the number
 * and content of the optional arguments choose which Results overload is called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Connet;
using CYREZO.IndexFiles;
using CYREZO.KnowNodeIndex;
using CYREZO.Searcher;
using CYREZO.Utility;

namespace CYREZO.Example
{
	/// <summary>
	/// 宿主程序的示例：建库、启动，然后执行一项工作并打印结果
	/// </summary>
	public class Program
	{
		public static int Main(string[] args)
		{
			// Both the database file and the command are required, so fewer than two arguments
			// prints the usage line and returns 1.
			if (args.Length < 2)
			{
				Console.WriteLine("usage: example <database file> <categorize|index-files|index-integrate|index|index-products|search|product-search|integrate-search> [query] [node] [start]");
				return 1;
			}
			// An absent query becomes the empty string, so the searchers always receive a non-null
			// query.
			string query = args.Length > 2 ? args[2] : "";
			// Null (no argument) and the empty string are kept apart: null picks the query-only
			// overload, and an empty string picks the paged overload without a node.
			string node = args.Length > 3 ? args[3] : null;
			// Convert.ToInt32 throws FormatException for a non-numeric start, before the database
			// is touched.
			int start = args.Length > 4 ? Convert.ToInt32(args[4]) : 0;
			// Start runs before the switch, so even an unknown command creates and loads the
			// database.
			Start(args[0]);
			switch (args[1])
			{
				case "categorize":
					Console.WriteLine("UpdateCat: " + new FileInfosCatetory().UpdateCat());
					// The filter "1=1" selects every row of the table.
					Print(DataBase.GetTable("fileInfos", "1=1"));
					break;
				case "index-files":
					new IndexingFiles().IndexFiles("c:\\index");
					Print(DataBase.GetTable("fileInfos", "1=1"));
					break;
				case "index-integrate":
					new IntegrateIndex().IndexFilesVideo("c:\\index");
					Print(DataBase.GetTable("fileInfos", "1=1"));
					Print(DataBase.GetTable("mobile", "1=1"));
					break;
				case "index":
					new CYREZO.IndexFiles.Index().Indexing("c:\\integrateindex");
					Print(DataBase.GetTable("fileInfos", "1=1"));
					Print(DataBase.GetTable("mobile", "1=1"));
					break;
				case "index-products":
					new ProductIndex().IndexProductInfo("c:\\productindex", false);
					Print(DataBase.GetTable("mobile", "1=1"));
					break;
				case "search":
					if (node == null)
						Print(new Search().Results(query));
					else if (node == "")
						Print(new Search().Results(query, start));
					else
						Print(new Search().Results(query, node, start));
					break;
				case "product-search":
					if (node == null)
						Print(new ProductSearcher().Results(query));
					else if (node == "")
						Print(new ProductSearcher().Results(query, start));
					else
						Print(new ProductSearcher().Results(query, node, start));
					break;
				case "integrate-search":
					integrateSearcher searcher = new integrateSearcher();
					if (node == null)
						Print(searcher.Results(query));
					else if (node == "")
						Print(searcher.Results(query, start));
					else
						Print(searcher.Results(query, node, start));
					// The query text is printed after the results, from the same searcher instance
					// that ran them.
					Console.WriteLine(searcher.GetQuery());
					break;
				default:
					Console.WriteLine("unknown command: " + args[1]);
					return 1;
			}
			return 0;
		}

		/// <summary>
		/// 数据库文件不存在时由schema.sql、knowbase.sql和sample.sql建立，然后启动CYREZO
		/// </summary>
		public static void Start(string dbFile)
		{
			// The database is built only when the file is missing, so an existing file is never
			// refreshed from the scripts.
			if (!File.Exists(dbFile))
				CreateDatabase(dbFile);
			Load.Start("Data Source=" + dbFile, "c:\\integrateindex");
		}

		public static void CreateDatabase(string dbFile)
		{
			using SqlConnection conn = new SqlConnection("Data Source=" + dbFile);
			conn.Open();
			using SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			// The scripts run in this fixed order, on one connection and one reused command.
			foreach (string name in new string[] { "schema.sql", "knowbase.sql", "sample.sql" })
			{
				string sql = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, name));
				// Every "{files}" placeholder in a script becomes the path of the files folder
				// beside the program.
				cmd.CommandText = sql.Replace("{files}", Path.Combine(AppContext.BaseDirectory, "files"));
				cmd.ExecuteNonQuery();
			}
			conn.Close();
		}

		private static void Print(DataTable[] tables)
		{
			// Null results print "(no result)". Each table in an array goes through the
			// single-table Print, which handles a null element the same way.
			if (tables == null)
				Console.WriteLine("(no result)");
			else
				foreach (DataTable table in tables)
					Print(table);
		}

		private static void Print(DataTable table)
		{
			if (table == null)
			{
				Console.WriteLine("(no result)");
				return;
			}
			Console.WriteLine("-- " + table.TableName + " " + table.Rows.Count + " rows");
			foreach (DataRow row in table.Rows)
			{
				string line = "";
				foreach (DataColumn col in table.Columns)
				{
					object value = row[col];
					// Null cells and the fileContent column are left out, which keeps each row on
					// one short line.
					if (value == DBNull.Value || col.ColumnName == "fileContent")
						continue;
					// A KnowNode cell prints as tree name, underscore, serial, then its name. The
					// tree_serial part has the same form the search commands accept as a node
					// argument.
					if (value is KnowNode)
						value = ((KnowNode)value).KnowTree.TreeName + "_" + ((KnowNode)value).Serial + " " + ((KnowNode)value).Name;
					line += col.ColumnName + "=" + value + "; ";
				}
				Console.WriteLine(line);
			}
		}
	}
}
