/*
 * xUnit tests for the rules the jobs rest on, run in the same "sample" collection and on the same
 * data as the job tests. Theories fix the price range words, the price patterns in queries, the
 * node logic of expansion and the price units. Facts cover the restrictions against fixture nodes,
 * a query's static information, abstract cutting, repeated indexing, the indexers' failure paths,
 * empty queries and a bad connection string. Rows a test inserts are deleted before its assertion
 * runs.
 */
using System;
using System.Collections;
using System.Data;
using CYREZO.IndexFiles;
using CYREZO.Query;
using CYREZO.Searcher;
using CYREZO.Utility;
using Xunit;

namespace CYREZO.Tests
{
	/// <summary>
	/// The rules the jobs rest on: price ranges, restriction patterns, the query logic,
	/// the static information of a query, the abstracts and the error paths.
	/// </summary>
	[Collection("sample")]
	public class RuleTests
	{
		public RuleTests(SampleFixture sample)
		{
		}

		/// <summary>
		/// With 1000 to 2000, the empty word gives 0.9 and 1.1 times, two words give 0.8 and 1.3,
		/// one gives 1.0 and 1.2, one keeps the range, and one gives -1 for both bounds.
		/// </summary>
		[Theory]
		[InlineData("", 900, 2200)]
		[InlineData("上下", 800, 2600)]
		[InlineData("左右", 800, 2600)]
		[InlineData("大约", 1000, 2400)]
		[InlineData("之间", 1000, 2000)]
		[InlineData("以上", -1, -1)]
		public void MoneyAndMoneyRestrictionWidenEachRangeWord(string type, double low, double high)
		{
			// Money and MoneyRestriction must agree on the bounds for each range word.
			Money money = new Money(1000, 2000, type, "&&");
			MoneyRestriction restriction = new MoneyRestriction(1000, 2000, type, "&&");
			Assert.Equal(new double[] { low, high }, new double[] { money.MoneyLow, money.MoneyHigh });
			Assert.Equal(new double[] { low, high }, new double[] { restriction.MoneyLow, restriction.MoneyHigh });
		}

		[Fact]
		public void MoneyRestrictionHoldsOnlyForPricesInRange()
		{
			// The range 1400 to 1600 holds for node 0101 and not for 0102. Node 01 fails even the
			// range 0 to 9999.
			Assert.True(new MoneyRestriction(1400, 1600, "之间", "&&").StatisfyRestriction(SampleFixture.Node("厂商知识树", "0101")));
			Assert.False(new MoneyRestriction(1400, 1600, "之间", "&&").StatisfyRestriction(SampleFixture.Node("厂商知识树", "0102")));
			Assert.False(new MoneyRestriction(0, 9999, "之间", "&&").StatisfyRestriction(SampleFixture.Node("厂商知识树", "01")));
		}

		[Theory]
		[InlineData("手机 1000到2000元", 1000, 2000)]
		[InlineData("手机 3000至2000元之间的", 2000, 3000)]
		[InlineData("手机 大约1500元", 1500, 1800)]
		public void AttributesAnalysisReadsPricePatterns(string query, double low, double high)
		{
			ArrayList found = new AttributesAnalysis(PublicModel.domain, query).AttriRestriction;
			MoneyRestriction money = (MoneyRestriction)found[0];
			Assert.Equal(new double[] { low, high }, new double[] { money.MoneyLow, money.MoneyHigh });
		}

		[Fact]
		public void SupportTreeRestrictionTakesTheNodeAndItsChildren()
		{
			SupportTreeRestriction wireless = new SupportTreeRestriction(SampleFixture.Node("传输技术", "01"));
			Assert.True(wireless.StatisfyRestriction(SampleFixture.Node("厂商知识树", "0201")));
			// ShowAttriRes names the node and lists it with its children in brackets.
			Assert.Equal("属性：传输技术，范围：无线[无线|蓝牙|红外]", wireless.ShowAttriRes());
			Assert.False(new SupportTreeRestriction(SampleFixture.Node("传输技术", "0201")).StatisfyRestriction(SampleFixture.Node("厂商知识树", "0101")));
			Assert.True(new SupportTreeRestriction(SampleFixture.Node("传输技术", "0201")).StatisfyRestriction(SampleFixture.Node("厂商知识树", "0102")));
		}

		[Fact]
		public void TypeAndGeneralRestrictionsCompareTheNodesAttributes()
		{
			Assert.False(new TypeRestriction("6300").StatisfyRestriction(SampleFixture.Node("厂商知识树", "0102")));
			ArrayList names = new ArrayList();
			names.Add("颜色");
			Assert.True(new GeneralAttributeRestriction("黑色", names).StatisfyRestriction(SampleFixture.Node("厂商知识树", "0201")));
			Assert.False(new GeneralAttributeRestriction("黑色", names).StatisfyRestriction(SampleFixture.Node("厂商知识树", "0102")));
		}

		[Theory]
		[InlineData("诺基亚||摩托罗拉", new string[] { "摩托罗拉", "摩托罗拉1200", "诺基亚", "诺基亚3250", "诺基亚6300" })]
		[InlineData("诺基亚 手机", new string[0])]
		[InlineData("手机 智能手机", new string[] { "智能手机" })]
		[InlineData("智能手机 手机", new string[] { "智能手机" })]
		[InlineData("诺基亚 6300", new string[] { "诺基亚6300" })]
		[InlineData("蓝牙 诺基亚", new string[] { "诺基亚3250", "诺基亚6300" })]
		public void QueryTermsCombinesNodesByLogicAndContainment(string query, string[] names)
		{
			Assert.Equal(names, JobTests.Names(new QueryTerms(PublicModel.domain, query).ExpandedQueryStr()));
		}

