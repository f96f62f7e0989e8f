using System;
using System.Data.SqlClient;
using System.IO;
using Connet;
using CYREZO.Example;
using CYREZO.IndexFiles;
using CYREZO.KnowNodeIndex;
using CYREZO.Utility;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Xunit;

namespace CYREZO.Tests
{
	/// <summary>
	/// The example's database and start in a folder of its own (the searchers open fixed folders
	/// relative to it), then every job in the order a host runs them: categorize, the file index,
	/// the product index, the integrated index and the files + products index, each indexer on
	/// rows unmarked again. The start is called again last, so that Load.reader opens the
	/// integrated index.
	/// </summary>
	public class SampleFixture
	{
		public bool Categorized;

		public SampleFixture()
		{
			string dir = Path.Combine(Path.GetTempPath(), "cyrezo-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// sample.db below is a relative name, so it resolves inside this new folder.
			Directory.SetCurrentDirectory(dir);
			Program.Start("sample.db");
			Categorized = new FileInfosCatetory().UpdateCat();
			new IndexingFiles().IndexFiles("c:\\index");
			new ProductIndex().IndexProductInfo("c:\\productindex", true);
			// Indexers skip rows marked indexed; clearing the marks lets the next indexer take
			// every row again.
			Unmark();
			new CYREZO.IndexFiles.Index().Indexing("c:\\integrateindex");
			Unmark();
			new IntegrateIndex().IndexFilesVideo("c:\\filesvideo");
			Program.Start("sample.db");
		}

		public static void Unmark()
		{
			Execute("update fileInfos set fileIndexed='0'; update mobile set isIndex=NULL");
		}

		public static void Execute(string sql)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = (SqlConnection)Server.CurServer.Database;
			cmd.CommandText = sql;
			cmd.ExecuteNonQuery();
		}

		public static Hits Find(string dir, string field, string text)
		{
			// A single unanalyzed term, so the text must match an indexed token exactly.
			return new IndexSearcher(IndexReader.Open(dir)).Search(new TermQuery(new Term(field, text)));
		}

		public static string[] Stored(Hits hits, string field)
		{
			string[] values = new string[hits.Length()];
			for (int i = 0; i < values.Length; i++)
				values[i] = hits.Doc(i).Get(field);
			// Sorted so that assertions do not depend on hit order.
			Array.Sort(values, StringComparer.Ordinal);
			return values;
		}

		public static KnowNode Node(string tree, string serial)
		{
			return PublicModel.FindKnowNode(tree, serial);
		}
	}

	[CollectionDefinition("sample")]
	public class SampleCollection : ICollectionFixture<SampleFixture>
	{
	}
}
