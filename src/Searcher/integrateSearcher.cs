/*
 * Runs searches over a Lucene index whose documents are tagged with a knowledge-tree name and node
 * serial, and turns the hits into DataTable rows for display. Results(string) expands the query
 * text through QueryTerms into knowledge nodes and matches documents on any of them. It fills the
 * per-instance results and nodesTable and stores the node names in listQuery for highlighting.
 * ResultsKnowNode and ResultsType fill the same tables from one node or from a set of file types.
 * The paged overloads call Results(string) first, then copy up to ten rows into filesTable with an
 * abstract from GetAbstract and the total count. The searcher is static and shared by every
 * instance, while the tables, listQuery and _strQuery are overwritten by each call.
 */
using System;
using System.Collections;
using System.Data;
using Connet;
using CYREZO.Query;
using CYREZO.Utility;
namespace CYREZO.Searcher
{
	public class integrateSearcher
	{
		/// <summary>
		/// Static, so one searcher is shared by every instance; the static constructor opens it and
		/// SetDir replaces it for all instances at once.
		/// </summary>
		private static Lucene.Net.Search.IndexSearcher search;
		/// <summary>
		/// Combined hit table, cleared and refilled on each query and returned by reference, so a
		/// caller still holding it sees the next query's rows; GetTableAbstract(string[]) also
		/// looks rows up here.
		/// </summary>
		private System.Data.DataTable results=new DataTable();
		/// <summary>
		/// Knowledge-node side of each hit (node, weight, id), kept in step with results: a row
		/// goes in here only after its partner row was accepted by results.
		/// </summary>
		private System.Data.DataTable nodesTable=new DataTable();
		private System.Data.DataTable filesTable = new DataTable();
		/// <summary>
		/// Query description shown by GetQuery and passed to GetAbstract; Results(string) sets it
		/// to the QueryTerms display string.
		/// </summary>
		private string _strQuery="";
		/// <summary>
		/// Names of the expanded nodes from the last Results(string) call; titles and abstracts are
		/// highlighted and snippets located with these, also in ResultsKnowNode and ResultsType,
		/// which do not refill it.
		/// </summary>
		private ArrayList listQuery=new ArrayList();
		/// <summary>
		/// Two-slot array returned by the paged overloads: slot 0 is nodesTable, slot 1 is
		/// filesTable.
		/// </summary>
		private DataTable[] resultsTable;
		private static string dir;

		/// <summary>
		/// Uses the reader already opened in Utility.Load when there is one, otherwise opens the
		/// index from a fixed directory path.
		/// </summary>
		static integrateSearcher()
		{
			dir="c:\\integrateindex";
			if(Utility.Load.reader!=null)
			{
				search=new Lucene.Net.Search.IndexSearcher(Utility.Load.reader);
			}
			else
			{
				search=new Lucene.Net.Search.IndexSearcher("c:\\index");
			}
		}

		/// <summary>
		/// Builds the schemas; results and filesTable get the same columns in the same order, which
		/// the paged overloads rely on when they copy a row from one to the other with ItemArray.
		/// </summary>
		public integrateSearcher()
		{
			resultsTable=new DataTable[2];
			//作为整体返回的Table
			results.Columns.Add("fileId",typeof(string));
			DataColumn[] mycolumns=new DataColumn[1];
			mycolumns[0]=results.Columns["fileId"];
			results.Columns.Add("knowNode",typeof(Connet.KnowNode));
			results.Columns.Add("fWeight",typeof(float));
			results.Columns.Add("knowNodeId",typeof(string));
			results.Columns.Add("treeName",typeof(string));
			results.Columns.Add("fileTitle",typeof(string));
			results.Columns.Add("fileUrl",typeof(string));
			results.Columns.Add("fileFrom",typeof(string));
			results.Columns.Add("fileAbstract",typeof(string));
			results.Columns.Add("fileDate",typeof(string));
			results.Columns.Add("fileType",typeof(int));
			results.Columns.Add("filesCount",typeof(int));
			results.Columns.Add("dataId",typeof(string));
			results.Columns.Add("code",typeof(string));
			results.Columns.Add("brand",typeof(string));
			//知识层中的包含的table
			nodesTable.Columns.Add("knowNode",typeof(Connet.KnowNode));
			nodesTable.Columns.Add("fWeight",typeof(float));
			nodesTable.Columns.Add("knowNodeId",typeof(string));
			//知识层中选择时，包含的table
			filesTable.Columns.Add("fileId", typeof(string));
			DataColumn[] mycolumns1=new DataColumn[1];
			mycolumns1[0]=filesTable.Columns["fileId"];
			filesTable.Columns.Add("knowNode",typeof(Connet.KnowNode));
			filesTable.Columns.Add("fWeight",typeof(float));
			filesTable.Columns.Add("knowNodeId",typeof(string));
			filesTable.Columns.Add("treeName",typeof(string));
			filesTable.Columns.Add("fileTitle",typeof(string));
			filesTable.Columns.Add("fileUrl",typeof(string));
			filesTable.Columns.Add("fileFrom",typeof(string));
			filesTable.Columns.Add("fileAbstract",typeof(string));
			filesTable.Columns.Add("fileDate",typeof(string));
			filesTable.Columns.Add("fileType",typeof(int));
			filesTable.Columns.Add("filesCount",typeof(int));
			filesTable.Columns.Add("dataId",typeof(string));
			filesTable.Columns.Add("code",typeof(string));
			filesTable.Columns.Add("brand",typeof(string));
		}