		[Fact]
		public void QueryTermReadsDateDaysPeopleAndPrice()
		{
			// The date, day count, people count and price are read from one query. The day count
			// also adds a node, checked below.
			QueryTerm term = new QueryTerm(PublicModel.domain, "2006-5-1 三天 2人 5千元 手机");
			QueryInf inf = term.GetAllQueryTerms();
			Assert.Equal(new DateTime(2006, 5, 1), term.QueryStaticInfo.TimeTour);
			Assert.Equal(3, term.QueryStaticInfo.DaysTour);
			Assert.Equal(2, term.QueryStaticInfo.MenCout);
			Assert.Equal(5000, term.QueryStaticInfo.Price);
			Assert.Equal("短途", ((QueryKnowNodes)inf.queryKnowNodes[0]).node.Name);
			// Two-digit counts are read whole, giving 12 and not 2.
			term = new QueryTerm(PublicModel.domain, "12天 12人 手机");
			term.GetAllQueryTerms();
			Assert.Equal(12, term.QueryStaticInfo.DaysTour);
			Assert.Equal(12, term.QueryStaticInfo.MenCout);
		}

		[Theory]
		[InlineData("三百元", 300)]
		[InlineData("800元", 800)]
		[InlineData("九元", 9)]
		public void QueryTermReadsPriceUnits(string query, double price)
		{
			QueryTerm term = new QueryTerm(PublicModel.domain, query);
			term.GetAllQueryTerms();
			Assert.Equal(price, term.QueryStaticInfo.Price);
		}

		[Fact]
		public void AbstractsCutLongTextsAroundTheQueryWords()
		{
			Search search = new Search();
			DataTable found = search.Results("手机 音乐");
			string longText = (string)search.GetTableAbstract(new string[] { "1" }).Rows[0]["fileAbstract"];
			// The long text is cut around the query words, with an ellipsis. The short text is
			// kept whole, from its start to the highlighted word.
			Assert.Contains("…", longText);
			Assert.DoesNotContain("摄像头", longText);
			string shortText = (string)search.GetTableAbstract(new string[] { "4" }).Rows[0]["fileAbstract"];
			Assert.StartsWith("摩托罗拉发布新款", shortText);
			Assert.EndsWith("<font color=#C60A00>音乐</font>播放时间长。", shortText);
		}

		[Fact]
		public void IndexersAddToAnIndexThatExists()
		{
			// The indexed flags are reset before each run. The second run adds to the existing
			// index, so fileId 1 is stored twice.
			for (int run = 0; run < 2; run++)
			{
				SampleFixture.Execute("update fileInfos set fileIndexed='0'");
				new IndexingFiles().IndexFiles("c:\\twice");
			}
			Assert.Equal(new string[] { "1", "1" }, SampleFixture.Stored(SampleFixture.Find("c:\\twice", "fileId", "1"), "fileId"));
		}

		[Fact]
		public void IndexersLeaveUnmarkedTheFilesTheySkip()
		{
			// Row 5 has an empty fileExt. After each of the three indexers runs, its fileIndexed
			// flag must still be "0".
			SampleFixture.Execute("insert into fileInfos (fileId, fileTitle, fileFrom, fileDate, fileUrl, fileContent, fileExt, fileType, fileIndexed) values (5, '未分类', 'web', '2006-09-01', 'http://localhost/new', '诺基亚手机', '', 1, '0')");
			Action[] runs = { () => new IndexingFiles().IndexFiles("c:\\skip"), () => new IntegrateIndex().IndexFilesVideo("c:\\skip"), () => new CYREZO.IndexFiles.Index().Indexing("c:\\skip") };
			string flags = "";
			foreach (Action run in runs)
			{
				run();
				flags += DataBase.GetTable("fileInfos", "fileId=5").Rows[0]["fileIndexed"];
			}
			SampleFixture.Execute("delete from fileInfos where fileId=5");
			Assert.Equal("000", flags);
		}

		[Fact]
		public void IndexersReleaseTheIndexWhenTheDatabaseFails()
		{
			Action[] runs = { () => new IndexingFiles().IndexFiles("c:\\failed"), () => new IntegrateIndex().IndexFilesVideo("c:\\failed"), () => new CYREZO.IndexFiles.Index().Indexing("c:\\failed"), () => new ProductIndex().IndexProductInfo("c:\\failed", false) };
			foreach (Action run in runs)
			{
				// The first run must throw while the database is closed. The second run, on the
				// same folder after reopening, checks that the failed run released the index.
				Connet.Server.CurServer.Database.Close();
				Assert.ThrowsAny<Exception>(run);
				Connet.Server.CurServer.Database.Open();
				run();
			}
		}

		[Fact]
		public void EmptyQueriesFindNothing()
		{
			// On an empty query, Search and integrateSearcher return empty tables, while
			// ProductSearcher returns null.
			Assert.Empty(new Search().Results("").Rows);
			Assert.Null(new ProductSearcher().Results(""));
			Assert.Empty(new integrateSearcher().Results("").Rows);
		}

		[Fact]
		public void StartRefusesABadConnectionString()
		{
			Connet.Domain before = PublicModel.domain;
			// A database path in a missing folder throws ArgumentException and leaves
			// PublicModel.domain as the same object.
			Assert.Throws<ArgumentException>(() => Load.Start("Data Source=/nonexistent/folder/x.db", "c:\\integrateindex"));
			Assert.Same(before, PublicModel.domain);
		}
	}
}
