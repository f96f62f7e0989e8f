/*
 * Classifies files that are not yet indexed into the knowledge tree. It reads each pending
 * fileInfos row and gets the row's text either from the file on disk or from the stored content
 * column. It runs Categorization on that text in the current server's domain and writes the first
 * result's tree name, node serial and weight back to the row. Rows missing a required column, or
 * for which categorization yields nothing, are skipped without changing the return value.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using CYREZO.SemCategorization;
namespace CYREZO.KnowNodeIndex
{
	/// <summary>
	/// Summary description for FileInfosCatetory.
	/// </summary>
	public class FileInfosCatetory
	{
		public FileInfosCatetory()
		{
		}
		/// <summary>
		/// 更新分类知识树
		/// </summary>
		/// <returns>有文件分类或保存出错时返回false</returns>
		public bool UpdateCat()
		{
			DataTable dt=CYREZO.Utility.DataBase.GetTable("fileInfos","fileIndexed='0'");
			SqlCommand cmd=new SqlCommand();
			int i=0;
			bool allCat=true;
			try
			{
				while(i<dt.Rows.Count)
				{
					if(dt.Rows[i]["fileFrom"]==System.DBNull.Value) {i++;continue;}
					string file=(string)dt.Rows[i]["fileFrom"];

					string mtext="";
					if(dt.Rows[i]["fileType"]==System.DBNull.Value) {i++;continue;}
					int fileType=(int)dt.Rows[i]["fileType"];
					// Type 0 means fileFrom is a path on disk; any other type takes its text from
					// the fileContent column instead.
					if(fileType==0)
					{
						if(dt.Rows[i]["fileExt"]==System.DBNull.Value) {i++;continue;}
						string fileExt=(string)dt.Rows[i]["fileExt"];
						if(fileExt.Trim()==".txt")
						{
							mtext=CYREZO.Parsing.Parser.Parse(file);
						}
						else
						{
							// The file is first read with the default encoding so GetHtmlEncoding
							// can detect the declared encoding, and it is read again only when
							// that encoding differs.
							StreamReader sr = new StreamReader(file, Encoding.Default);
							mtext=sr.ReadToEnd();
							sr.Close();
							//判断编码
							Encoding encoding=CYREZO.Parsing.Parser.GetHtmlEncoding(mtext);
							if(!encoding.Equals(Encoding.Default))
							{
								sr = new StreamReader(file, encoding);
								mtext=sr.ReadToEnd();
								sr.Close();
							}
							mtext=CYREZO.Parsing.Parser.GetContent(mtext);
						}
					}
					else 
					{
						if(dt.Rows[i]["fileContent"]!=System.DBNull.Value)
						{
							mtext=(string)dt.Rows[i]["fileContent"];
						}
						else
						{
							i++;continue;
						}
					}
				
					StringReader sread=new StringReader(mtext);
					try
					{
						Categorization ct=new Categorization(Connet.Server.CurServer.CurDomain,sread);
						ArrayList al=ct.Results();
						if(al.Count==0) {i++;continue;}
						// Only the first result is used as the file's category.
						CItemOut cout=(CItemOut)al[0];
						string strSQL="update fileInfos set treeName=@treeName, nodeSer=@nodeSer,fWeight=@fWeight where fileId=@fileId";
						cmd.Connection=(SqlConnection)Connet.Server.CurServer.Database;
						cmd.CommandText=strSQL;
						// The same command object is reused for every row, so the previous row's
						// parameters must be cleared.
						cmd.Parameters.Clear();
						cmd.Parameters.AddWithValue("@treeName",Convert.ToString(cout.kn.KnowTree));
						cmd.Parameters.AddWithValue("@nodeSer",Convert.ToString(cout.kn.Serial));
						cmd.Parameters.AddWithValue("@fWeight",Convert.ToString(cout.fWeight));
						cmd.Parameters.AddWithValue("@fileId",(int)dt.Rows[i]["fileId"]);
						cmd.ExecuteNonQuery();
					}
					catch(Exception e)
					{
						// A failure while categorizing or updating one row marks the result false,
						// but the loop goes on to the next row.
						allCat=false;
					}
					i++;
				}
			}
			catch(Exception e)
			{
				// Errors outside the inner try, such as reading the file, stop the whole loop and
				// are rethrown with the failing row's fileId.
				throw new ArgumentException( "分类出错！"+dt.Rows[i]["fileId"].ToString());
			}
			return allCat;
		}
	}
}
