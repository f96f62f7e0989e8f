/*
 * Reads rows not yet indexed from the mobile table and the fileInfos table over the shared
 * connection in Connet.Server.CurServer.Database. It builds one Lucene document per row with the
 * Chinese segmenting analyzer and appends these documents to the index in indexDir. Product rows
 * are written first, then file rows. The writer is optimized and closed before any UPDATE runs, so
 * rows are flagged as indexed only after their documents are in the closed index. An error on a
 * single row is swallowed and the row is skipped; any other error is rethrown wrapped in an
 * ArgumentNullException, and the finally block still closes the readers and the writer.
 */
using System;
using System.IO;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Analysis;
using CYREZO.Utility;
using System.Data.SqlClient;

namespace CYREZO.IndexFiles
{
	/// <summary>
	/// 建立产品索引，通过产品知识树的结构。
	/// </summary>
	public  class Index
	{
		/// <summary>
		/// Kept as a field so the finally block can close it; each call to Indexing replaces it
		/// with a new writer.
		/// </summary>
		private IndexWriter writer;

        /// <summary>
        /// 产品进行中文切词进行索引
        /// </summary>
		public void Indexing(string indexDir)
        {
            // Ensures the directory exists before IndexReader.IndexExists and IndexWriter look at
            // it.
            if (!System.IO.Directory.Exists(indexDir))
                System.IO.Directory.CreateDirectory(indexDir);
            // Declared outside the try so that finally can close whichever readers were opened
            // before a failure.
            SqlDataReader sprd = null, sprfile = null;
            try
            {
                /*建立中文分析器*/
                CnSegAnalyzer CsAnalyzer = new CnSegAnalyzer();
                // The third IndexWriter argument is the create flag: an existing index is opened
                // with false so new documents are appended, while a missing index is created with
                // true.
                if (IndexReader.IndexExists(indexDir))
                {
                    writer = new IndexWriter(indexDir, CsAnalyzer, false);
                }
                else
                {
                    writer = new IndexWriter(indexDir, CsAnalyzer, true);
                }

                // Checked before the connection is cast and used; the exception thrown here is
                // caught by the outer catch and wrapped again.
                if (Connet.Server.CurServer.Database == null)
                    throw (new ArgumentNullException("数据库没有连接成功！"));
                SqlCommand sqlCommand = new SqlCommand ();
				sqlCommand.Connection = (SqlConnection) Connet.Server.CurServer.Database ;
                
                // Picks products whose isindex flag is null or '0' and that carry a tree name and
                // a node serial other than '0'.
                string strProduct = @"SELECT * FROM mobile WHERE (isindex is null or isindex ='0') and (knowtreename is not null) and (knownodeserial is not null and knownodeserial !='0')";
                sqlCommand.CommandText = strProduct;
                sprd=sqlCommand.ExecuteReader ();
                // Only ids of rows whose document reached AddDocument are collected here; after
                // the writer closes, these lists drive the UPDATE statements that flag the rows.
                System.Collections.ArrayList dataIds = new System.Collections.ArrayList(), fileIds = new System.Collections.ArrayList();
                while  (sprd.Read ())
                {
                    // Any exception inside this block skips the current row silently; its dataId
                    // never reaches dataIds, so the row stays unflagged and is selected again on
                    // the next run.
                    try
                    {
                        Document doc=new Document();
                        // A database NULL becomes an empty string through DBNull.ToString, so a
                        // null column yields an empty field instead of an exception.
                        string dataId = sprd["dataId"].ToString().Trim();
                        // UN_TOKENIZED indexes the whole trimmed value as a single term, so
                        // lookups on dataId must match it exactly.
                        Field f_dataId=new Field ("dataId",dataId
							,Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(f_dataId);
                        string code = sprd["code"].ToString().Trim();
                        Field f_code = new Field("code", code
                            , Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(f_code);

						string brand = sprd["brand"].ToString().Trim();
						Field f_brand=new Field("brand",brand
                            ,Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(f_brand);

                        string knowTreeName = sprd["knowTreeName"].ToString().Trim();
                        Field f_knowTreeName=new Field("knowTreeName",knowTreeName
                            ,Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(f_knowTreeName);

                        // Unlike the other product fields, knowNodeSerial is stored with term
                        // vectors.
                        string knowNodeSerial = sprd["knowNodeSerial"].ToString().Trim();
                        Field f_knowNodeSerial = new Field("knowNodeSerial"
                            ,knowNodeSerial
                            ,Field.Store.YES
                            ,Field.Index.UN_TOKENIZED
                            ,Field.TermVector.YES);
                        doc.Add(f_knowNodeSerial);

                        // The boost is set after doc.Add but still takes effect, because the
                        // document holds this same Field object and the boost is read when
                        // AddDocument runs.
                        f_knowNodeSerial.SetBoost(0.9F);
                        //产品的频率
                        Field f_fWeight=new Field("fWeight","1.0",
                            Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.YES);
                        // For products, fWeight is always the constant "1.0"; file rows in the
                        // second loop take it from column 11 instead.
                        doc.Add(f_fWeight);
                        // The value "3" marks product documents, apart from the types 0, 1 and 2
                        // that the file loop writes into the same field.
                        Field f_fileType=new Field("fileType","3",
                            Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                        doc.Add(f_fileType);
                        // Each of the 21 attribute columns read from here on, starting with brand,
                        // becomes one more field named fileContent when its trimmed value is not
                        // empty. A single document can therefore carry up to 21 fileContent
                        // fields, each untokenized, so a search must match a whole value.
                        string strfContent = sprd["brand"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["typeCode"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["bIntelligent"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["netType"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["frequencySpan"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["bodyColor"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["bodySize"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["faceType"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["weight"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["maxStandTime"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["maxTalkTime"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["antenaType"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["standardEquip"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["battleType"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["memSize"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["ringType"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["toMarketTime"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["afterServiceType"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["price"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["priceTime"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        strfContent = sprd["dealer"].ToString().Trim();
                        if (strfContent != "")
                        {
                            Field f_fileContent = new Field("fileContent", strfContent, Field.Store.YES, Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add(f_fileContent);
                            f_fileContent.SetBoost(0.8F);
                        }
                        // AddDocument comes before dataIds.Add, so a row whose write throws is not
                        // flagged.
                        writer.AddDocument(doc);
                        // The raw column object, untrimmed, is kept as the parameter value for the
                        // later UPDATE.
                        dataIds.Add(sprd["dataId"]);

                    }
                    catch (Exception)
                    {
                    }

                }
                // Closed before the command runs again, because a SqlConnection allows only one
                // open data reader at a time unless multiple active result sets are enabled.
                sprd.Close();
                // Unlike the product query, only rows whose flag is exactly '0' are selected, so
                // rows with a NULL fileIndexed are never picked up.
                string strFItems = @"select * from fileInfos where fileIndexed='0'";
                sqlCommand.CommandText = strFItems;
                sprfile=sqlCommand.ExecuteReader ();
                while (sprfile.Read())
                {
                    try
                    {
                        // These ordinal reads assume the column layout of fileInfos: 0 id, 1
                        // title, 2 source, 3 date, 4 url, 7 type. GetString, GetInt32 and
                        // GetDateTime throw on NULL, and the per-row catch then skips the row.
                        int fileId = sprfile.GetInt32(0);
                        string fileTitle = sprfile.GetString(1);
                        DateTime fileDate = sprfile.GetDateTime(3);
                        string fileFrom = sprfile.GetString(2);
                        string fileUrl = sprfile.GetString(4);
                        int fileType = sprfile.GetInt32(7);

                        // A row with a NULL extension in column 6 is skipped without an exception
                        // and stays unflagged.
                        if (!sprfile.IsDBNull(6))
                        {
                            string fileExt = sprfile.GetString(6).Trim();

                            //建立一个新的document对象
                            Document doc=new Document();
                            Field f_FileId=new Field ("fileId",fileId.ToString()
                                ,Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add (f_FileId);		

                            //文件路径
                            Field f_FileUrl=new Field("fileUrl",fileUrl
                                ,Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add (f_FileUrl);

                            //文件来源
                            Field f_FileFrom=new Field("fileFrom",fileFrom
                                ,Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            doc.Add (f_FileFrom);
                            //文档标题
                            Field f_FileTitle=new Field("fileTitle",fileTitle
                                ,Field.Store.YES,Field.Index.TOKENIZED, Field.TermVector.NO);
                            // TOKENIZED lets CnSegAnalyzer split the title into words, unlike the
                            // exact-match fields above.
                            doc.Add (f_FileTitle);

                            f_FileTitle.SetBoost(0.8F);
                            //文档内容
                            string fileContent = "";
                            #region 文档类型判断和处理
                            /*文档类型 ： 网页，固定文档（特指office家族产品），产品信息url*/
                            if (fileType == 0)
                            {
                                // For type 0, fileFrom is read as a local file path. A file that
                                // no longer exists is skipped by continue, and that row stays
                                // unflagged. A .txt file is passed to Parser.Parse; any other
                                // extension is read as text.
                                if (File.Exists(fileFrom))
                                {
                                    /*文件内容*/
                                    if (fileExt.Trim() == ".txt")
                                    {
                                        /*只转换文件内容*/
                                        fileContent = CYREZO.Parsing.Parser.Parse(fileFrom);
                                    }
                                    else
                                    {
                                        /*文件内容*/
                                        /*对文件进行读取，并建立转入编码方式*/
                                        StreamReader sr = new StreamReader(fileFrom, System.Text.Encoding.Default);
                                        // The first read uses the system default encoding only so
                                        // that Parser.GetHtmlEncoding can inspect the text. If the
                                        // detected encoding differs from the default, the file is
                                        // read a second time with it.
                                        fileContent = sr.ReadToEnd();
                                        sr.Close();
                                        /*获取当前文本的编码方式*/
                                        System.Text.Encoding encoding = CYREZO.Parsing.Parser.GetHtmlEncoding(fileContent);
                                        /*判断是否为默认编码*/
                                        if (!encoding.Equals(System.Text.Encoding.Default))
                                        {
                                            /*如果不是默认编码则用获取的编码方式重新读取文件*/
                                            sr = new StreamReader(fileFrom, encoding);
                                            fileContent = sr.ReadToEnd();
                                            sr.Close();
                                        }
                                    }
                                    //建立内容域，并添加到document
                                    Field f_FileContent=new Field("fileContent",fileContent
                                        ,Field.Store.YES,Field.Index.TOKENIZED, Field.TermVector.YES);
                                    // Content is tokenized and stored with term vectors; from a
                                    // file it gets boost 0.7, while content from the database for
                                    // types 1 and 2 gets 0.8.
                                    doc.Add (f_FileContent);

                                    f_FileContent.SetBoost(0.7F);
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else if ((fileType == 1) || (fileType == 2))
                            {
                                // Types 1 and 2 take their content from column 5 instead of from
                                // disk; a NULL there skips the row.
                                if (sprfile.IsDBNull(5))
                                    continue;
                                else
                                {
                                    fileContent = sprfile.GetString(5);
                                    Field f_FileContent=new Field("fileContent",fileContent
                                        ,Field.Store.YES,Field.Index.TOKENIZED, Field.TermVector.YES);
                                    doc.Add (f_FileContent);

                                    f_FileContent.SetBoost(0.8F);
                                }
                            }
                            else
                            {
                                // Any type other than 0, 1 or 2 is skipped, and that row stays
                                // unflagged.
                                continue;
                            }
                            #endregion

                            /*文件类型，指进行文档类型识别：office家族｜（其他文件类型）*/
                            Field f_fileType=new Field("fileType",sprfile.GetInt32 (7).ToString()
                                ,Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.NO);
                            // Stores the numeric type from column 7 as text, so the same field
                            // holds "0", "1" or "2" for files and "3" for products.
                            doc.Add(f_fileType);
                            /*文件内容的修改时间*/
                            Field f_fileDate=new Field("fileDate",fileDate.ToString ()
                                ,Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.YES);
                            // DateTime.ToString uses the current culture's format, and the field
                            // is untokenized, so matches must use that same string.
                            doc.Add(f_fileDate);
                            // If the tree name, node serial or weight column is NULL, the document
                            // built so far is discarded and the file is not flagged.
                            if (sprfile.IsDBNull (9) || sprfile.IsDBNull (10) || sprfile.IsDBNull(11))	continue;

							string strKnowName=sprfile.GetString(9);
							// Tree fields are added only for the three listed tree names.
							// Documents from other trees are still written, but without
							// knowTreeName, knowNodeSerial and fWeight.
							if ((strKnowName=="厂商知识树")||(strKnowName=="经销商知识树") ||(strKnowName=="商品分类树"))
							{
								Field f_KnowName=new Field("knowTreeName",sprfile.GetString (9)
									,Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.NO);
								doc.Add(f_KnowName);

								Field knowNodeSerial=new Field("knowNodeSerial",sprfile.GetString (10)
									,Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.NO);
								doc.Add(knowNodeSerial);

								knowNodeSerial.SetBoost(0.8F);

								// The weight comes from column 11 read as a double and turned to
								// text; GetDouble throws if the column holds another type, and the
								// row is then skipped.
								Field f_fWeight=new Field("fWeight",sprfile.GetDouble (11).ToString()
									,Field.Store.YES,Field.Index.UN_TOKENIZED, Field.TermVector.NO);
								doc.Add(f_fWeight);
							}

						
                            writer.AddDocument(doc);
                            // Added after AddDocument succeeds, so only written files are flagged.
                            fileIds.Add(fileId);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Closed before the UPDATE commands run, for the same single-reader reason as the
                // product reader.
                sprfile.Close()	;
                // Compound files keep each segment in one file, and Optimize merges all segments
                // before Close commits the index and releases its write lock.
                writer.SetUseCompoundFile(true);
                writer.Optimize();
                writer.Close();

                /*通过修改数据库中已加入索引的记录的索引标志来避免重复索引*/
                string strIdxFile = "update fileInfos set fileIndexed='1' where fileId=@id";
                // One UPDATE is sent per collected id, and the command object is reused for each.
                sqlCommand.CommandText = strIdxFile;
                sqlCommand.Connection=(SqlConnection) Connet.Server.CurServer.Database;
                foreach (object id in fileIds)
                {
                    // Without this Clear, every pass would add another @id parameter to the same
                    // command.
                    sqlCommand.Parameters.Clear();
                    sqlCommand.Parameters.AddWithValue("@id", id);
                    sqlCommand.ExecuteNonQuery();
                }

                /*通过修改数据库中已加入索引的记录的索引标志来避免重复索引*/
                string strIdxProduct="update mobile set isIndex='1' where dataId=@id";
                // The same per-id flagging is applied to the product rows gathered in the first
                // loop.
                sqlCommand.CommandText = strIdxProduct;
                sqlCommand.Connection=(SqlConnection) Connet.Server.CurServer.Database;
                foreach (object id in dataIds)
                {
                    sqlCommand.Parameters.Clear();
                    sqlCommand.Parameters.AddWithValue("@id", id);
                    sqlCommand.ExecuteNonQuery();
                }
		
            }
            catch(Exception ex)
            {
                // Every failure, whether from the database, IO or Lucene, reaches the caller as an
                // ArgumentNullException with the original exception as InnerException. If the
                // failure happens after the writer closed but before all updates ran, the written
                // documents stay in the index while the remaining rows stay unflagged and are read
                // again next run.
                throw (new ArgumentNullException(ex.Message, ex));
            }
            finally
            {
                /*出错时也关闭读取器和索引器，释放数据库连接和索引的写锁*/
                if (sprd != null) sprd.Close();
                if (sprfile != null) sprfile.Close();
                if (writer != null) writer.Close();
            }
        }
	}
}
