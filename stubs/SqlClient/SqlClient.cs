// Stand-in for SQL Server and System.Data.SqlClient (neither can be had here): the same class
// names hand the SQL on to SQLite through Microsoft.Data.Sqlite. The connection string is a
// SQLite one ("Data Source=file"). Only the members the library calls are here.
using System;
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

		public new SqlDataReader ExecuteReader() { return new SqlDataReader(base.ExecuteReader()); }
	}

	public class SqlDataReader
	{
		private SqliteDataReader reader;

		internal SqlDataReader(SqliteDataReader reader) { this.reader = reader; }

		public bool Read() { return reader.Read(); }
		public int GetInt32(int i) { return reader.GetInt32(i); }
		public string GetString(int i) { return reader.GetString(i); }
		public DateTime GetDateTime(int i) { return reader.GetDateTime(i); }
		public double GetDouble(int i) { return reader.GetDouble(i); }
		public bool IsDBNull(int i) { return reader.IsDBNull(i); }
		public void Close() { reader.Close(); }

		/// <summary>The value of the named column (names match ignoring case), DBNull.Value when null.</summary>
		public object this[string name]
		{
			get
			{
				int found = -1;
				for (int i = 0; i < reader.FieldCount && found < 0; i++)
					if (string.Equals(reader.GetName(i), name, StringComparison.OrdinalIgnoreCase)) found = i;
				if (found < 0) throw new IndexOutOfRangeException(name);
				return reader.IsDBNull(found) ? DBNull.Value : reader.GetValue(found);
			}
		}
	}

	public class SqlDataAdapter
	{
		private string selectSql;
		private SqlConnection connection;

		public SqlDataAdapter(string selectSql, SqlConnection connection)
		{
			this.selectSql = selectSql;
			this.connection = connection;
		}

		/// <summary>Runs the select and adds its rows to the table of that name (created when missing); returns the rows added.</summary>
		public int Fill(DataSet ds, string tableName)
		{
			bool opened = connection.State != ConnectionState.Open;
			if (opened) connection.Open();
			try
			{
				using (SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = selectSql;
					using (SqliteDataReader reader = command.ExecuteReader())
					{
						DataTable table = ds.Tables.Contains(tableName) ? ds.Tables[tableName] : ds.Tables.Add(tableName);
						string[] names = new string[reader.FieldCount];
						Type[] types = new Type[reader.FieldCount];
						for (int i = 0; i < names.Length; i++)
						{
							names[i] = reader.GetName(i);
							types[i] = ClrType(reader.GetDataTypeName(i));
							if (!table.Columns.Contains(names[i])) table.Columns.Add(names[i], types[i]);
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
				}
			}
			finally
			{
				if (opened) connection.Close();
			}
		}

		// The .NET type SQL Server gives for a declared column type of the tables (the rest are text).
		private static Type ClrType(string declared)
		{
			switch (declared.ToUpperInvariant())
			{
				case "INT": return typeof(int);
				case "FLOAT": return typeof(double);
				case "DATETIME": return typeof(DateTime);
				default: return typeof(string);
			}
		}

		private static object Value(SqliteDataReader reader, int i, Type type)
		{
			if (type == typeof(int)) return reader.GetInt32(i);
			if (type == typeof(double)) return reader.GetDouble(i);
			if (type == typeof(DateTime)) return reader.GetDateTime(i);
			return reader.GetString(i);
		}
	}

	public class SqlCommandBuilder
	{
		public SqlCommandBuilder(SqlDataAdapter adapter) { }
	}
}
