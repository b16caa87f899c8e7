using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace Halos.Data
{
    /// <summary>
    /// IStorage over one SQLite database file. Every Connect opens a new connection; the methods
    /// without a connection argument open their own and close it before returning. Column types
    /// of the tables read follow the declared column types (INTEGER gives Int64, REAL Double,
    /// BOOLEAN bool, DATETIME DateTime).
    /// </summary>
    public class StorageSQLite : IStorage
    {
        public StorageSQLite(string dbPath)
        {
            DataBasePath = dbPath;
        }

        /// <summary>
        /// Path of the database file; SQLite creates the file on the first connection if it is
        /// missing.
        /// </summary>
        public string DataBasePath { get; private set; }

        public IDbConnection Connect()
        {
            SQLiteConnection connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = DataBasePath }.ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Closes and releases the connection; null or an already closed connection is accepted.
        /// </summary>
        public int Disconnect(IDbConnection connection)
        {
            if (connection != null)
                connection.Dispose();
            return 0;
        }

        public DataTable ReadTable(string tableName, string query)
        {
            return OnOwnConnection(connection => ReadTable(tableName, query, connection));
        }

        /// <summary>
        /// Runs the query on the given connection, which stays open.
        /// </summary>
        public DataTable ReadTable(string tableName, string query, IDbConnection _conn)
        {
            DataTable table = new DataTable(tableName);
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(query, (SQLiteConnection)_conn))
            {
                adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// First column of the first row as text; an empty string when there is no row or the
        /// value is NULL.
        /// </summary>
        public string ReadString(string query)
        {
            object value = OnOwnConnection(connection => Scalar(connection, query));
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }

        public long CreateRow(string table, DataRow row)
        {
            return OnOwnConnection(connection => CreateRow(table, row, connection));
        }

        /// <summary>
        /// Inserts the row's non-null columns as parameters on the given connection (inside the
        /// caller's transaction if it began one), so a DBNull Id is left to SQLite. Returns the
        /// new rowid, or -1 when nothing was inserted.
        /// </summary>
        public long CreateRow(string table, DataRow row, IDbConnection _conn)
        {
            SQLiteConnection connection = (SQLiteConnection)_conn;
            List<string> columns = new List<string>();
            List<string> names = new List<string>();
            using (SQLiteCommand command = new SQLiteCommand(connection))
            {
                foreach (DataColumn column in row.Table.Columns)
                {
                    if (row[column] == DBNull.Value)
                        continue;
                    string name = "@p" + names.Count;
                    columns.Add(Identifier(column.ColumnName));
                    names.Add(name);
                    command.Parameters.AddWithValue(name, row[column]);
                }
                command.CommandText = columns.Count == 0
                    ? "INSERT INTO " + Identifier(table) + " DEFAULT VALUES;"
                    : "INSERT INTO " + Identifier(table) + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", names) + ");";
                if (command.ExecuteNonQuery() <= 0)
                    return -1;
            }
            return connection.LastInsertRowId;
        }

        /// <summary>
        /// Inserts one row whose values are SQL literals, already quoted by the caller.
        /// </summary>
        public void InsertInto(string DataTable, string[] Columns, string[] Values)
        {
            Execute("INSERT INTO " + Identifier(DataTable) + " (" + string.Join(", ", Columns) + ") VALUES (" + string.Join(", ", Values) + ");", null);
        }

        /// <summary>
        /// Sets every other column of the row on the stored rows whose key column equals the
        /// row's key value. True when some row was updated.
        /// </summary>
        public bool UpdateRow(string table, string primaryKeyName, DataRow row)
        {
            List<string> sets = new List<string>();
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            foreach (DataColumn column in row.Table.Columns)
            {
                if (column.ColumnName == primaryKeyName)
                    continue;
                string name = "@p" + parameters.Count;
                sets.Add(Identifier(column.ColumnName) + " = " + name);
                parameters.Add(name, row[column]);
            }
            parameters.Add("@key", row[primaryKeyName]);
            return Execute("UPDATE " + Identifier(table) + " SET " + string.Join(", ", sets) + " WHERE " + Identifier(primaryKeyName) + " = @key;", parameters) > 0;
        }

        /// <summary>
        /// Deletes the stored rows whose key column equals the row's key value. True when some row
        /// was deleted.
        /// </summary>
        public bool DeleteRow(string table, string primaryKeyName, DataRow row)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object> { { "@key", row[primaryKeyName] } };
            return Execute("DELETE FROM " + Identifier(table) + " WHERE " + Identifier(primaryKeyName) + " = @key;", parameters) > 0;
        }

        /// <summary>
        /// Inserts every row of the table into the stored table of the same name, all or none.
        /// </summary>
        public void setTable(DataTable t)
        {
            IDbConnection connection = Connect();
            try
            {
                using (IDbTransaction transaction = connection.BeginTransaction())
                {
                    foreach (DataRow row in t.Rows)
                    {
                        if (row.RowState != DataRowState.Deleted)
                            CreateRow(t.TableName, row, connection);
                    }
                    transaction.Commit();
                }
            }
            finally
            {
                Disconnect(connection);
            }
        }

        /// <summary>
        /// The newest version recorded in DbVersion, or 0 when the table is missing or empty.
        /// </summary>
        public int GetVersion()
        {
            return OnOwnConnection(connection =>
            {
                if (Convert.ToInt64(Scalar(connection, "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'DbVersion' COLLATE NOCASE;")) == 0)
                    return 0;
                object version = Scalar(connection, "SELECT MAX(Version) FROM DbVersion;");
                return version == null || version == DBNull.Value ? 0 : Convert.ToInt32(version);
            });
        }

        /// <summary>
        /// Records a new version row in DbVersion (the table keeps the history).
        /// </summary>
        public bool SetVersion(int version)
        {
            return Execute("INSERT INTO DbVersion (Version) VALUES (@version);", new Dictionary<string, object> { { "@version", version } }) > 0;
        }

        /// <summary>
        /// MAX(Id) + 1 of the table, or 0 when it has no rows.
        /// </summary>
        public long getNextId(string table)
        {
            return OnOwnConnection(connection => Convert.ToInt64(Scalar(connection, "SELECT IFNULL(MAX(Id) + 1, 0) FROM " + Identifier(table) + ";")));
        }

        private int Execute(string sql, Dictionary<string, object> parameters)
        {
            return OnOwnConnection(connection =>
            {
                using (SQLiteCommand command = new SQLiteCommand(sql, (SQLiteConnection)connection))
                {
                    if (parameters != null)
                    {
                        foreach (KeyValuePair<string, object> parameter in parameters)
                            command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                    }
                    return command.ExecuteNonQuery();
                }
            });
        }

        /// <summary>
        /// Runs the work on a connection of its own, closed afterwards whatever happens.
        /// </summary>
        private T OnOwnConnection<T>(Func<IDbConnection, T> work)
        {
            IDbConnection connection = Connect();
            try
            {
                return work(connection);
            }
            finally
            {
                Disconnect(connection);
            }
        }

        private static object Scalar(IDbConnection connection, string query)
        {
            using (SQLiteCommand command = new SQLiteCommand(query, (SQLiteConnection)connection))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Quotes a table or column name taken from the code.
        /// </summary>
        private static string Identifier(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