		/// <summary>
		/// 设置索引目录
		/// </summary>
		/// <param name="strDir"></param>
		public void SetDir(string strDir)
		{
			// Creating a new IndexSearcher here swaps the shared static searcher, so later calls
			// on any instance search the new directory.
			dir=strDir;
			search=new Lucene.Net.Search.IndexSearcher(dir);
		}

		/// <summary>
		/// 实际的搜索内容
		/// </summary>
		/// <returns></returns>
		public string GetQuery()
		{
			// Prefixes the stored query description with a fixed label.
			return "语义分析内容："+_strQuery;
		}

		/// <summary>
		/// 根据输入的字符串查询
		/// </summary>
		/// <param name="strQuery"></param>
		/// <returns></returns>
		public DataTable Results(string strQuery)
		{
			if((search==null))
			{
				throw new ArgumentNullException("索引库没有打开");
			}
			// State from the previous query is dropped before searching, including the highlight
			// terms.
			results.Clear();
			nodesTable.Clear();
			_strQuery="";
			listQuery.Clear();
			try{
				Lucene.Net.Search.BooleanQuery q0=new Lucene.Net.Search.BooleanQuery();
				// QueryTerms expands the trimmed text against the current domain into
				// ExpandedKnowNode items, each naming a tree and a node serial to search for.
				QueryTerms querytt=new CYREZO.Query.QueryTerms(PublicModel.domain,strQuery.Trim());	//查询扩展语汇
				ArrayList listExpNode=querytt.ExpandedQueryStr();
				_strQuery=querytt.ShowResultString();


				//组合成新的布尔查询语句
				Lucene.Net.Search.BooleanQuery queryExp=new Lucene.Net.Search.BooleanQuery();
				for(int i=0;i<listExpNode.Count;i++)
				{
					ExpandedKnowNode expkn=(ExpandedKnowNode)listExpNode[i];

					// Each expanded node becomes a clause requiring both its tree name and its
					// serial; the clauses are joined with SHOULD, so nodes A_01 and B_07 give
					// (tree A and serial 01) or (tree B and serial 07).
					Lucene.Net.Search.BooleanQuery q1=new Lucene.Net.Search.BooleanQuery();
					q1.Add(new Lucene.Net.Search.TermQuery(new Lucene.Net.Index.Term("knowTreeName",expkn.corKnode.KnowTree.TreeName.Trim())),Lucene.Net.Search.BooleanClause.Occur.MUST);
					q1.Add(new Lucene.Net.Search.TermQuery(new Lucene.Net.Index.Term("knowNodeSerial",expkn.corKnode.Serial.Trim())),Lucene.Net.Search.BooleanClause.Occur.MUST);
					queryExp.Add(q1,Lucene.Net.Search.BooleanClause.Occur.SHOULD);

					// Node names are kept for title highlighting and for locating snippets in
					// GetAbstract.
					listQuery.Add(expkn.corKnode.Name);
				}
				q0.Add(queryExp,Lucene.Net.Search.BooleanClause.Occur.MUST);
				Lucene.Net.Search.Hits hits=search.Search(q0);
				int length=hits.Length();
				// Hits come in Lucene score order, and each one yields a results row and a
				// matching nodesTable row.
				for(int i=0;i<length;i++)
				{
					Lucene.Net.Documents.Document d=hits.Doc(i);
					DataRow dr=results.NewRow();
					DataRow dr1=nodesTable.NewRow();
					//如果搜索到的文档类型为3，那么该文档为语汇文档
					if(d.Get("fileType")=="3")
					{
						// Vocabulary rows carry dataId, code and brand in place of the file fields
						// and leave fileId empty.
						dr["dataid"]=d.Get("dataId");
						dr["code"]=d.Get("code");
						dr["brand"]=d.Get("brand");
						dr["treeName"]=d.Get("knowTreeName");
						// The node is resolved from the tree name and serial stored with the
						// document, and the row fields that follow are all read from it.
						KnowNode tempKn=PublicModel.FindKnowNode(d.Get("knowTreeName"),d.Get("knowNodeSerial"));
						dr["knowNode"]=tempKn;
						dr["fileType"]=d.Get("fileType");
						dr1["knowNode"]=tempKn;

						dr["treeName"] = tempKn.KnowTree.TreeName;
						//最后需要一个唯一标识，用于辨析，这个标识由分类树名和知识节点的序列串组成
						string knowNodeId = tempKn.KnowTree.TreeName + "_" + tempKn.Serial;
						dr["knowNodeId"] = knowNodeId;
						dr1["knowNodeId"] = knowNodeId;

						string strfWeight=d.Get("fWeight");
						// fWeight is stored as text in the index and parsed with the current
						// culture; a missing value parses as 0.
						float fWeight=(float)Convert.ToDouble(strfWeight);
						dr["fWeight"] = fWeight;
						dr1["fWeight"] = fWeight;
						results.Rows.Add(dr);
						nodesTable.Rows.Add(dr1);
					}
					else
					{
						try
						{
							// Failure to read fileId ends the whole query with an exception rather
							// than skipping the document.
							dr["fileId"] = d.Get("fileId");
						}
						catch(Exception)
						{
							throw new ArgumentNullException("查询出错！");
						}
                        string text1=d.Get("fileTitle");
						// Each expanded node name found in the title is wrapped in a red font tag.
						for(int j=0;j<listQuery.Count;j++)
						{
							if(listQuery[j].ToString().Trim()!=null)
							{
								text1=text1.Replace(listQuery[j].ToString(),"<font color=#C60A00>"+listQuery[j].ToString()+"</font>");
							}
						}
						dr["fileTitle"]=text1;

						// fileUrl and fileFrom are read with ToString, so both fields must be
						// present on every non-vocabulary document.
						dr["fileUrl"]=d.Get("fileUrl").ToString();
						dr["fileFrom"]=d.Get("fileFrom").ToString();
						dr["fileDate"]=d.Get("fileDate");
						if(d.Get("fileType") != null)
						{
							dr["fileType"]=d.Get("fileType");
						}

						//添加摘要
						dr["fileAbstract"] = "";
						//关于文档节点唯一标示
						string knowTreeName=d.Get("knowTreeName");
						string knowNodeSerial=d.Get("knowNodeSerial");
						KnowNode tempKn=CYREZO.Utility.PublicModel.FindKnowNode(knowTreeName,knowNodeSerial);
						// Unlike the vocabulary branch, a document whose node cannot be resolved
						// is still kept, with knowNode, treeName, knowNodeId and fWeight left
						// empty.
						if(tempKn!=null)
						{
							dr["knowNode"]=tempKn;
							dr1["knowNode"]=tempKn;

							dr["treeName"] = tempKn.KnowTree.TreeName;
							//最后需要一个唯一标识，用于辨析，这个标识由分类树名和知识节点的序列串组成
							string knowNodeId = tempKn.KnowTree.TreeName + "_" + tempKn.Serial;
							dr["knowNodeId"] = knowNodeId;
							dr1["knowNodeId"] = knowNodeId;

							string strfWeight=d.Get("fWeight");
							float fWeight=(float)Convert.ToDouble(strfWeight);
							dr["fWeight"] = fWeight;
							dr1["fWeight"] = fWeight;
						}
						// If results rejects the row, the document is skipped and its nodesTable
						// row is not added either, so the two tables stay aligned.
						try
						{
							results.Rows.Add(dr);
						}
						catch
						{
							continue;
						}
						nodesTable.Rows.Add(dr1);
					}
				}
				return results;
			}
			catch(Exception e)
			{
				// Any failure inside the search, including the rethrow above, surfaces as
				// ArgumentNullException wrapping the cause.
				throw new ArgumentNullException("查询出错！",e);
			}

		}

