/*
 * Declares IndexToDB, whose save methods do no work: SaveToCon returns false and the other four
 * return true.
 */
namespace VSESOA.Store
{
	/// <summary>
	/// IndexToDB 的摘要说明。
	/// </summary>
	public class IndexToDB
	{
		public IndexToDB()
		{			
		}

		public bool SaveToCon()
		{
			return false;
		}

		public bool SaveToNodes()
		{
			return true;
		}

		public bool SaveNodeToDoc()
		{
			return true;
		}

		public bool SaveConToDoc()
		{
			return true;
		}

		public bool SaveDocuments(string strPath)
		{
			return true;
		}
	}
}
