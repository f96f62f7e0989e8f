/*
 * Wraps a SQL Server connection string and the SqlConnection opened from it. Open and Close report
 * success as a bool instead of throwing, and SqlCmd is only stored here, never built or used.
 */
using System;
using System.Data.SqlClient;

namespace VSESOA.Store
{
    public class DataBase
    {
        private String _strConnection;
        private SqlConnection _sqlCnn;
        private SqlCommand _sqlCmd;

        public String StrConnection
        {
            get
            {
                return _strConnection;
            }
            set
            {
                _strConnection = value;
            }
        }
        public SqlConnection SqlCnn
        {
            get
            {
                return _sqlCnn;
            }
            set
            {
                _sqlCnn = value;
            }
        }
        public SqlCommand SqlCmd
        {
            get
            {
                return _sqlCmd;
            }
            set
            {
                _sqlCmd = value;
            }
        }

        public DataBase()
        {
        }
        //构造函数
        public DataBase(String strCnn)
        {
            _strConnection = strCnn;
        }

        /// <summary>
        /// Creates a new SqlConnection on every call and replaces whatever _sqlCnn held before. It
        /// returns false when no connection string is set or when opening throws.
        /// </summary>
        public bool Open()
        {
            if (_strConnection != null)
            {
                try
                {
                    _sqlCnn = new SqlConnection(_strConnection);
                    _sqlCnn.Open();
                    return true;
                }
                catch (System.Exception e)
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns false if Close throws, which includes the case where Open never ran and _sqlCnn
        /// is still null.
        /// </summary>
        public bool Close()
        {
            try
            {
                _sqlCnn.Close();
                return true ;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }
    }
}
