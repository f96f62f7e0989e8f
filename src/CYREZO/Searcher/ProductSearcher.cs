using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Connet; 
using CYREZO.Query;

namespace CYREZO.Searcher
{
    /// <summary>
    /// 产品搜索类
    /// </summary>
    public class ProductSearcher
    {
        /// <summary>
        /// Static, so every instance searches the same index; SetDir swaps it for all instances at
        /// once.
        /// </summary>
        private static IndexSearcher search = new IndexSearcher("c:\\productindex");  //索引
        private  DataTable results = new DataTable();  //搜索结果集
        private DataTable nodesTable = new DataTable("knowNodeTables");//知识节点集合
        private DataTable filesTable = new DataTable("tenResults");        //10条搜索结果集合
        private DataTable[] resultsTable;
        private string _strQuery = "";
        private static string dir = "c:\\productindex";
        /// <summary>
        /// 构造函数
        /// </summary>
        public ProductSearcher( )
        {
            nodesTable.Columns.Add("knowNode", typeof(KnowNode));
            nodesTable.Columns.Add("knowNodeId", typeof(String));
            // Slots set by the paging overloads: 0 the node rows, 1 a page of up to ten rows, 2
            // the full result table. Every call returns this same array, so a result taken earlier
            // changes with later calls.
            resultsTable = new DataTable[3];
        }
        /// <summary>
        /// Replaces the shared directory and searcher for every instance, not just this one.
        /// </summary>
        public void SetDir(string strDir)
        {
            dir = strDir;           
            search = new IndexSearcher(dir);
        }

