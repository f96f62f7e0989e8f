using System.Data.SqlClient;

namespace VSESOA.Store
{
	/// <summary>
	/// Summary description for DBStore.
	/// </summary>
	public class DBStore
	{
		/// <summary>
		/// Only a constructor is defined; the class holds no state.
		/// </summary>
		public DBStore()
		{
		}
	}
    
}
