/*
 * Runs Lucene searches through one static IndexSearcher and loads the hits into DataTables.
 * QueryTerm splits the user's query into knowledge-node groups and keyword groups, which become a
 * BooleanQuery over fileCategory and fileContent. Results(string) fills results, with one row per
 * file keyed by fileId, and nodesTable, with each hit's node and weight. The paged overloads call
 * it first, then filter and slice its rows into filesTable, and return the shared resultsTable
 * array, so each call overwrites what an earlier call returned. GetAbstract reads a file's text
 * from disk or from the fileInfos table and cuts highlighted windows around the terms kept in
 * _strQuery.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using Lucene.Net.Documents;
using Lucene.Net.Analysis;
using Lucene.Net.Search;
using Lucene.Net.Index;

using System.Data;
using System.Data.SqlClient;
using Connet;
using CYREZO.Query;
using CYREZO.Utility;
using CYREZO.Parsing;
namespace CYREZO.Searcher
{
    public class Search
    {    
        /// <summary>
        /// Runs once before the first Search is used and opens the shared searcher on a fixed
        /// directory; every instance queries this static IndexSearcher until SetDir replaces it.
        /// </summary>
        static Search()
        {
            search = new IndexSearcher("c:\\index");
        }

        public Search()
        {           
            // Two slots, filled by the paged Results overloads with nodesTable and filesTable; the
            // same array object is returned on every call.
            resultsTable = new DataTable[2] ;
            DataColumn[] keys=new DataColumn[1] ; 
            // fileId is the primary key, so results holds one row per file: adding a second hit
            // with the same fileId throws, which the hit loop uses to skip duplicates, and
            // GetTableAbstract finds rows by this key.
            DataColumn column = new DataColumn("fileId", typeof(string));
            keys[0]=column;
            results.Columns.Add(column) ;
            results.PrimaryKey=keys;
          
            results.Columns.Add("knowNode", typeof(KnowNode)); 
            results.Columns.Add("fWeight", typeof(float)); 
            results.Columns.Add("knowNodeId", typeof(string)); 
            results.Columns.Add("treeName", typeof(string)); 
            results.Columns.Add("fileTitle", typeof(string)); 
            results.Columns.Add("fileUrl", typeof(string)); 
            results.Columns.Add("fileFrom", typeof(string)); 
            results.Columns.Add("fileAbstract", typeof(string)); 
            results.Columns.Add("fileDate", typeof(string)); 
            results.Columns.Add("fileType", typeof(int));
            results.Columns.Add("filesCount", typeof(int));

            // nodesTable has no key; it gets a row only when the matching results row was
            // accepted, so its rows stay one-to-one with results.
            nodesTable.Columns.Add("knowNode",typeof(KnowNode)); 
            nodesTable.Columns.Add("fWeight",typeof(float)); 
            nodesTable.Columns.Add("knowNodeId",typeof(string)); 

            // filesTable must keep exactly the same columns in the same order as results, because
            // pages are copied into it through ItemArray.
            DataColumn[] key=new DataColumn[1] ; 
            DataColumn filesColumn = new DataColumn("fileId", typeof(string));
            key[0]=filesColumn;
            filesTable.Columns.Add(filesColumn) ;
            filesTable.PrimaryKey=key;
            
            filesTable.Columns.Add("knowNode",typeof(KnowNode)); 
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

        }
        DataTable results=new DataTable();
        DataTable nodesTable=new DataTable();
        DataTable filesTable=new DataTable();
        private static IndexSearcher search;
        DataTable[] resultsTable ;
        private static string dir="c:\\productindex";
        private string _strQuery="";
        
        /// <summary>
        /// Replaces the static directory and searcher, so the change affects every Search instance,
        /// not only this one.
        /// </summary>
        public void SetDir(string strDir)
        {
            dir=strDir;
            search=new IndexSearcher(dir);
        }
        public DataTable Results(string strQuery)
        {
          
            if(search==null)
                throw new ArgumentNullException("索引库没有打开");            
            // Both tables and the term string are reset so each call reflects only this query;
            // _strQuery is then rebuilt below from the expanded terms and later drives
            // highlighting.
            results.Clear();
            nodesTable.Clear();
            _strQuery="";
          

            try
            {


                // GetAllQueryTerms yields node groups, each a node plus alternative nodes, and
                // keyword groups, each a word plus alternative words.
                QueryTerm queryS=new QueryTerm(Load.domain);
                
                queryS.userQueryString=strQuery;
             
                QueryInf queryInfS = queryS.GetAllQueryTerms();
                BooleanQuery query=new BooleanQuery();
                BooleanQuery queryKnowNode=new BooleanQuery();
                BooleanQuery queryfileName=new BooleanQuery();

                ArrayList queryKnowNodes=queryInfS.queryKnowNodes;
                        
                for(int i=0;i<queryKnowNodes.Count;i++)
                {
                    QueryKnowNodes currentKN=(QueryKnowNodes)queryKnowNodes[i];
                   
                    // The main node is a MUST term on fileCategory and its alternatives are
                    // SHOULD; because a MUST clause is present, the alternatives only raise the
                    // score, and a document must carry the main category.
                    BooleanQuery iQuery=new BooleanQuery();				//子查询
                    iQuery.Add(new TermQuery(new Term("fileCategory", currentKN.node.Name.Trim())),BooleanClause.Occur.MUST);
                    _strQuery=_strQuery+" "+currentKN.node.Name.Trim();
                    for(int j=0;j<currentKN.orNodes.Count;j++)
                    {
                        iQuery.Add(new TermQuery(new Term("fileCategory",((KnowNode)currentKN.orNodes[j]).Name.Trim())),BooleanClause.Occur.SHOULD);
                        _strQuery=_strQuery+" "+((KnowNode)currentKN.orNodes[j]).Name.Trim();
                    }
                    // Every node group is required, so a hit must match the main category of all
                    // groups.
                    queryKnowNode.Add(iQuery,BooleanClause.Occur.MUST);
                }
                
               
                ArrayList  queryKeyWords = queryInfS.queryKeyWords;
                
                for(int i=0;i<queryKeyWords.Count;i++)
                {
                    QueryKeyWords currentKW=(QueryKeyWords)queryKeyWords[i];
                    
                    // A keyword group has only SHOULD clauses, so a document matches it if
                    // fileContent holds the word or any alternative; each group is then added as
                    // MUST.
                    BooleanQuery query_fileName=new BooleanQuery();
                    query_fileName.Add(new TermQuery(new Term("fileContent",currentKW.word.Trim())),BooleanClause.Occur.SHOULD);
                    _strQuery=_strQuery+" "+currentKW.word.Trim();
                    
                    for(int j=0;j<currentKW.orWords.Count;j++)
                    {
                        query_fileName.Add(new TermQuery(new Term("fileContent",currentKW.orWords[j].ToString())),BooleanClause.Occur.SHOULD);
                        _strQuery=_strQuery+" "+(currentKW.orWords[j]).ToString();
                    }
                    queryfileName.Add(query_fileName,BooleanClause.Occur.MUST);

                }
                
                // Each side is added only when it has groups; when there are neither, the top
                // query has no clauses.
                if(queryKeyWords.Count>0)
                    query.Add(queryfileName,BooleanClause.Occur.MUST);
                if(queryKnowNodes.Count>0)
                    query.Add(queryKnowNode,BooleanClause.Occur.MUST);
               
                Hits hits1=search.Search(query);                
                int length=hits1.Length();
                DataRow dr,nRow;
                for(int i=0;i<length;i++)
                {
                    Document doc=hits1.Doc(i);
                    dr=results.NewRow();
                    nRow=nodesTable.NewRow();
                    try
                    {
                        dr["fileId"]=doc.Get("fileId");
                    }
                    catch(Exception e)
                    {
                        throw new ArgumentNullException("查询出错！");
                    }
                    string str=doc.Get("fileTitle");
                    // _strQuery is split on single spaces, and repeated spaces give empty entries
                    // that are skipped below; each term is wrapped in a font tag wherever it
                    // occurs in the title, matching case exactly.
                    string[] arrWords=_strQuery.Trim().Split(' '); 
                    for(int j=0;j<arrWords.Length;j++)
                    {
                        if(arrWords[j].Trim()!="")
                        {
                            str=str.Replace(arrWords[j],"<font color=#C60A00>"+arrWords[j]+"</font>");
                        }
                    }
                    dr["fileTitle"]=str;
                    // fileUrl and fileFrom are expected on every hit: if Get returns null,
                    // ToString throws and the outer catch reports the query error.
                    dr["fileUrl"]=doc.Get("fileUrl").ToString();
                    dr["fileFrom"]=doc.Get("fileFrom").ToString();
                    dr["fileDate"]=doc.Get("fileDate");
                    // fileType stays DBNull when it isn't stored, and GetAbstract then returns an
                    // empty abstract.
                    if(doc.Get("fileType")!=null)
                    {
                        dr["fileType"]=doc.Get("fileType"); 
                    }
                    // Abstracts start empty and are built only for the rows a page or
                    // GetTableAbstract asks for, since each one reads a file or the database.
                    dr["fileAbstract"]="";

                    //generated file node
                    string nodeSer=doc.Get("nodeSer");
                    string treeName=doc.Get("treeName");
                    // When no node is found, knowNode, treeName, knowNodeId and fWeight stay
                    // DBNull, so the row is never picked by the treeName or knowNodeId filters in
                    // the paged overloads.
                    KnowNode kn=PublicModel.FindKnowNode(treeName,nodeSer);
                    if(kn!=null)
                    {
                        dr["knowNode"]=kn;
                        nRow["knowNode"]=kn;
                        dr["treeName"]=kn.KnowTree.TreeName;
                        
                        // Ids take the form TreeName_Serial, so tree Law with serial 0102 gives
                        // Law_0102; the string overload splits such ids at the first underscore.
                        string nodeId=kn.KnowTree.TreeName+"_"+kn.Serial;
                        dr["knowNodeId"]=nodeId;
                        nRow["knowNodeId"]=nodeId;
                        
                        string webweight=doc.Get("fWeight");
                        float f=(float)System.Convert.ToDouble(webweight);
                        dr["fWeight"]=f;
                        nRow["fWeight"]=f;
                    }

                    // A duplicate fileId violates the primary key, so the hit is skipped and nRow
                    // is not added either, which keeps both tables aligned.
                    try
                    {
                        results.Rows.Add(dr);
                    }
                    catch
                    {
                        continue;
                    }
                    nodesTable.Rows.Add(nRow);
                                       
                }

                return results;
            }
            catch(Exception e)
            {
                // Any failure, including the fileId one above, is rethrown with the fixed message
                // and the cause as inner exception.
                throw new ArgumentNullException("查询出错！",e);
            }
        }
        
        /// <summary>
        /// A strfileNode containing an underscore is a node id: the part before the first
        /// underscore is the tree name and the rest is the serial, so Law_01_3 gives tree Law and
        /// serial 01_3. A node that isn't found is passed on as null and yields the unfiltered
        /// page. A string without an underscore is taken as a tree name.
        /// </summary>
        public DataTable[] Results(string strQuery,string strfileNode,int start)
        {
            int pos=strfileNode.IndexOf("_");
            if(pos>=0)
            {
                string treeName=strfileNode.Substring(0,pos);
                string serial=strfileNode.Substring(pos+1);
                KnowNode kn=PublicModel.FindKnowNode(treeName,serial);
                return Results(strQuery,kn,start);
            }
            else
            {
                DataTable dtable=Results(strQuery);
                filesTable.Clear();
                // Keeps the rows whose treeName equals the string, with the heaviest fWeight
                // first.
                DataRow[] rows=dtable.Select("treeName = '"+strfileNode+"'","fWeight DESC");	
                // Pages hold at most ten rows: with 25 matches, start 0 gives rows 0–9, start 20
                // gives rows 20–24, and start 30 gives end 25, so the page is empty.
                int end=start+10>=rows.Length?rows.Length:start+10;
                if(start<end)
                {
                    int j=0;
                    for(int i=start;i<end;i++,j++)
                    {
                        // filesTable was just cleared, so j is the index of the row just added;
                        // filesCount stores the total match count, not the page size.
                        filesTable.Rows.Add(rows[i].ItemArray);
                        filesTable.Rows[j]["fileAbstract"]=GetAbstract(_strQuery,rows[i]);
                        filesTable.Rows[j]["filesCount"]=rows.Length;
                    }
                }
                resultsTable[0]=nodesTable;
                resultsTable[1]=filesTable;

                return resultsTable;            
            }
            
        }
        

        public DataTable[] Results(string strQuery, int start)
        {
            KnowNode kn=null;
            return Results(strQuery,kn,start);
        }
       
        public DataTable[] Results(string strQuery,KnowNode fileNode,int start)
        {
            if(search==null)
                throw new ArgumentNullException("索引库没有打开");
            
            results.Clear();
            filesTable.Clear();
            // Results(strQuery) overwrites _strQuery with the space-joined expanded terms, so
            // highlighting uses those rather than the raw input.
            _strQuery=strQuery;
            DataTable table=this.Results(strQuery);
            try
            {
                
                
                if(fileNode==null)
                {
                    if(start<table.Rows.Count)
                    {
                        // This equals min(start + 10, row count): with 25 rows, start 0 gives end
                        // 10 and start 16 gives end 25, which is nine rows.
                        int end=start+11>table.Rows.Count?table.Rows.Count:start+10;
                        int j=0;
                        for(int i=start;i<end;i++,j++)
                        {
                            filesTable.Rows.Add(table.Rows[i].ItemArray);
                            filesTable.Rows[j]["fileAbstract"]=GetAbstract(_strQuery,table.Rows[i]);
                            filesTable.Rows[j]["filesCount"]=table.Rows.Count;
                        }
                    }
                }
                else
                {
                    string strfileNode=fileNode.KnowTree.TreeName+"_"+fileNode.Serial;
                    // LIKE with a trailing % keeps every row whose knowNodeId begins with this
                    // node's id, including ids whose serial extends this one's; the rows are
                    // ordered by fWeight, highest first.
                    DataRow[] rows=table.Select("knowNodeId like '"+strfileNode+"%'","fWeight DESC");
                    int end=start+10>=rows.Length?rows.Length:start+10;
                    if(start<end)
                    {
                        int j=0;
                        for(int i=start;i<end;i++,j++)
                        {
                            filesTable.Rows.Add(rows[i].ItemArray);
                            filesTable.Rows[j]["fileAbstract"]=GetAbstract(_strQuery,rows[i]);
                            filesTable.Rows[j]["filesCount"]=rows.Length;
                        }
                    }

                }
                resultsTable[0]=nodesTable;
                resultsTable[1]=filesTable;
            }
            catch(Exception e)
            {
                // Errors while paging are replaced by an ArgumentException that does not carry the
                // original as inner exception.
                throw new ArgumentException("返回结果出错！");
            }
            return resultsTable;
        }

		/// <summary>
		/// Builds a fileId/abstract table by looking each trimmed id up in results, so it depends
		/// on the last query run on this instance; an id missing from results leaves rr null and
		/// the indexer call throws.
		/// </summary>
		public DataTable GetTableAbstract(string[] fileIds)
		{
			DataTable abstractTable=new DataTable();
			abstractTable.Columns.Add("fileId",typeof(string));
			abstractTable.Columns.Add("fileAbstract",typeof(string));
			for(int i=0;i<fileIds.Length;i++)
			{
				DataRow r=abstractTable.NewRow();
				r["fileId"]=fileIds[i].Trim();
				DataRow rr=results.Rows.Find(fileIds[i].Trim());
				string strFile=(string)rr["fileFrom"];
				string strAbstract=GetAbstract(_strQuery,rr);
				r["fileAbstract"]=strAbstract;
				abstractTable.Rows.Add(r);

			}
			return abstractTable;
		}


        /// <summary>
        /// Works like the id overload but takes the rows directly; they need fileId, fileType and
        /// fileFrom columns.
        /// </summary>
        public DataTable GetTableAbstract(DataRow[] fileIdsRow)
        {
            DataTable abstractTable=new DataTable();
            abstractTable.Columns.Add("fileId",typeof(string));
            abstractTable.Columns.Add("fileAbstract",typeof(string));
            for(int i=0;i<fileIdsRow.Length;i++)
            {
                DataRow r=abstractTable.NewRow();
                DataRow rr=fileIdsRow[i];
                r["fileId"]=rr["fileId"];
                string strAbstract=GetAbstract(_strQuery,rr);
                r["fileAbstract"]=strAbstract;
                abstractTable.Rows.Add(r);
            }
            return abstractTable;
        }
        /// <summary>
        /// Picks the text source by fileType: 0 reads the file named in fileFrom from disk, and any
        /// other value reads fileContent from the fileInfos row with this fileId. A DBNull type or
        /// path, a missing file or any exception gives an empty string.
        /// </summary>
        private string GetAbstract(string strQuery, DataRow dr)
        {
            try
            {
                string a = "";
                if(dr["fileType"] == DBNull.Value)
                    return a;
                int r_Type = (int)dr["fileType"];
                if(dr["fileFrom"] == DBNull.Value)
                    return a;
                string fileUrl = dr["fileFrom"].ToString();

                if (!File.Exists(fileUrl))
                    return "";

                string fileExt = "";
                // The extension keeps its dot and is compared case-sensitively, so only a
                // lower-case .txt goes through Parser.Parse; a path whose only dot is at index 0
                // gets no extension.
                int nIndex = fileUrl.LastIndexOf(".");
                if (nIndex > 0)
                {
                    fileExt = fileUrl.Substring(nIndex);
                }
                if (r_Type == 0)
                {
                    if (fileExt.Trim() == ".txt")
                    {
                        a = Parser.Parse(fileUrl);
                    }
                    else
                    {
                        StreamReader reader;
                        // The file is first read with the system default encoding so that
                        // Parser.GetHtmlEncoding can inspect the markup; if that reports another
                        // encoding, the file is read again with it before the tags are stripped.
                        reader = new StreamReader(fileUrl, System.Text.Encoding.Default);
                        a = reader.ReadToEnd();
                        reader.Close();
                        Encoding encoding = Parser.GetHtmlEncoding(a);
                        if (!encoding.Equals(System.Text.Encoding.Default))
                        {
                            reader = new StreamReader(fileUrl, encoding);
                            a = reader.ReadToEnd();
                            reader.Close();
                        }
                        a = Parser.GetContentStripHTML(a);
                    }
                }
                else
                {
                    // Single quotes in the id are doubled so that it stays one SQL string literal
                    // in the filter.
                    DataTable dt = DataBase.GetTable("fileInfos", "fileId='" + ((string)dr["fileId"]).Replace("'", "''") + "'");
                    if (dt.Rows.Count != 0)
                        if (dt.Rows[0]["fileContent"] != DBNull.Value)
                            a = (string)dt.Rows[0]["fileContent"];
                }
                
                return GetAbstract(strQuery, a);
            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// Removes line breaks and every space. For text over 128 characters it cuts windows around
        /// the first occurrence of each query term and joins them with ellipses; shorter text is
        /// used whole. The terms are then wrapped in the highlight tag.
        /// </summary>
        private string GetAbstract(string strQuery,string content)
        {
            strQuery=strQuery.Trim();
            
            content=content.Replace("\r\n","");
            content=content.Replace(" ","");
            string[] strQueryArr=strQuery.Split(' ');
            string strAbstract="";
            int i = 0;
            try
            {
                if(content.Length>128)
                {
                    // Half-width of a window: 32 characters on each side, or 64 when the query has
                    // a single term.
                    int maxLength=32;					
                    int j;
                    if(strQueryArr.Length == 1)
                        maxLength = 64;
                    // end marks where the text already taken stops; new windows are placed after
                    // it so that text isn't repeated.
                    int end = 0;
                    int k = 0;
                    while(i<strQueryArr.Length)
                    {
                        bool found = true;
                        j = content.IndexOf(strQueryArr[i],0);
                        // A term well past end gets a window starting maxLength before it: one
                        // term at 100 in 300 characters gives Substring(36, 128) and sets end to
                        // 164. Since j ≥ end + maxLength, j - maxLength is never negative, and the
                        // length bound keeps the window inside the text.
                        if(j >= (end+maxLength))
                        {
                            strAbstract += content.Substring(j-maxLength,Math.Min(2*maxLength,content.Length-j+maxLength));
                            end = j+maxLength;
                        }
                        else if(j >= end && j < (end+maxLength))
                        {
                            // A term just past end gets a window starting at the term: a term at
                            // 10 with maxLength 32 and end 0 takes characters 10–73 and sets end
                            // to 74.
                            strAbstract += content.Substring(j,Math.Min(2*maxLength,content.Length-j));
                            end = j+2*maxLength;
                        }else if(j < end && j >= 0)
                        {
                            // The term's first occurrence lies in text already used, so the search
                            // restarts from end; if the term isn't found or sits exactly at end,
                            // it is skipped.
                            j = content.IndexOf(strQueryArr[i],end);
                            if(j >= (end+maxLength))
                            {
                                strAbstract += content.Substring(j-maxLength,Math.Min(2*maxLength,content.Length-j+maxLength));
                                end = j+maxLength;
                            }
                            else if(j > end && j < (end+maxLength))
                            {
                                strAbstract += content.Substring(j,Math.Min(2*maxLength,content.Length-j));
                                end = j+2*maxLength;
                            }else
                                found = false;
                        }
                        else
                            found = false;
                        if(found)
                        {
                            strAbstract += "…";
                            if(end >= content.Length)
                                break;
                            // After the last term, if the abstract is still under 128 characters,
                            // the loop goes round again; k counts these extra passes and stops the
                            // loop when it reaches five.
                            if(strQueryArr.Length == (i+1) && strAbstract.Length < 128)
                            {
                                i = 0;
                                k++;
                                if(k > 4)
                                    break;
                            }
                        }
                        i++;
                    }
                }
                else
                {
                    strAbstract=content;
                }
                
                for(int m=0;m<strQueryArr.Length;m++)
                {
                    if((strQueryArr[m].Trim() != ""))
                    {
                        strAbstract=strAbstract.Replace(strQueryArr[m],"<font color=#C60A00>"+strQueryArr[m]+"</font>");
                    }
                }
                strAbstract=strAbstract.Replace("\r\n","");
            }
            catch(Exception e)
            {                
                // On an exception the abstract is returned as far as it was built.
                return strAbstract;
            }
            return strAbstract;
        }

    }
}
