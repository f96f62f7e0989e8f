/*
 * xUnit tests that each run one job or analysis class on the shared sample data and check the
 * rows, index fields or query structures it yields. Every class in the "sample" collection shares
 * one SampleFixture, so these tests do not run in parallel and see the same database and index
 * folders. Tests that change rows or a node serial put them back in finally blocks, so later tests
 * see the original data. The Ids and Names helpers sort their output ordinally, so the assertions
 * do not depend on the order in which results come back.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using CYREZO.Documents;
using CYREZO.Query;
using CYREZO.Searcher;
using CYREZO.Utility;
using Xunit;

namespace CYREZO.Tests
{
	/// <summary>
	/// One test a job, on the example's sample data.
	/// </summary>
	[Collection("sample")]
	public class JobTests
	{
		private SampleFixture sample;

		public JobTests(SampleFixture sample)
		{
			this.sample = sample;
		}

		[Fact]
		public void UpdateCatStoresEachFilesBestNode()
		{
			// The fixture reports whether categorization ran. The stored categories below are only
			// meaningful if it did.
			Assert.True(sample.Categorized);
			DataTable files = DataBase.GetTable("fileInfos", "1=1 order by fileId");
			// Each expected entry is treeName_nodeSer for the files in fileId order. The first
			// four rows are compared.
			string[] expected = { "厂商知识树_01", "厂商知识树_02", "商品分类树_0101", "厂商知识树_02" };
			for (int i = 0; i < expected.Length; i++)
				Assert.Equal(expected[i], files.Rows[i]["treeName"] + "_" + files.Rows[i]["nodeSer"]);
			// The weights are compared to three decimal places.
			Assert.Equal(0.75, (double)files.Rows[0]["fWeight"], 3);
			Assert.Equal(0.5, (double)files.Rows[3]["fWeight"], 3);
		}

		[Fact]
		public void IndexFilesWritesCategoriesOfEachFile()
		{
			// Find searches one index folder for a term in a field. Stored then reads one stored
			// field from those hits.
			Assert.Equal(new string[] { "2", "4" }, SampleFixture.Stored(SampleFixture.Find("c:\\index", "fileCategory", "摩托罗拉"), "fileId"));
			Assert.Equal(new string[] { "1" }, SampleFixture.Stored(SampleFixture.Find("c:\\index", "fileContent", "蓝牙"), "fileId"));
			Assert.Equal(new string[] { "厂商知识树" }, SampleFixture.Stored(SampleFixture.Find("c:\\index", "fileId", "1"), "treeName"));
		}

		[Fact]
		public void IndexFilesVideoWritesFilesAndProducts()
		{
			Assert.Equal(new string[] { "1", "2", "3" }, SampleFixture.Stored(SampleFixture.Find("c:\\filesvideo", "fileType", "3"), "dataId"));
			Assert.Equal(new string[] { "1" }, SampleFixture.Stored(SampleFixture.Find("c:\\filesvideo", "fileCategory", "诺基亚"), "fileId"));
			// isIndex is read back as the string "1", not as a number.
			Assert.Equal("1", DataBase.GetTable("mobile", "dataId=3").Rows[0]["isIndex"]);
		}

		[Fact]
		public void IndexingWritesProductsAndFilesOnTheirNodes()
		{
			Assert.Equal(new string[] { "3" }, SampleFixture.Stored(SampleFixture.Find("c:\\integrateindex", "knowNodeSerial", "0201"), "dataId"));
			Assert.Equal(new string[] { "2", "4" }, SampleFixture.Stored(SampleFixture.Find("c:\\integrateindex", "knowNodeSerial", "02"), "fileId"));
		}

		[Fact]
		public void IndexProductInfoWritesTheProductsNodes()
		{
			Assert.Equal(new string[] { "诺基亚3250" }, SampleFixture.Stored(SampleFixture.Find("c:\\productindex", "dataId", "2"), "knowNodeName"));
			Assert.Equal(new string[] { "3" }, SampleFixture.Stored(SampleFixture.Find("c:\\productindex", "knowNodeSerial", "0201"), "dataId"));
		}

		[Fact]
		public void SearchFindsFilesOfTheNodeWithTheKeyword()
		{
			// The query-only overload returns one table. The paged overloads return an array whose
			// second table holds the page rows.
			DataTable found = new Search().Results("手机 音乐");
			Assert.Equal(new string[] { "1", "2", "4" }, Ids(found.Select()));
			DataTable[] page = new Search().Results("手机 音乐", 0);
			Assert.Equal(3, page[1].Rows.Count);
			// Query words in the abstract are wrapped in a font tag with the colour #C60A00.
			Assert.Contains("<font color=#C60A00>音乐</font>", (string)page[1].Select("fileId='4'")[0]["fileAbstract"]);
			// A node can be given as a "tree_serial" string. The next assertion passes a KnowNode
			// from the fixture instead.
			Assert.Equal(new string[] { "2", "4" }, Ids(new Search().Results("手机 音乐", "厂商知识树_02", 0)[1].Select()));
			Assert.Equal(new string[] { "1" }, Ids(new Search().Results("手机 音乐", SampleFixture.Node("厂商知识树", "01"), 0)[1].Select()));
			// A bare tree name matches as many rows as the unrestricted search.
			Assert.Equal(3, new Search().Results("手机 音乐", "厂商知识树", 0)[1].Rows.Count);
			Search search = new Search();
			search.Results("手机 音乐");
			// GetTableAbstract is called on an instance that has already run Results. It takes
			// either an id array or DataRow[] rows.
			Assert.Contains("音乐", (string)search.GetTableAbstract(new string[] { "1" }).Rows[0]["fileAbstract"]);
			Assert.Contains("音乐", (string)search.GetTableAbstract(found.Select("fileId='4'")).Rows[0]["fileAbstract"]);
			Assert.Equal(new string[] { "1", "2", "3", "4" }, Ids(new Search().Results("音乐").Select()));
			// Running the same paged search twice on one instance must give the same counts, not
			// accumulated rows.
			search.Results("手机 音乐", 0);
			DataTable[] again = search.Results("手机 音乐", 0);
			Assert.Equal(3, again[0].Rows.Count);
			Assert.Equal(3, again[1].Rows.Count);
			// After switching this instance to the product index, Search yields an empty table.
			// The folder is set back in finally whether or not the assertion passes.
			search.SetDir("c:\\productindex");
			try { Assert.Empty(search.Results("手机 音乐").Rows); }
			finally { search.SetDir("c:\\index"); }
		}

		[Fact]
		public void ProductSearcherFindsProductsWithTheirAbstract()
		{
			DataTable found = new ProductSearcher().Results("诺基亚 蓝牙");
			Assert.Equal(new string[] { "1", "2" }, Ids(found.Select("", "dataId"), "dataId"));
			Assert.Contains("品牌： 诺基亚", (string)found.Rows[0]["abstract"]);
			Assert.Equal(2, new ProductSearcher().Results("诺基亚 蓝牙", 0)[1].Rows.Count);
			Assert.Equal(new string[] { "2" }, Ids(new ProductSearcher().Results("诺基亚 蓝牙", "厂商知识树_0102", 0)[1].Select(), "dataId"));
			Assert.Equal(2, new ProductSearcher().Results("诺基亚 蓝牙", "厂商知识树", 0)[1].Rows.Count);
			// With the product's tree name set to NULL, the query-only search still returns both
			// products. The row is restored in finally for the other tests.
			SampleFixture.Execute("update mobile set knowTreeName=NULL where dataId=2");
			try { Assert.Equal(2, new ProductSearcher().Results("诺基亚 蓝牙").Rows.Count); }
			finally { SampleFixture.Execute("update mobile set knowTreeName='厂商知识树' where dataId=2"); }
			ProductSearcher other = new ProductSearcher();
			other.SetDir("c:\\index");
			// On the file index, ProductSearcher gives null, not an empty table as Search does.
			try { Assert.Null(other.Results("诺基亚 蓝牙")); }
			finally { other.SetDir("c:\\productindex"); }
		}

		[Fact]
		public void IntegrateSearcherFindsProductsAndFilesOfTheExpandedNodes()
		{
			integrateSearcher searcher = new integrateSearcher();
			DataTable found = searcher.Results("诺基亚");
			// Rows with fileType 3 carry a dataId, and the other rows carry a fileId. The two
			// kinds are checked separately.
			Assert.Equal(new string[] { "1", "2" }, Ids(found.Select("fileType=3", "dataId"), "dataId"));
			Assert.Equal(new string[] { "1" }, Ids(found.Select("fileType<>3")));
			Assert.Contains("诺基亚6300", searcher.GetQuery());
			Assert.Equal(2, new integrateSearcher().ResultsKnowNode(SampleFixture.Node("厂商知识树", "02")).Rows.Count);
			Assert.Equal(3, new integrateSearcher().ResultsType(new string[] { "3" }).Rows.Count);
			Assert.Equal(3, new integrateSearcher().Results("诺基亚", 0)[1].Rows.Count);
			Assert.Single(new integrateSearcher().Results("诺基亚", "厂商知识树_0101", 0)[1].Rows);
			Assert.Equal(3, new integrateSearcher().Results("诺基亚", "厂商知识树", 0)[1].Rows.Count);
			// Rows of fileType 3 get an empty abstract, while file ids get text containing the
			// query word.
			Assert.Equal("", (string)searcher.GetTableAbstract(found.Select("fileType=3")).Rows[0]["fileAbstract"]);
			Assert.Contains("诺基亚", (string)searcher.GetTableAbstract(new string[] { "1" }).Rows[0]["fileAbstract"]);
			searcher.Results("诺基亚", 0);
			DataTable[] again = searcher.Results("诺基亚", 0);
			Assert.Equal(3, again[0].Rows.Count);
			Assert.Equal(3, again[1].Rows.Count);
			// The sample.db file already exists, so Start only runs Load.Start again. That lets
			// the changed serial, and later the restored one, be loaded before ResultsType runs.
			SampleFixture.Execute("update knowNode set serial='0109' where treeName='商品分类树' and serial='0101'");
			CYREZO.Example.Program.Start("sample.db");
			try { Assert.Single(new integrateSearcher().ResultsType(new string[] { "1" }).Rows); }
			finally
			{
				SampleFixture.Execute("update knowNode set serial='0101' where treeName='商品分类树' and serial='0109'");
				CYREZO.Example.Program.Start("sample.db");
			}
		}

		[Fact]
		public void QueryTermsExpandsToNodesUnderRestrictions()
		{
			// The expansion is checked through node names and through the direct-child and
			// attribute restriction lists that QueryTerms keeps afterwards.
			QueryTerms terms = new QueryTerms(PublicModel.domain, "诺基亚 蓝牙");
			ArrayList nodes = terms.ExpandedQueryStr();
			Assert.Equal(new string[] { "诺基亚3250", "诺基亚6300" }, Names(nodes));
			Assert.Equal(2, terms.DirSubList.Count);
			Assert.Equal("(属性：传输技术，范围：蓝牙)", terms.AttriResStr);
			Assert.Contains("(直接扩展节点子节点：诺基亚6300_诺基亚3250)", terms.ShowResultString());
			QueryTerms synonym = new QueryTerms(PublicModel.domain, "移动电话");
			synonym.ExpandedQueryStr();
			Assert.Equal(new string[] { "手机" }, Names(synonym.SysList));
			Assert.Equal(2, synonym.SysSubList.Count);
		}

		[Fact]
		public void QueryTermSplitsNodesAndKeywords()
		{
			// One query mixes node words and a plain keyword. GetAllQueryTerms returns the nodes
			// and the keywords in separate lists.
			QueryTerm term = new QueryTerm(PublicModel.domain, "诺基亚 拍照 音乐");
			QueryInf inf = term.GetAllQueryTerms();
			ArrayList nodes = new ArrayList();
			foreach (QueryKnowNodes qkn in inf.queryKnowNodes)
				nodes.Add(qkn.node);
			Assert.Equal(new string[] { "拍照手机", "诺基亚" }, Names(nodes));
			Assert.Single(inf.queryKeyWords);
			Assert.Equal("音乐", ((QueryKeyWords)inf.queryKeyWords[0]).word);
			QueryTerm synonym = new QueryTerm(PublicModel.domain, "手机");
			synonym.GetAllQueryTerms();
			Assert.Single(synonym.GetAllQueryTerms().queryKeyWords);
			QueryTerm again = new QueryTerm(PublicModel.domain, "三天 音乐 手机");
			// GetAllQueryTerms is called twice on the same instance. The second result must still
			// hold one node and two keywords, in query order.
			again.GetAllQueryTerms();
			inf = again.GetAllQueryTerms();
			Assert.Equal(3, again.QueryStaticInfo.DaysTour);
			Assert.Equal("短途", ((QueryKnowNodes)inf.queryKnowNodes[0]).node.Name);
			Assert.Equal(new string[] { "音乐", "手机" }, new string[] { ((QueryKeyWords)inf.queryKeyWords[0]).word, ((QueryKeyWords)inf.queryKeyWords[1]).word });
		}

		[Fact]
		public void AttributesAnalysisFindsEachKindOfRestriction()
		{
			ArrayList found = new AttributesAnalysis(PublicModel.domain, "诺基亚 1000到2000元 6300 蓝牙 黑色").AttriRestriction;
			Assert.Equal(4, found.Count);
			Assert.IsType<MoneyRestriction>(found[0]);
			Assert.Equal("属性：型号；范围：6300", ((TypeRestriction)found[1]).ShowAttriRes());
			Assert.IsType<SupportTreeRestriction>(found[2]);
			Assert.Equal("属性值：黑色，可能属性名：颜色", ((GeneralAttributeRestriction)found[3]).ShowAttriRes());
			foreach (AttriRestriction restriction in found)
				Assert.True(restriction.StatisfyRestriction(SampleFixture.Node("厂商知识树", "0101")));
		}

		[Fact]
		public void MoneyGivesTheRangeOfItsWord()
		{
			// With this range word, the bounds 1000 and 2000 widen to 800 and 2600, which is 0.8
			// and 1.3 times the given values.
			Money money = new Money(1000, 2000, "上下", "&&");
			Assert.Equal(800, money.MoneyLow);
			Assert.Equal(2600, money.MoneyHigh);
			Assert.Equal("&&", money.Logic);
		}

		[Fact]
		public void CollectionQueryTermSumsItsTermsWeights()
		{
			CollectionQueryTerm terms = new CollectionQueryTerm();
			terms.Add(new SingleQueryTerm("手机", "01", 0.5));
			terms.Add(new SingleQueryTerm("诺基亚", "01", 0.25));
			// 0.5 + 0.25 = 0.75, the sum of the two added terms' weights.
			Assert.Equal(0.75, terms.getWeight());
		}

		[Fact]
		public void DocumentModelHandsItsFieldsOn()
		{
			CYREZO.Documents.Document doc = new CYREZO.Documents.Document();
			// A document with no fields yields null from Fields(), not an empty array.
			Assert.Null(new VSESOA.Index.FieldInfo(doc).Fields());
			doc.AddField(new CYREZO.Documents.Field("fileTitle", "诺基亚"));
			doc.AddField(new CYREZO.Documents.Field("fileId", 1, false, true));
			CYREZO.Documents.Field[] fields = new VSESOA.Index.FieldInfo(doc).Fields();
			Assert.Equal(new string[] { "fileTitle", "fileId" }, new string[] { fields[0].Name(), fields[1].Name() });
			// The fileId field, built with the two boolean arguments false and true, reports
			// IsTokenized false.
			Assert.False(fields[1].IsTokenized());
			// Only checked not to throw.
			new CYREZO.Index.IndexMethod().InvertDocument(doc);
		}

		[Fact]
		public void DataBaseOpensAndClosesItsConnection()
		{
			VSESOA.Store.DataBase db = new VSESOA.Store.DataBase("Data Source=sample.db");
			Assert.True(db.Open());
			Assert.Equal(ConnectionState.Open, db.SqlCnn.State);
			Assert.True(db.Close());
			// An unreachable server makes Open return false rather than throw.
			Assert.False(new VSESOA.Store.DataBase("Server=nowhere;Database=none").Open());
		}

		public static string[] Ids(DataRow[] rows)
		{
			return Ids(rows, "fileId");
		}

		/// <summary>
		/// The values are turned into strings and sorted ordinally, so a result's order and the
		/// culture do not affect comparisons.
		/// </summary>
		public static string[] Ids(DataRow[] rows, string column)
		{
			string[] ids = new string[rows.Length];
			for (int i = 0; i < rows.Length; i++)
				ids[i] = rows[i][column].ToString();
			Array.Sort(ids, StringComparer.Ordinal);
			return ids;
		}

		public static string[] Names(ArrayList nodes)
		{
			ArrayList names = new ArrayList();
			foreach (object o in nodes)
				names.Add(o is ExpandedKnowNode ? ((ExpandedKnowNode)o).corKnode.Name : ((Connet.KnowNode)o).Name);
			names.Sort(StringComparer.Ordinal);
			return (string[])names.ToArray(typeof(string));
		}
	}
}
