using System;

namespace CYREZO.Index
{
	/// <summary>
	/// Summary description for IndexReader.
	/// </summary>
	public class IndexReader
	{
		public IndexReader()
		{
			
		}
    

		
		/// <summary>
		/// Open and Close take no action, and strPath is ignored.
		/// </summary>
		public void Open(string strPath)
		{
    
		}

		public void Close()
		{
			
		}
	}
}