		/// <summary>
		/// 根据知识节点查询语句
		/// </summary>
		/// <param name="knQuery"></param>
		/// <returns></returns>
		public DataTable ResultsKnowNode(Connet.KnowNode knQuery)
		{
			if((search==null))
			{
				throw new ArgumentNullException("索引库没有打开");
			}
			// listQuery and _strQuery are not reset here, so highlighting uses the terms of the
			// previous text query, or none.
			results.Clear();
			nodesTable.Clear();
			try{
				// Same row building as Results(string), but the query is the single given node,
				// requiring both its tree name and its serial.
				Lucene.Net.Search.BooleanQuery q0=new Lucene.Net.Search.BooleanQuery();

				q0.Add(new Lucene.Net.Search.TermQuery(new Lucene.Net.Index.Term("knowTreeName",knQuery.KnowTree.TreeName.Trim())),Lucene.Net.Search.BooleanClause.Occur.MUST);
				q0.Add(new Lucene.Net.Search.TermQuery(new Lucene.Net.Index.Term("knowNodeSerial",knQuery.Serial.Trim())),Lucene.Net.Search.BooleanClause.Occur.MUST);		

				Lucene.Net.Search.Hits hits=search.Search(q0);
				int length=hits.Length();
				for(int i=0;i<length;i++)
				{
					Lucene.Net.Documents.Document d=hits.Doc(i);
					DataRow dr=results.NewRow();
					DataRow dr1=nodesTable.NewRow();
					//如果搜索到的文档类型为3，那么该文档为语汇文档
					if(d.Get("fileType")=="3")
					{
						dr["dataid"]=d.Get("dataId");
						dr["code"]=d.Get("code");
						dr["brand"]=d.Get("brand");
						dr["treeName"]=d.Get("knowTreeName");
						KnowNode tempKn=PublicModel.FindKnowNode(d.Get("knowTreeName"),d.Get("knowNodeSerial"));
						dr["knowNode"]=tempKn;
						dr["fileType"]=d.Get("fileType");
						dr1["knowNode"]=tempKn;

						dr["treeName"] = tempKn.KnowTree.TreeName;
						//最后需要一个唯一标识，用于辨析，这个标识由分类树名和知识节点的序列串组成
						string knowNodeId = tempKn.KnowTree.TreeName + "_" + tempKn.Serial;
						dr["knowNodeId"] = knowNodeId;
						dr1["knowNodeId"] = knowNodeId;

						string strfWeight=d.Get("fWeight");
						float fWeight=(float)Convert.ToDouble(strfWeight);
						dr["fWeight"] = fWeight;
						dr1["fWeight"] = fWeight;
						results.Rows.Add(dr);
						nodesTable.Rows.Add(dr1);
					}
					else
					{
						try
						{
							dr["fileId"] = d.Get("fileId");
						}
						catch(Exception)
						{
							throw new ArgumentNullException("查询出错！");
						}
						string text1=d.Get("fileTitle");
						for(int j=0;j<listQuery.Count;j++)
						{
							if(listQuery[j].ToString().Trim()!=null)
							{
								text1=text1.Replace(listQuery[j].ToString(),"<font color=#C60A00>"+listQuery[j].ToString()+"</font>");
							}
						}
						dr["fileTitle"]=text1;

						dr["fileUrl"]=d.Get("fileUrl").ToString();
						dr["fileFrom"]=d.Get("fileFrom").ToString();
						dr["fileDate"]=d.Get("fileDate");
						if(d.Get("fileType") != null)
						{
							dr["fileType"]=d.Get("fileType");
						}

						//添加摘要
						dr["fileAbstract"] = "";
						//关于文档节点唯一标示
						string knowTreeName=d.Get("knowTreeName");
						string knowNodeSerial=d.Get("knowNodeSerial");
						KnowNode tempKn=CYREZO.Utility.PublicModel.FindKnowNode(knowTreeName,knowNodeSerial);
						if(tempKn!=null)
						{
							dr["knowNode"]=tempKn;
							dr1["knowNode"]=tempKn;

							dr["treeName"] = tempKn.KnowTree.TreeName;
							//最后需要一个唯一标识，用于辨析，这个标识由分类树名和知识节点的序列串组成
							string knowNodeId = tempKn.KnowTree.TreeName + "_" + tempKn.Serial;
							dr["knowNodeId"] = knowNodeId;
							dr1["knowNodeId"] = knowNodeId;

							string strfWeight=d.Get("fWeight");
							float fWeight=(float)Convert.ToDouble(strfWeight);
							dr["fWeight"] = fWeight;
							dr1["fWeight"] = fWeight;
						}
						try
						{
							results.Rows.Add(dr);
						}
						catch
						{
							continue;
						}
						nodesTable.Rows.Add(dr1);
					}
				}
				return results;
			}
			catch(Exception e)
			{
				throw new ArgumentNullException("查询出错！",e);
			}
		}

