// Stand-in for SQL Server and System.Data.SqlClient (neither can be had here): the same class
// names hand the SQL on to SQLite through Microsoft.Data.Sqlite. The connection string is a
// SQLite one ("Data Source=file"). Only the members the library calls are here.
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection : SqliteConnection
    {
        public SqlConnection(string connectionString) : base(connectionString) { }
    }

    public class SqlCommand : SqliteCommand
    {
        public SqlCommand() { }

        public new SqlDataReader ExecuteReader() => new SqlDataReader(base.ExecuteReader());
    }

    public class SqlDataReader
    {
        private readonly SqliteDataReader _reader;

        internal SqlDataReader(SqliteDataReader reader) { _reader = reader; }

        public bool Read() => _reader.Read();
        public int GetInt32(int i) => _reader.GetInt32(i);
        public string GetString(int i) => _reader.GetString(i);
        public DateTime GetDateTime(int i) => _reader.GetDateTime(i);
        public double GetDouble(int i) => _reader.GetDouble(i);
        public bool IsDBNull(int i) => _reader.IsDBNull(i);
        public void Close() => _reader.Close();

        /// <summary>The value of the named column (names match ignoring case), DBNull.Value when null.</summary>
        public object this[string name]
        {
            get
            {
                int found = -1;
                for (int i = 0; i < _reader.FieldCount && found < 0; i++)
                    if (string.Equals(_reader.GetName(i), name, StringComparison.OrdinalIgnoreCase)) found = i;
                if (found < 0) throw new IndexOutOfRangeException(name);
                return _reader.IsDBNull(found) ? DBNull.Value : _reader.GetValue(found);
            }
        }
    }

    public class SqlDataAdapter
    {
        private readonly string _selectSql;
        private readonly SqlConnection _connection;

        public SqlDataAdapter(string selectSql, SqlConnection connection)
        {
            _selectSql = selectSql;
            _connection = connection;
        }

        /// <summary>Runs the select and adds its rows to the table of that name (created when missing); returns the rows added.</summary>
        public int Fill(DataSet ds, string tableName)
        {
            bool opened = _connection.State != ConnectionState.Open;
            if (opened) _connection.Open();
            try
            {
                using var command = _connection.CreateCommand();
                command.CommandText = _selectSql;
                using var reader = command.ExecuteReader();
                DataTable table = ds.Tables.Contains(tableName) ? ds.Tables[tableName] : ds.Tables.Add(tableName);

                // Column names as ADO.NET gives them: a repeated name gets a suffix (name1, name2...).
                var names = new string[reader.FieldCount];
                var types = new Type[reader.FieldCount];
                var taken = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < names.Length; i++)
                {
                    string baseName = reader.GetName(i), name = baseName;
                    for (int n = 1; !taken.Add(name); n++) name = baseName + n;
                    names[i] = name;
                    types[i] = ClrType(reader.GetDataTypeName(i));
                    if (!table.Columns.Contains(name)) table.Columns.Add(name, types[i]);
                }

                int count = 0;
                while (reader.Read())
                {
                    DataRow row = table.NewRow();
                    for (int i = 0; i < names.Length; i++)
                        row[names[i]] = reader.IsDBNull(i) ? DBNull.Value : Value(reader, i, types[i]);
                    table.Rows.Add(row);
                    row.AcceptChanges();
                    count++;
                }
                return count;
            }
            finally
            {
                if (opened) _connection.Close();
            }
        }

        // The .NET type SQL Server gives for a declared column type.
        private static Type ClrType(string declared)
        {
            string t = (declared ?? "").Trim().ToUpperInvariant();
            int cut = t.IndexOfAny(new[] { '(', ' ' });
            switch (cut < 0 ? t : t.Substring(0, cut))
            {
                case "INT": case "INTEGER": case "SMALLINT": case "TINYINT": return typeof(int);
                case "BIGINT": return typeof(long);
                case "FLOAT": case "REAL": case "DOUBLE": case "MONEY": case "DECIMAL": case "NUMERIC": return typeof(double);
                case "DATETIME": case "DATE": return typeof(DateTime);
                case "BIT": return typeof(bool);
                default: return typeof(string);
            }
        }

        private static object Value(SqliteDataReader reader, int i, Type type)
        {
            if (type == typeof(int)) return reader.GetInt32(i);
            if (type == typeof(long)) return reader.GetInt64(i);
            if (type == typeof(double)) return reader.GetDouble(i);
            if (type == typeof(DateTime)) return reader.GetDateTime(i);
            if (type == typeof(bool)) return reader.GetBoolean(i);
            return reader.GetString(i);
        }
    }

    public class SqlCommandBuilder
    {
        public SqlCommandBuilder(SqlDataAdapter adapter) { }
    }
}
