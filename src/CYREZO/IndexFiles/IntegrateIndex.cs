/*
 * Builds or extends a Lucene index from two SQL Server tables, then flags the indexed rows in the
 * database. IndexFilesVideo opens an IndexWriter on the folder and reads unindexed fileInfos rows
 * into documents that carry content, categories and tree fields. It then reads qualifying mobile
 * rows into product documents tagged with fileType 3. The writer is optimized and closed before
 * any row is flagged, and the ids collected in both passes drive the update statements. The
 * connection comes from Server.CurServer.Database, and the writer sits in an instance field that
 * the method and its finally block share.
 */
using System;
using System.Collections;
using System.Text;
using System.Data.SqlClient;
using Lucene.Net.Index;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using System.IO;
using Lucene.Net.Search;
using CYREZO.Utility;
using CYREZO.Parsing;
using CYREZO.SemCategorization;
using Connet;

namespace CYREZO.IndexFiles
{
    public class IntegrateIndex
    {
        /// <summary>
        /// Held as a field so the finally block can close it whichever step fails; each call to
        /// IndexFilesVideo assigns a new writer to it.
        /// </summary>
        IndexWriter writer;
        public IntegrateIndex()
        {
        }
        /// <summary>
        /// Runs the whole pass in one call: create the index folder, index the files, index the
        /// products, commit the index, then mark the rows in the database.
        /// </summary>
        public void IndexFilesVideo(string indexDir)
        {
            //创建索引文件夹
            if (!Directory.Exists(indexDir)) 
                Directory.CreateDirectory(indexDir);
            SqlDataReader fileReader = null, productReader = null;
            try
            {//构造索引器
                CnSegAnalyzer analyzer = new CnSegAnalyzer();
                // Opens with create = false to append when an index already exists, so earlier
                // documents survive; create = true, which starts a new index in the folder, is
                // used only when none is found.
                if (IndexReader.IndexExists(indexDir))
                {
                    writer = new IndexWriter(indexDir, analyzer, false);
                }
                else
                {
                    writer = new IndexWriter(indexDir, analyzer, true);
                }
                if (Server.CurServer.Database == null)
                    throw new ArgumentNullException("数据库没有连接成功！");
                // Reads only rows still flagged '0'; rows are flagged '1' at the end, so a row
                // skipped below stays '0' and is read again on the next run.
                String sqlstring = "select * from fileInfos where fileIndexed='0'";
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = (SqlConnection)Server.CurServer.Database;
                myCommand.CommandText = sqlstring;
                fileReader = myCommand.ExecuteReader();
                // Collects ids only for rows actually added to the index, so rows skipped by
                // continue or by a caught exception are not flagged and are retried next time.
                ArrayList fileIds = new ArrayList(), dataIds = new ArrayList();
                while (fileReader.Read())
                {
                    try
                    {
                        // Columns are read by position, so this depends on the column order select
                        // * returns for fileInfos: 0 id, 1 title, 2 source path, 3 date, 4 url, 6
                        // extension, 7 type.
                        int fileId = fileReader.GetInt32(0);
                        string fileTitle = fileReader.GetString(1);
                        DateTime fileDate = fileReader.GetDateTime(3);
                        string fileFrom = fileReader.GetString(2);
                        String fileUrl = fileReader.GetString(4);
                        int fileType = fileReader.GetInt32(7);
                        // Skips a row with no extension before any document work is done.
                        if (fileReader.IsDBNull(6))
                            continue;
                        string fileExt = fileReader.GetString(6).Trim();
                        //添加索引域
                        Document doc = new Document();
                        // Indexes id, url and source untokenized so they match only as exact whole
                        // values; the title is tokenized by the analyzer for word search.
                        Field fileIdField = new Field("fileId", fileId.ToString(), Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(fileIdField);
                        Field fileUrlField = new Field("fileUrl", fileUrl, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(fileUrlField);
                        Field fileFromField = new Field("fileFrom", fileFrom, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(fileFromField);
                        Field fileTitleField = new Field("fileTitle", fileTitle, Field.Store.YES, Field.Index.TOKENIZED, Field.TermVector.NO);
                        doc.Add(fileTitleField);
                        string fileContent = "";
                        // Type 0 reads the content from the file at the source path; types 1 and 2
                        // take it from column 5; any other type skips the row.
                        if (fileType == 0)
                        {
                            if (!File.Exists(fileFrom))
                                continue;
                            // Hands a .txt extension to Parser.Parse; anything else is first read
                            // as text with the system default encoding.
                            if (fileExt.Trim() == ".txt")
                            {
                                fileContent = Parser.Parse(fileFrom);
                            }
                            else
                            {
                                StreamReader sr = new StreamReader(fileFrom, Encoding.Default);
                                fileContent = sr.ReadToEnd();
                                sr.Close();
                                // Parser.GetHtmlEncoding derives an encoding from the text read so
                                // far; when it differs from Encoding.Default, the file is read a
                                // second time so the stored content is decoded with that encoding.
                                Encoding htmlEncoding = Parser.GetHtmlEncoding(fileContent);
                                if (!htmlEncoding.Equals(Encoding.Default))
                                {
                                    sr = new StreamReader(fileFrom, htmlEncoding);
                                    fileContent = sr.ReadToEnd();
                                    sr.Close();
                                }
                            }
                            // Stores the content with term vectors, unlike most fields, so
                            // per-document term data can be read back from the index.
                            Field fileContentField = new Field("fileContent", fileContent, Field.Store.YES, Field.Index.TOKENIZED, Field.TermVector.YES);
                            doc.Add(fileContentField);
                        }
                        else if (fileType == 1 || fileType == 2)
                        {
                            if (fileReader.IsDBNull(5))
                                continue;
                            fileContent = fileReader.GetString(5);
                            Field fileContentField = new Field("fileContent", fileContent, Field.Store.YES, Field.Index.TOKENIZED, Field.TermVector.YES);
                            doc.Add(fileContentField);
                        }
                        else
                        {
                            continue;
                        }
                        // Categorizes the content against the current server domain; each result
                        // adds one fileCategory and one fileCateScore field, so a document can
                        // hold several same-named pairs in matching order, or none when the list
                        // is empty.
                        Categorization categorization = new Categorization(Server.CurServer.CurDomain, new StringReader(fileContent));
                        ArrayList arrOut = categorization.Results();
                        for (int i = 0; i < arrOut.Count; i++)
                        {
                            Field fileCategoryField = new Field("fileCategory", ((CItemOut)arrOut[i]).kn.Name.ToString(), Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            Field fileCateScoreField = new Field("fileCateScore", ((CItemOut)arrOut[i]).fWeight.ToString(), Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(fileCategoryField);
                            doc.Add(fileCateScoreField);
                        }
                        Field fileTypeField = new Field("fileType", fileReader.GetInt32(7).ToString(), Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(fileTypeField);

                        // DateTime.ToString with no format follows the current culture, so the
                        // stored date text depends on the machine's settings.
                        Field fileDateField = new Field("fileDate", fileDate.ToString(), Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.YES);
                        doc.Add(fileDateField);

                        // Drops rows missing tree name, node serial or weight (columns 9 to 11)
                        // even though their document is already built; they are neither added nor
                        // flagged.
                        if (fileReader.IsDBNull(9) || fileReader.IsDBNull(10) || fileReader.IsDBNull(11))
                            continue;
                        Field treeNameField = new Field("treeName", fileReader.GetString(9), Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(treeNameField);
                        Field nodeSerField = new Field("nodeSer", fileReader.GetString(10), Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(nodeSerField);
                        // Stores the double weight in its string form, untokenized, so it matches
                        // only as exact text.
                        Field fWeightField = new Field("fWeight", fileReader.GetDouble(11).ToString(), Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(fWeightField);
                        //将文档添加到索引
                        writer.AddDocument(doc);
                        fileIds.Add(fileId);
                    }
                    catch (Exception e)
                    {
                    }
                }
                // Closes the first reader before the same command and connection run the next
                // query, since a SqlConnection allows only one open reader unless MARS is enabled.
                fileReader.Close();

                // Selects products not yet indexed (isindex null or '0') that have a knowtreename
                // and a knownodeserial other than '0'.
                string sqlString = "SELECT * FROM mobile WHERE (isindex is null or isindex ='0') and (knowtreename is not null) and (knownodeserial is not null and knownodeserial !='0')";
                myCommand.CommandText = sqlString;
                productReader = myCommand.ExecuteReader();
                while (productReader.Read())
                {
                    try
                    {
                        //添加索引域
                        Document doc = new Document();
                        // Reads columns by name here, and ToString turns a DBNull into an empty
                        // string rather than throwing.
                        String dataId = productReader["dataId"].ToString().Trim();
                        Field dataIdField = new Field("dataId", dataId, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(dataIdField);
                        String code = productReader["code"].ToString().Trim();
                        Field codeField = new Field("code", code, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(codeField);
                        String brand = productReader["brand"].ToString().Trim();
                        Field brandField = new Field("brand", brand, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(brandField);
                        String knowtreename = productReader["knowTreeName"].ToString().Trim();
                        Field knowtreenameField = new Field("knowTreeName", knowtreename, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(knowtreenameField);
                        //可能会有多个
                        String knowNodeSerial = productReader["knowNodeSerial"].ToString().Trim();
                        Field knowNodeSerialField = new Field("knowNodeSerial", knowNodeSerial, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.YES);
                        doc.Add(knowNodeSerialField);

                        // Gives products a fixed weight of 1.0 and type 3, which keeps them apart
                        // from file documents of types 0 to 2 in the same index.
                        Field fWeightField = new Field("fWeight", "1.0", Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.YES);
                        doc.Add(fWeightField);

                        Field fileTypeField = new Field("fileType", "3", Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(fileTypeField);
                        //将文档添加到索引
                        writer.AddDocument(doc);
                        // Keeps the raw column value, not the trimmed string, so the later update
                        // binds the value as the database returned it.
                        dataIds.Add(productReader["dataId"]);
                    }
                    catch (Exception e) 
                    {
                    }
                }
                productReader.Close();

                // Commits and closes the index before any row is flagged, so an indexing failure
                // leaves every row unflagged; the optimize step merges segments into compound
                // files.
                writer.SetUseCompoundFile(true);
                writer.Optimize();
                writer.Close();
                //更新数据库中已加入索引的记录的状态
                string updateSql = "update fileInfos set fileIndexed='1' where fileId=@id";
                myCommand.CommandText = updateSql;
                myCommand.Connection = (SqlConnection)Server.CurServer.Database;
                foreach (object id in fileIds)
                {
                    // Reuses one command object; clearing the parameters each pass keeps exactly
                    // one @id bound per update.
                    myCommand.Parameters.Clear();
                    myCommand.Parameters.AddWithValue("@id", id);
                    myCommand.ExecuteNonQuery();
                }
                string updateSql1 = "update mobile set isIndex='1' where dataId=@id";
                myCommand.CommandText = updateSql1;
                myCommand.Connection = (SqlConnection)Server.CurServer.Database;
                foreach (object id in dataIds)
                {
                    myCommand.Parameters.Clear();
                    myCommand.Parameters.AddWithValue("@id", id);
                    myCommand.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                // Any failure, including one during the updates, surfaces as ArgumentNullException
                // with the original as inner exception; rows already updated stay updated.
                throw new ArgumentNullException(e.Message, e);
            }
            finally
            {
                //出错时也关闭读取器和索引器，释放数据库连接和索引的写锁
                if (fileReader != null) fileReader.Close();
                if (productReader != null) productReader.Close();
                if (writer != null) writer.Close();
            }
        }
    }
}