		/// <summary>
		/// 根据文件类型查询
		/// </summary>
		/// <param name="strFileType"></param>
		/// <returns></returns>
		public DataTable ResultsType(string[] strFileType)
		{
			if((search==null))
			{
				throw new ArgumentNullException("索引库没有打开");
			}
			results.Clear();
			nodesTable.Clear();
			try{
				//构建搜索语句
				Lucene.Net.Search.BooleanQuery q0=new Lucene.Net.Search.BooleanQuery();
				// One SHOULD clause per requested type, so a document of any listed type matches;
				// for example types 0 and 3 together return both file and vocabulary documents.
				for(int i=0;i<strFileType.Length;i++)
				{
					q0.Add(new Lucene.Net.Search.TermQuery(new Lucene.Net.Index.Term("fileType",strFileType[i])),Lucene.Net.Search.BooleanClause.Occur.SHOULD);
				}

				Lucene.Net.Search.Hits hits=search.Search(q0);
				int length=hits.Length();
				for(int i=0;i<length;i++)
				{
					Lucene.Net.Documents.Document d=hits.Doc(i);
					DataRow dr=results.NewRow();
					DataRow dr1=nodesTable.NewRow();
					//如果搜索到的文档类型为3，那么该文档为语汇文档
					if(d.Get("fileType")=="3")
					{
						dr["dataid"]=d.Get("dataId");
						dr["code"]=d.Get("code");
						dr["brand"]=d.Get("brand");
						dr["treeName"]=d.Get("knowTreeName");
						KnowNode tempKn=PublicModel.FindKnowNode(d.Get("knowTreeName"),d.Get("knowNodeSerial"));
						dr["knowNode"]=tempKn;
						dr["fileType"]=d.Get("fileType");
						dr1["knowNode"]=tempKn;

						dr["treeName"] = tempKn.KnowTree.TreeName;
						//最后需要一个唯一标识，用于辨析，这个标识由分类树名和知识节点的序列串组成
						string knowNodeId = tempKn.KnowTree.TreeName + "_" + tempKn.Serial;
						dr["knowNodeId"] = knowNodeId;
						dr1["knowNodeId"] = knowNodeId;

						string strfWeight=d.Get("fWeight");
						float fWeight=(float)Convert.ToDouble(strfWeight);
						dr["fWeight"] = fWeight;
						dr1["fWeight"] = fWeight;
						results.Rows.Add(dr);
						nodesTable.Rows.Add(dr1);
					}
					else
					{
						try
						{
							dr["fileId"] = d.Get("fileId");
						}
						catch(Exception)
						{
							throw new ArgumentNullException("查询出错！");
						}
						string text1=d.Get("fileTitle");
						for(int j=0;j<listQuery.Count;j++)
						{
							if(listQuery[j].ToString().Trim()!=null)
							{
								text1=text1.Replace(listQuery[j].ToString(),"<font color=#C60A00>"+listQuery[j].ToString()+"</font>");
							}
						}
						dr["fileTitle"]=text1;

						dr["fileUrl"]=d.Get("fileUrl").ToString();
						dr["fileFrom"]=d.Get("fileFrom").ToString();
						dr["fileDate"]=d.Get("fileDate");
						if(d.Get("fileType") != null)
						{
							dr["fileType"]=d.Get("fileType");
						}

						//添加摘要
						dr["fileAbstract"] = "";

						//关于文档节点唯一标示
						string knowTreeName=d.Get("knowTreeName");
						string knowNodeSerial=d.Get("knowNodeSerial");
						KnowNode tempKn=CYREZO.Utility.PublicModel.FindKnowNode(knowTreeName,knowNodeSerial);
						if(tempKn!=null)
						{
							dr["knowNode"]=tempKn;
							dr1["knowNode"]=tempKn;
							dr["treeName"] = tempKn.KnowTree.TreeName;
							//最后需要一个唯一标识，用于辨析，这个标识由分类树名和知识节点的序列串组成
							string knowNodeId = tempKn.KnowTree.TreeName + "_" + tempKn.Serial;
							dr["knowNodeId"] = knowNodeId;
							dr1["knowNodeId"] = knowNodeId;

							string strfWeight=d.Get("fWeight");
							float fWeight=(float)Convert.ToDouble(strfWeight);
							dr["fWeight"] = fWeight;
							dr1["fWeight"] = fWeight;
						}
						try
						{
							results.Rows.Add(dr);
						}
						catch
						{
							continue;
						}
						nodesTable.Rows.Add(dr1);
					}
				}
				return results;
			}
			catch(Exception e)
			{
				throw new ArgumentNullException("查询出错！",e);
			}	
		}

