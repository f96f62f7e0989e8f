/*
 * Builds or extends a Lucene index from rows of the fileInfos table whose fileIndexed flag is '0',
 * then sets that flag to '1' for the rows it added. IndexFiles(string) opens an IndexWriter with
 * the CnSegAnalyzer and reads each row through the shared database connection. For each row it
 * loads text from a local file or from the row itself, runs automatic categorization on that text,
 * and adds one Lucene document. After the reader is closed, the index is optimized and closed, and
 * only then are the collected ids marked in the database.
 */
using System;
using System.Text;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Analysis; 
using System.IO;

using Lucene.Net.Search;

using System.Data.SqlClient;
using Connet;
using CYREZO.Parsing;
using CYREZO.Utility ;
using CYREZO.KnowNodeIndex ;
using CYREZO.SemCategorization;

namespace CYREZO.IndexFiles
{
    public class IndexingFiles
    {
        /// <summary>
        /// Set anew on each IndexFiles(string) call; the finally block reads it so the writer is
        /// closed even when the body fails.
        /// </summary>
        private IndexWriter writer;
        public IndexingFiles()
        {
        }

        /// <summary>
        /// 添加所有已建立但没有建立索引的文件
        /// </summary>
        /// <param name="indexDir">存放索引的路径</param>
        public void IndexFiles(string indexDir)
        {
            //判断文件是否存在
            if (!Directory.Exists(indexDir))
                Directory.CreateDirectory(indexDir);

            // Declared outside the try so the finally block can still close the reader after an
            // error.
            SqlDataReader read = null;
            try
            {
                //创建自己的分析器
                CnSegAnalyzer analyzer = new CnSegAnalyzer();

                //索引已存在则添加索引
                if (IndexReader.IndexExists(indexDir))
                    writer = new IndexWriter(indexDir, analyzer, false);
                else //不存在则创建索引
                    writer = new IndexWriter(indexDir, analyzer, true);

                // The shared connection from Server.CurServer must already be open, because
                // ExecuteReader needs an open connection; only a null connection is checked here.
                if (Server.CurServer.Database == null)
                    throw new ArgumentNullException("数据库没有连接成功！");

                // Selects every column, and the loop reads them by ordinal: 0 id, 1 title, 2
                // source path, 3 time, 4 URL, 5 stored content, 6 extension, 7 type, 9 tree name,
                // 10 node serial, 11 weight. The table must keep this column order.
                string SQLSelect = "select * from fileInfos where fileIndexed='0'";

                SqlCommand SQLCOM = new SqlCommand();
                SQLCOM.CommandText = SQLSelect;
                SQLCOM.Connection = (SqlConnection)Server.CurServer.Database;

                read = SQLCOM.ExecuteReader();
                // Holds the ids of rows actually added to the index, so only those rows are marked
                // as indexed afterwards.
                System.Collections.ArrayList indexedIds = new System.Collections.ArrayList();

                while (read.Read())
                {
                    // A row that throws while being read or indexed is skipped without any report.
                    // It is not added to indexedIds, so it stays at fileIndexed '0' for the next
                    // run.
                    try
                    {
                        int fileId = read.GetInt32(0);
                        string fileTitle = read.GetString(1);
                        DateTime fileTime = read.GetDateTime(3);
                        string fileFrom = read.GetString(2);
                        string fileUrl = read.GetString(4);
                        int fileType = read.GetInt32(7);
                        // A row with no extension is skipped before any document is built.
                        if (read.IsDBNull(6)) continue;
                        string fileExt = read.GetString(6).Trim();
                        Document doc = new Document();
                        // Id, URL and source path are indexed as single untokenized terms, so they
                        // match only exactly; the title is tokenized by the analyzer for word
                        // search.
                        Field field1 = new Field("fileId", fileId.ToString(),
                            Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(field1);

                        Field field2 = new Field("fileUrl", fileUrl,
                            Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(field2);

                        Field field3 = new Field("fileFrom", fileFrom,
                            Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(field3);

                        Field field4 = new Field("fileTitle", fileTitle,
                            Field.Store.YES, Field.Index.TOKENIZED, Field.TermVector.NO);
                        doc.Add(field4);

                        /////解析文本
                        String fileContent = "";
                        if (fileType == 0) //本机文件
                        {
                            // A local file that no longer exists is skipped and left unmarked.
                            if (!File.Exists(fileFrom)) continue;
                            // Files ending in .txt go through Parser.Parse; every other extension
                            // is read as raw text.
                            if (fileExt.Trim() == ".txt")
                            {
                                fileContent = Parser.Parse(fileFrom);
                            }
                            else
                            {
                                // The file is read first with the system default encoding so
                                // Parser.GetHtmlEncoding can inspect the markup, then read again
                                // with the detected encoding when it differs.
                                StreamReader sr = new StreamReader(fileFrom, System.Text.Encoding.Default);
                                fileContent = sr.ReadToEnd();
                                sr.Close();
                                System.Text.Encoding Encode = Parser.GetHtmlEncoding(fileContent);
                                if (!Encode.Equals(System.Text.Encoding.Default))
                                {
                                    sr = new StreamReader(fileFrom, Encode);
                                    fileContent = sr.ReadToEnd();
                                    sr.Close();
                                }
                            }
                            // Content also stores term vectors, unlike the identity fields above.
                            Field field5 = new Field("fileContent", fileContent,
                            Field.Store.YES, Field.Index.TOKENIZED, Field.TermVector.YES);
                            doc.Add(field5);
                        }
                        else if (fileType == 1 || fileType ==2)  //Web:联机搜索结果,本机搜索结果
                        {
                            // Types 1 and 2 take their text from column 5, and a null there skips
                            // the row. Any other type value skips the row as well.
                            if (read.IsDBNull(5)) continue;
                            fileContent = read.GetString(5);
                            Field field5 = new Field("fileContent", fileContent,
                            Field.Store.YES, Field.Index.TOKENIZED, Field.TermVector.YES);
                            doc.Add(field5);
                        }
                        else
                            continue;
                        ////自动分类
                        Categorization categorization = new Categorization(Server.CurServer.CurDomain, new StringReader(fileContent));
                        // Each concept result adds one fileCategory field and one fileCateScore
                        // field in the same order. A document with two results therefore carries
                        // two values of each field, paired by position.
                        System.Collections.ArrayList conceptResults = categorization.Results();

                        for (int i = 0; i < conceptResults.Count; i++)
                        {
                            Field field6 = new Field("fileCategory",
                               ((CItemOut)conceptResults[i]).kn.Name.ToString(),
                            Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            Field field7 = new Field("fileCateScore",
                                ((CItemOut)conceptResults[i]).fWeight.ToString(),
                                 Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(field6);
                            doc.Add(field7);
                        }

                        // Reads column 7 again, so this is the same value as fileType.
                        Field field8 = new Field("fileType",
                            read.GetInt32(7).ToString(),
                         Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(field8);
                        Field field9 = new Field("fileDate", fileTime.ToString(),
                                                    Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.YES);
                        doc.Add(field9);

                        //知识节点信息
                        if (read.IsDBNull(9) || read.IsDBNull(10) || read.IsDBNull(11)) continue;
                        // The check just above drops rows missing any of columns 9 to 11, even
                        // after categorization has run, and leaves those rows unmarked.
                        Field field10 = new Field("treeName", read.GetString(9),
                        Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(field10);
                        Field field11 = new Field("nodeSer", read.GetString(10),
                        Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(field11);
                        Field field12 = new Field("fWeight", read.GetDouble(11).ToString(),
                        Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(field12);
                            
                        // The id is recorded only after AddDocument succeeds, which keeps
                        // indexedIds in step with what the writer received.
                        writer.AddDocument(doc);
                        indexedIds.Add(fileId);
                    }
                    catch (Exception)
                    {
                    }
                }
                // The reader must be closed before SQLCOM runs the updates on the same connection,
                // since an open data reader blocks other commands on it unless multiple active
                // result sets are enabled.
                read.Close();

                // Compound-file format and optimization are applied before closing; closing
                // commits the added documents and releases the index write lock.
                writer.SetUseCompoundFile(true);
                writer.Optimize();
                writer.Close();

                //修改FileInfo,将已加入索引的文件的IndexFile属性设为TRUE
                string updateSql = "update fileInfos set fileIndexed='1' where fileId=@fileId";
                SQLCOM.CommandText = updateSql;
                SQLCOM.Connection = (SqlConnection)Server.CurServer.Database;
                // The database is updated only after the writer has closed, so a failure during
                // indexing leaves every row at '0'. Each id is sent as a parameter on one reused
                // command.
                foreach (int fileId in indexedIds)
                {
                    SQLCOM.Parameters.Clear();
                    SQLCOM.Parameters.AddWithValue("@fileId", fileId);
                    SQLCOM.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                // Every failure, including the null-connection check above, reaches callers as
                // ArgumentNullException carrying the original message and the inner exception.
                throw new ArgumentNullException(e.Message, e);
            }
            finally
            {
                //出错时也关闭读取器和索引器，释放数据库连接和索引的写锁
                if (read != null) read.Close();
                if (writer != null) writer.Close();
            }
        }
        public void IndexFiles(FileInfo fi)
        {
        }
        public void IndexFiles()
        {
        }
    }
}
