/*
 * Indexes product rows from the mobile table through a configurable list of columns. The
 * constructor registers four columns in arrIndex. IndexProductInfo then copies each listed column
 * of every selected row into a FieldInfo entry, turns these entries into Lucene fields and writes
 * one document per row. After the writer is optimized and closed, each written dataId is flagged
 * isIndex='1'. Unlike Index, any error on a row aborts the whole run; it is rethrown as an
 * ArgumentNullException.
 */
using System;
using System.IO;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Analysis;
using CYREZO.Utility;
using System.Data.SqlClient;
using System.Collections;

namespace CYREZO.IndexFiles
{
	/// <summary>
	/// 建立产品索引，通过产品知识树的结构。
	/// </summary>
	public class ProductIndex
	{
		private IndexWriter writer;
        /// <summary>
        /// Holds IndexDBCol entries whose order sets the field order. Every dbColName must also
        /// appear in the SELECT list below, or sprd[fieldName] throws and the whole run aborts.
        /// </summary>
        public ArrayList arrIndex=new ArrayList ();
        public ProductIndex()
        {
            IndexDBCol();
        }
        public void AddDBCol(string dbColName,bool bisToken,bool bisAbstract)
        {
            IndexDBCol col = new IndexDBCol ();
            col.dbColName=dbColName;
            col.isToke=bisToken;
            col.isAbstract=bisAbstract;
            arrIndex.Add(col );
        }
        public void IndexDBCol()
        {
            AddDBCol("dataId", false, false);
            AddDBCol("knowTreeName", false, false);
            AddDBCol("knowNodeName", false, false);
            AddDBCol("knowNodeSerial", false, false);
        }

        /// <summary>
        /// 产品进行中文切词进行索引
        /// </summary>
        /// <param name="isRestore">如果建立新索引，则 isRestore = true</param>
        public void IndexProductInfo(string indexDir, bool isRestore)
        {
            if (!System.IO.Directory.Exists (indexDir))
                System.IO.Directory.CreateDirectory(indexDir);
            SqlDataReader sprd = null;
            try
            {
                /*建立中文分析器*/
                CnSegAnalyzer CsAnalyzer = new CnSegAnalyzer();
                if (IndexReader.IndexExists(indexDir))
                {

                    // When an index exists, isRestore is passed as the create flag: true replaces
                    // the existing index, and false appends to it. A missing index is always
                    // created.
                    writer = new IndexWriter(indexDir, CsAnalyzer, isRestore);
                }
                else
                {
                    writer = new IndexWriter(indexDir, CsAnalyzer, true);
                }
                if (Connet.Server.CurServer.Database == null)
                    throw (new ArgumentNullException("数据库没有连接成功！"));
                    
                // The joined tables add no selected columns, but a dataId matched by several
                // mobileVideo or mobilePage rows comes back once per match and so yields one
                // document per match.
                string strSql = "SELECT t.dataId, t.knowTreeName, t.knowNodeName, t.knowNodeSerial FROM (SELECT a.*, b.embedHTML FROM mobile a LEFT OUTER JOIN mobileVideo b ON b.videoId = a.dataid) t LEFT OUTER JOIN mobilePage c ON c.pageId = t.dataId where (isIndex='0' or isIndex is null) and knowTreeName is not null";

                SqlCommand sqlCommand = new SqlCommand ();
                sqlCommand.CommandText = strSql;
                sqlCommand.Connection=(SqlConnection) Connet.Server.CurServer.Database;
                
                sprd=sqlCommand.ExecuteReader ();
                ArrayList arrFields= new ArrayList();
                ArrayList dataIds = new ArrayList();
                while (sprd.Read ())
                {
                    try
                    {
                        int i=0;
                        while (i < arrIndex.Count)
                        {
                            IndexDBCol icol=(IndexDBCol)arrIndex[i];
                            string fieldName=icol.dbColName;
                            bool isToke=icol.isToke ;
                            // A NULL becomes an empty string; unlike Index, values are not trimmed
                            // here.
                            string fieldCont=sprd[fieldName].ToString ();
                            FieldInfo fieldInfo = new FieldInfo ();
                            fieldInfo.fieldName=fieldName;
                            fieldInfo.isToken=isToke ;
                            fieldInfo.fieldCont=fieldCont ;
                            // arrFields is reused for every row and cleared after the row's
                            // document is written; a failing row aborts the run, so no entries
                            // carry over to the next row.
                            arrFields .Add(fieldInfo );
                            i++;
                        }
                        Document doc = new Document();
                        int j = 0;
                        while (j < arrFields.Count)
                        {
                            FieldInfo fieldinfo=(FieldInfo )arrFields[j];
                            Field field;
                            // isToken decides only between TOKENIZED and UN_TOKENIZED; both
                            // branches store the value and keep term vectors.
                            if (fieldinfo.isToken )
                            {
                                field = new Field(fieldinfo.fieldName, fieldinfo.fieldCont, Field.Store.YES, Field.Index.TOKENIZED, Field.TermVector.YES);
                            }
                            else
                            {
                                field = new Field(fieldinfo.fieldName, fieldinfo.fieldCont, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.YES);
                            }
                            doc.Add(field);
                            j++;
                        }
                        writer.AddDocument (doc);
                        dataIds.Add(sprd["dataId"]);
                        doc=null;
                        arrFields.Clear();

                    }
                    catch (Exception ex)
                    {
                        // Rethrowing here ends the whole run. The outer catch wraps the exception
                        // again, so the caller receives an ArgumentNullException whose
                        // InnerException is another ArgumentNullException.
                        throw (new ArgumentNullException(ex.Message, ex));
                    }
                }
                sprd.Close();
                writer.SetUseCompoundFile(true);
                writer.Optimize();
                writer.Close();

                string strUpdate= "update mobile set isIndex='1' where dataId=@dataId";
                sqlCommand.CommandText =strUpdate;
                sqlCommand.Connection=(SqlConnection) Connet.Server.CurServer.Database;
                foreach (object dataId in dataIds)
                {
                    sqlCommand.Parameters.Clear();
                    sqlCommand.Parameters.AddWithValue("@dataId", dataId);
                    sqlCommand.ExecuteNonQuery ();
                }
            }
            catch (Exception ex)
            {
                throw (new ArgumentNullException(ex.Message, ex));
            }
            finally
            {
                /*出错时也关闭读取器和索引器，释放数据库连接和索引的写锁*/
                if (sprd != null) sprd.Close();
                if (writer != null) writer.Close();
            }
        }
        /// <summary>
        /// 添加 索引字段
        /// </summary>
        public Field AddField(FieldInfo fieldInfo)
        {
            Field field;
            if (fieldInfo.isToken)
            {
                field = new Field(fieldInfo.fieldName, fieldInfo.fieldCont, Field.Store.YES, Field.Index.TOKENIZED, Field.TermVector.YES);
            }
            else
            {
                field = new Field(fieldInfo.fieldName, fieldInfo.fieldCont, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.YES);
            }
            return field ;
        }
    }
    /// <summary>
    /// Holds one column value of the current row together with its name and its tokenizing flag.
    /// </summary>
    public class FieldInfo
    {
        public string fieldName;
        public string fieldCont;
        public bool isToken;
    }
    /// <summary>
    /// Describes one column to index; isToke is copied into FieldInfo.isToken for each row.
    /// </summary>
    public class IndexDBCol
    {
        public string dbColName;
        public bool isToke;
        public bool isAbstract;
    }
}