		/// <summary>
		/// 在知识树中的查询，可以进行分页,本函数已弃用
		/// </summary>
		/// <param name="strQuery"></param>
		/// <param name="strfileNode"></param>
		/// <param name="start"></param>
		/// <returns></returns>
		public DataTable[] Results(string strQuery,string strfileNode,int start)
		{ 
			// An id built as tree name, underscore, serial is split at the first underscore, so
			// T_0103 gives tree T and serial 0103, and is passed to the node-based overload.
			int pos = strfileNode.IndexOf("_");
			if(pos >= 0)
			{
				//这里表明fileNode是结合了知识树名和知识节点的唯一序列串组成的
				string treeName = strfileNode.Substring(0, pos);
				string knSerial = strfileNode.Substring(pos + 1);
				Connet.KnowNode fileNode = PublicModel.FindKnowNode(treeName, knSerial);
				return Results(strQuery, fileNode, start);
			}
			else
			{
				//对选择的知识节点做全面排序，排序的实现在DataTable类中完成
				DataTable results = Results(strQuery);
				filesTable.Clear();
				// Single quotes are doubled so the name stays one literal inside the Select filter
				// expression.
				DataRow[] result = results.Select("treeName = '" + strfileNode.Replace("'", "''") + "'", "fWeight DESC");
				// A page is ten rows from start, capped at the match count: 23 matches with start
				// 20 gives end 23 and three rows, and a start at or past the count gives none.
				int end = start + 10 >= result.Length ? result.Length : start + 10;
				if(start < end)
				{
					int j = 0;
					for(int i = start; i < end; i++)
					{
						// ItemArray copies values by position, which works because both tables
						// share one column order; j indexes the new row in the freshly cleared
						// filesTable.
						filesTable.Rows.Add(result[i].ItemArray);
						//用strQuery最为摘要的关键词，得到应该返回的摘要
						filesTable.Rows[j]["fileAbstract"] = GetAbstract(_strQuery, result[i]);
						//记录总的文档数
						filesTable.Rows[j]["filesCount"] = result.Length;
						j++;
					}
				}
				resultsTable[0] = nodesTable;
				resultsTable[1] = filesTable;
				return resultsTable;
			}
		}
		/// <summary>
		/// Passes a null node, so the node-based overload pages across all hits in score order.
		/// </summary>
		public DataTable[] Results(string strQuery,int start)
		{
			Connet.KnowNode kNode = null;
			return Results(strQuery, kNode, start);
		}
		/// <summary>
		/// 查询并可以进行分页/文件节点对于分页的查询
		/// </summary>
		/// <param name="strQuery"></param>
		/// <param name="fileNode"></param>
		/// <param name="start"></param>
		/// <returns></returns>
		public DataTable[] Results(string strQuery,Connet.KnowNode fileNode,int start)
		{
			if((search==null))
			{
				throw new ArgumentNullException("索引库没有打开");
			}
			this.results.Clear();
			filesTable.Clear();
			// Results(string) on the next line overwrites _strQuery with the QueryTerms display
			// string, so this value lasts only until that call.
			_strQuery=strQuery;
			DataTable results = Results(strQuery);
			try{
				//如果strQuery不为空，那么目标节点fileNode可能为空，表示是对所有知识节点返回的统一排序的搜索结果
				if(fileNode == null)
				{
					//fileNode 为空，说明目标选择节点是根节点的目录树,所有的都返回，并且按照统一的权值排序,搜索符合start到start+10的结果
					//至于说如果start超出结果集的话，那么就不再返回了
					if(start < results.Rows.Count)
					{
						// Ten rows from start unless start plus 11 passes the count, in which case
						// it runs to the last row: with 25 rows, start 10 gives end 20 and start
						// 15 gives end 25.
						int end = start + 11 > results.Rows.Count ? results.Rows.Count : start + 10;
						int j = 0;
						//只返回10个结果，否则将影响性能
						for(int i = start; i < end; i++)
						{
							// Rows keep Lucene score order here, since results is read directly
							// without a sort.
							filesTable.Rows.Add(results.Rows[i].ItemArray);
							//这里考虑到对语汇查询的影响，如果是语汇文件，那么就以下面状态表示
							if(results.Rows[i]["fileType"].ToString() != "3")
							{
								// Vocabulary rows of type 3 get no abstract; every other row is
								// summarised from its file or database content.
								filesTable.Rows[j]["fileAbstract"] = GetAbstract(_strQuery, results.Rows[i]);	
							}
							//如果strQuery不为空，那么从表结果集中是含有总文档数的列fileCount的
							//注意：如果strQuery为空，那么每一个结果记录都应该含有总的数量
							filesTable.Rows[j]["filesCount"] = results.Rows.Count;
							j++;
						}
					}
				}
				//fileNode不为空，那么按照指定的目录文件进行查询
				else
				{
					//构成选择目录下的查询表达式
					string nodeId = fileNode.KnowTree.TreeName + "_" + fileNode.Serial;
					// LIKE with a trailing % matches every id starting with this node's id, so ids
					// whose serial extends it are included too; matches are sorted by weight,
					// highest first.
					DataRow[] result = results.Select("knowNodeId like '" + nodeId.Replace("'", "''") + "%'", "fWeight DESC");
					// Up to ten rows from start; when start is at or past the match count nothing
					// is copied and filesTable stays empty.
					if(start < Math.Min(start + 10, result.Length))
					{
						int j = 0;
						for(int i = start; i < Math.Min(start + 10, result.Length); i++)
						{
							filesTable.Rows.Add(result[i].ItemArray);
							filesTable.Rows[j]["fileAbstract"] = GetAbstract(_strQuery, result[i]);	
							//整个结果集的数量
							filesTable.Rows[j]["filesCount"] = result.Length;
							j++;
						}
					}
				}
				resultsTable[0] = nodesTable;
				resultsTable[1] = filesTable;
			}
			catch(Exception)
			{
				// Any failure while paging becomes ArgumentException, without the original cause
				// attached.
				throw new ArgumentException("返回结果出错！");
			}
			return resultsTable;

		}