        /// <summary>
        /// Convert.ToString turns null and DBNull into an empty string, so a missing value encodes
        /// to nothing.
        /// </summary>
        private static string HtmlText(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }

       
        /// <summary>
        /// 得到检索结果
        /// </summary>
        /// <param name="strQuery">查询表达式</param>
        /// <returns>结果集</returns>
        public DataTable Results(String strQuery)
        {
            if (search == null)
                throw new ArgumentNullException("索引库没有打开");
            
            results.Clear();
            nodesTable.Clear();
            //方便显示的集合
            _strQuery = "";

            try
            {
                
                // A null strQuery throws here and reaches the caller as the ArgumentException from
                // the catch.
                QueryTerms terms = new QueryTerms(Utility.PublicModel.domain,strQuery.Trim());

                BooleanQuery query = new BooleanQuery();
                BooleanQuery kNodeQuery = new BooleanQuery();

                /////////创建查询语句/////////////
                ArrayList kNodeDeriveList = terms.ExpandedQueryStr();

                // Each expanded node adds one SHOULD clause on its serial. Because kNodeQuery is
                // required below, a document must match at least one serial. An empty list adds no
                // clause, nothing matches, and the method returns null.
                for (int i = 0; i < kNodeDeriveList.Count; ++i)
                {
                    ExpandedKnowNode enode = (ExpandedKnowNode)kNodeDeriveList[i];
                    BooleanQuery reduced = new BooleanQuery();
                    reduced.Add(new TermQuery(new Term("knowNodeSerial", enode.corKnode.Serial)), BooleanClause.Occur.SHOULD);
                    _strQuery = _strQuery + " " + enode.corKnode.Name.Trim();
                    kNodeQuery.Add(reduced, BooleanClause.Occur.SHOULD);
                }
                
                query.Add(kNodeQuery, BooleanClause.Occur.MUST);

                /////////////搜索///////////////
                Hits hits = search.Search(query);
                int total2 = hits.Length();

                string filter = "";
                // Builds an OR list of dataId equalities. Quotes are doubled so an id stays one
                // SQL literal: O'B becomes dataId='O''B'. Hits without a dataId are left out, and
                // a repeated id repeats a predicate, not a row.
                for (int i = 0; i < total2; i++)
                {
                    Document doc = hits.Doc(i);
                    String dataId = doc.Get("dataId");
                    if (dataId == null)
                        continue;
                    if (filter != "") filter += " or ";
                    filter += "dataId='" + dataId.Replace("'", "''") + "'";
                }
                // No usable hit gives null, not an empty table; the callers check for null.
                if (filter == "") return null;
                // With no ORDER BY, rows come back in database order, not in Lucene's ranking.
                String strSql = " SELECT * FROM (SELECT a.*, b.embedHTML FROM mobile a LEFT OUTER JOIN mobileVideo b ON b.videoId = a.dataid) t LEFT OUTER JOIN mobilePage c ON c.pageId = t.dataId where " + filter;
                SqlDataAdapter myAdapter = new SqlDataAdapter(strSql, (SqlConnection)Server.CurServer.Database);
                SqlCommandBuilder builder = new SqlCommandBuilder(myAdapter);
                DataSet myDs = new DataSet();
                myAdapter.Fill(myDs, "mobileInfos");

                // The leading space makes the first element empty, and the check below skips it. A
                // node name that contains spaces is highlighted word by word.
                String[] termStrings = _strQuery.Split(' ');
                foreach (DataRow oneMob in myDs.Tables["mobileInfos"].Rows)
                {
                    // Each value is HTML-encoded before it joins the abstract, and the highlight
                    // terms are encoded the same way so they still match.
                    string strAbstract = "";

                    if(oneMob["brand"]!=DBNull.Value)
                     strAbstract = "品牌： " + HtmlText(oneMob["brand"]) + "; ";
                    if(oneMob["code"]!=DBNull.Value)
                     strAbstract += "型号： " + HtmlText(oneMob["code"]) + "; ";

                    if (oneMob["netType"] != DBNull.Value)
                        strAbstract += "网络类型： " + HtmlText(oneMob["netType"]) +  "; ";

                    if (oneMob["wlzs"] != DBNull.Value)
                        strAbstract += "网络制式： " + HtmlText(oneMob["wlzs"]) +  "; ";

                    if (oneMob["bodySize"] != DBNull.Value)
                        strAbstract += "体积： " + HtmlText(oneMob["bodySize"]) +  "; ";

                    if (oneMob["weight"] != DBNull.Value)
                        strAbstract += "重量： " + HtmlText(oneMob["weight"]) +  "; ";

                    if (oneMob["maxStandTime"] != DBNull.Value)
                        strAbstract += "待机时间： " + HtmlText(oneMob["maxStandTime"]) +  "; ";

                    if (oneMob["maxTalkTime"] != DBNull.Value)
                        strAbstract += "通话时间： " + HtmlText(oneMob["maxTalkTime"]) +  "; ";

                    if(oneMob["bodyColor"] != DBNull.Value)
                        strAbstract += "机身颜色： " + HtmlText(oneMob["bodyColor"]) + "; ";

                    if(oneMob["ringType"] != DBNull.Value)
                        strAbstract += "铃声类型： " + HtmlText(oneMob["ringType"]) + "; ";

                    if (oneMob["memSize"] != DBNull.Value)
                      strAbstract += "内存容量： " + HtmlText(oneMob["memSize"]) + "; ";

                    if (oneMob["bIntelligent"] != DBNull.Value)
                     strAbstract += "智能手机： " + HtmlText(oneMob["bIntelligent"]) + "; ";

                    if (oneMob["jiegou"] != DBNull.Value)
                     strAbstract += "结构： " + HtmlText(oneMob["jiegou"]) +"; ";

                   

                    DataRow nodeRow = nodesTable.NewRow();
                    string knowNodeSerial = oneMob["knowNodeSerial"].ToString();
                    // Rows without a tree name keep their stored abstract and get no node row.
                    // Every other row adds one node row, even when its node repeats or is not
                    // found.
                    if (oneMob["knowTreeName"] == DBNull.Value)
                        continue;
                    String treeName = oneMob["knowTreeName"].ToString();
                    KnowNode kNode = Utility.PublicModel.FindKnowNode(treeName, knowNodeSerial);
                    if (kNode != null)
                    {
                        nodeRow["knowNode"] = kNode;
                        String knowId = kNode.KnowTree.TreeName + "_" + kNode.Serial;
                        nodeRow["knowNodeId"] = knowId;
                    }
                    nodesTable.Rows.Add(nodeRow);
                    for (int i = 0; i < termStrings.Length; i++)
                    {
                        if (termStrings[i].Trim() != "")
                        {
                            string term = HtmlText(termStrings[i]);
                            strAbstract = strAbstract.Replace(term, "<font color=#C60A00>" + term + "</font>");
                        }
                    }

                    // The query result must have an abstract column; if it is missing, this throws
                    // and the catch wraps it.
                    oneMob["abstract"] = strAbstract;
                }
                return myDs.Tables["mobileInfos"];
            }
            catch (Exception e)
            {
                // Any failure, SQL errors included, reaches the caller as an ArgumentException
                // with the cause as InnerException.
                throw new ArgumentException("查询出错！", e);
            }
        }
        public DataTable[] Results(String strQuery, String strfileNode, int start)
        {
            // The id is split at the first underscore: T_01_2 gives tree T and serial 01_2. An
            // unknown node reaches the KnowNode overload as null, which pages over all results. A
            // null id throws here, outside any catch.
            int dot = strfileNode.IndexOf("_");
            if (dot >= 0)
            {
                String treeName = strfileNode.Substring(0, dot);
                String serial = strfileNode.Substring(dot + 1);
                KnowNode kNode = Utility.PublicModel.FindKnowNode(treeName, serial);

                return Results(strQuery, kNode, start);
            }
            DataTable rtnTable = Results(strQuery);
            if (rtnTable != null)
                filesTable = rtnTable.Clone();
            else
                return null;
            resultsTable[2] = rtnTable;
            DataRow[] rows = rtnTable.Select("knowTreeName = '" + strfileNode + "'");
            // Takes ten rows from start: with 25 matches, start 20 gives rows 20 to 24, and start
            // 30 gives none.
            int end = start + 10 >= rows.Length ? rows.Length : start + 10;   //返回的行数
            if (start < end)
            {
                for (int i = 0, j = start; j < end; j++)
                {
                    filesTable.Rows.Add(rows[j].ItemArray);
                    i++;
                }
            }
            resultsTable[0] = nodesTable;
            resultsTable[1] = filesTable;
            resultsTable[2] = rtnTable;
            return resultsTable;
        }
        /// <summary>
        /// 根据结点和下标返回搜索结果
        /// </summary>
        public DataTable[] Results(String strQuery, int start)
        {
            // The typed null selects the KnowNode overload; a bare null would be ambiguous with
            // the string overload and would not compile.
            KnowNode fileNode = null;
            return Results(strQuery, fileNode, start);
        }
        /// <summary>
        /// 根据结点和下标返回搜索结果
        /// </summary>
        public DataTable[] Results(String strQuery, KnowNode fileNode, int start)
        {
            if (search == null)
                throw new ArgumentNullException("索引库没有打开");
            results.Clear();
            //方便显示的集合
            _strQuery = strQuery;
            DataTable mobTable = Results(strQuery);

            if (mobTable != null)
                filesTable = mobTable.Clone();

            if (mobTable == null)
                return null;             
            try
            {
                if (fileNode == null)//表示没有找到结点
                {
                    if (start < mobTable.Rows.Count)
                    {
                        // Gives at most ten rows either way. With 15 rows, start 5 gives end 15
                        // and start 4 gives end 14.
                        int end = start + 11 > mobTable.Rows.Count ? mobTable.Rows.Count : start + 10;
                        for (int i = 0, j = start; j < end; j++)
                        {
                            filesTable.ImportRow(mobTable.Rows[j]);
                            i++;
                        }
                    }
                }
                else  //表示找到 如有A B两个分支 返回B树下的文档
                {
                    String serials = fileNode.Serial;
                    // A prefix match returns the node's own rows and those under it: serial 01
                    // also matches 0102.
                    DataRow[] rows = mobTable.Select("knowNodeSerial like '" + serials + "%'");
                    int end = start + 10 >= rows.Length ? rows.Length : start + 10;   //返回的行数
                    if (start < end)
                    {
                        for (int i = 0, j = start; i < rows.Length && j < end; j++)
                        {
                            filesTable.ImportRow(rows[j]);
                            i++;
                        }
                    }
                }
                resultsTable[0] = nodesTable;
                resultsTable[1] = filesTable;
                resultsTable[2] = mobTable;
            }
            catch (Exception)
            {
                throw new ArgumentException("返回结果出错！");
            }
            return resultsTable;
        }
    }
}