		/// <summary>
		/// 查找摘要
		/// </summary>
		/// <param name="fileIds"></param>
		/// <returns></returns>
		public DataTable GetTableAbstract(string[] fileIds)
		{
			DataTable dt=new DataTable();
			dt.Columns.Add("fileId",typeof(string));
			dt.Columns.Add("fileAbstract",typeof(string));
			for(int i=0;i<fileIds.Length;i++)
			{
				System.Data.DataRow dr=dt.NewRow();
				dr["fileId"]=fileIds[i].Trim();
				
				// Rows are found in results from the last query, so this needs a prior Results
				// call on the same instance; only the first row with that fileId is used.
				DataRow drr=results.Select("fileId='"+fileIds[i].Trim().Replace("'","''")+"'")[0];
				string title=(string)drr["fileFrom"];		
				dr["fileAbstract"]=GetAbstract(_strQuery,drr);
				dt.Rows.Add(dr);
			}
			return dt;
		}

		/// <summary>
		/// 查找摘要
		/// </summary>
		/// <param name="fileIdsRow"></param>
		/// <returns></returns>
		public DataTable GetTableAbstract(DataRow[] fileIdsRow)
		{
			DataTable dt=new DataTable();
			dt.Columns.Add("fileId",typeof(string));
			dt.Columns.Add("fileAbstract",typeof(string));
			for(int i=0;i<fileIdsRow.Length;i++)
			{
				System.Data.DataRow dr=dt.NewRow();
				DataRow drr=fileIdsRow[i];
				dr["fileId"]=drr["fileId"];
				// Rows are taken as given, so they need fileId, fileType and fileFrom columns like
				// those of results.
				dr["fileAbstract"]=GetAbstract(_strQuery,drr);
				dt.Rows.Add(dr);
			}
			return dt;
		}

		/// <summary>
		/// 需要一个基于行来查询摘要的函数
		/// </summary>
		/// <param name="strQuery"></param>
		/// <param name="dr"></param>
		/// <returns></returns>
		private string GetAbstract(string strQuery,DataRow dr)
		{
			try
			{
				string str="";
				string abstractStr="";
				// A missing type or source path, or a path not on disk, yields an empty abstract;
				// the disk check applies even to types whose text comes from the database.
				if(dr["fileType"] == System.DBNull.Value)
					return abstractStr;
				int fileType=(int)dr["fileType"];
				if(dr["fileFrom"] == System.DBNull.Value)
					return abstractStr;
				string path=(string)dr["fileFrom"];
				//判断文件路径是否存在
				if(!System.IO.File.Exists(path))
					return "";
				string ext="";
				//给出文件后缀
				int tempPos=path.LastIndexOf(".");
				if(tempPos>0)
				{
					ext=path.Substring(tempPos);
				}
				// Type 0 reads text from the file itself: .txt files go through Parser.Parse,
				// anything else is treated as HTML.
				if(fileType==0 )
				{
					if(ext.Trim()==".txt")
					{
						str=CYREZO.Parsing.Parser.Parse(path);
					}
					else
					{
						System.IO.StreamReader sr=new System.IO.StreamReader(path,System.Text.Encoding.Default);
						str=sr.ReadToEnd();
						sr.Close();
						// The file is first read with the system default encoding so the page's
						// declared encoding can be found; if that differs, the file is read again
						// with it.
						System.Text.Encoding code=CYREZO.Parsing.Parser.GetHtmlEncoding(str);
						if(!code.Equals(System.Text.Encoding.Default))
						{
							sr=new System.IO.StreamReader(path,code);
							str=sr.ReadToEnd();
							sr.Close();
						}
						//去除其中的html语言
						str=CYREZO.Parsing.Parser.GetContentStripHTML(str);
					}
				}
				else
				{
					// Other types take their text from the fileContent column of fileInfos for
					// this fileId, quotes doubled for the filter; no row or a null column leaves
					// the text empty.
					DataTable dt=DataBase.GetTable("fileInfos","fileId='"+((string)dr["fileId"]).Replace("'","''")+"'");
					if(dt.Rows.Count != 0 )
					{
						if(dt.Rows[0]["fileContent"] != System.DBNull.Value)
							str=(string)dt.Rows[0]["fileContent"];
					}
				}
				// The text goes to the string overload, which cuts the snippets.
				return GetAbstract(strQuery,str);
			}
			catch
			{
				// Any failure here, including a read error, gives an empty abstract instead of
				// ending the page.
				return "";
			}
		}

		/// <summary>
		/// 从构建结果集时候GetAbstract函数分离出来
		/// </summary>
		/// <param name="strQuery"></param>
		/// <param name="content"></param>
		/// <returns></returns>
		private string GetAbstract(string strQuery,string content)
		{
			//过滤空格等字符串
			strQuery=strQuery.Trim();
			string abstractStr="";
			// Line breaks and all spaces are removed first, so snippet positions index into the
			// compacted text.
			content=content.Replace("\r\n","");
			content=content.Replace(" ","");
			//先构建一个摘要
			try
			{
				if(content.Length > 128)
				{
					// The window is 32 characters each side with several terms and 64 with one;
					// pos marks how far the abstract has already used the content.
					int win=32;
					if(listQuery.Count==1)
						win=64;
					//如果有多个关键词出现，那么就每个关键词
					int pos=0,abCount=0;
					for(int i=0;i<listQuery.Count;i++)
					{
						// Only the first occurrence is checked at first; an absent term gives -1
						// and falls through to continue.
						int tempPos=content.IndexOf(listQuery[i].ToString(),0);
						// A term at least one window past pos takes a window either side of it:
						// win 32, pos 0 and a term at 100 append characters 68 to 131 and move pos
						// to 132.
						if(tempPos >= (pos+win))
						{
							abstractStr+=content.Substring(tempPos-win,Math.Min(2*win,content.Length-tempPos+win));
							pos=tempPos+win;
						}
						else if((tempPos >= pos)&& (tempPos < (pos+win)))
						{
							// A term within one window after pos takes 2*win characters from the
							// term on: pos 132 and a term at 140 append 140 to 203 and move pos to
							// 204.
							abstractStr+=content.Substring(tempPos,Math.Min(2*win,content.Length-tempPos));
							pos=tempPos+2*win;
						}
						else if((tempPos < pos)&& (tempPos >= 0))
						{
							// The first occurrence is already used, so search again from pos and
							// apply the same two cases; not found, or found exactly at pos, skips
							// the term.
							tempPos=content.IndexOf(listQuery[i].ToString(),pos);
							if(tempPos >= (pos+win))
							{
								abstractStr+=content.Substring(tempPos-win,Math.Min(2*win,content.Length-tempPos+win));
								pos=tempPos+win;
							}
							else if((tempPos < (pos+win))&& (tempPos > pos) )
							{
								abstractStr+=content.Substring(tempPos,Math.Min(2*win,content.Length-tempPos));
								pos=tempPos+2*win;
							}
							else
								continue;
						}
						else
						{
							continue;
						}
						// Each snippet is followed by an ellipsis, and reaching the end of the
						// content stops the scan.
						abstractStr+="…";
						if(pos >= content.Length)
							break;
						if((listQuery.Count==(i+1)) && (abstractStr.Length <128 ))
						{
							// After the last term, with the abstract still under 128 characters, i
							// is set to 0 and the loop increment takes it to 1, so scanning
							// resumes at the second term; abCount allows at most four such extra
							// passes, and with a single term the loop then ends.
							i=0;
							//控制循环次数
							abCount=abCount+1;
							if(abCount > 4)
								break;
						}
					}
				}
				else
					abstractStr=content;
				for(int i=0;i<listQuery.Count;i++)
				{
					if(listQuery[i].ToString().Trim()!=null)
					{
						// Highlighting runs over the finished abstract, wrapping each expanded
						// node name in the same red font tag as the titles.
						abstractStr=abstractStr.Replace(listQuery[i].ToString(),"<font color=#C60A00>"+listQuery[i].ToString()+"</font>");
					}
				}
				abstractStr=abstractStr.Replace("\r\n","");
			}
			catch(Exception)
			{
				// If cutting fails, the part of the abstract built so far is returned.
				return abstractStr;
			}
			return abstractStr;
		}
	}
}
