/*
 * Storage contract: create, update and delete rows by table name, read queries into DataTables,
 * paired Connect/Disconnect calls, and a schema version.
 */
using System.Data;

namespace Halos.Data
{
    public interface IStorage
    {
        long CreateRow(string table, DataRow row);
        long CreateRow(string table, DataRow row, IDbConnection _conn);

        /// <summary>
        /// This overload lets callers query on a connection they opened and attached other
        /// databases to.
        /// </summary>
        DataTable ReadTable(string tableName, string query, IDbConnection _conn);
        DataTable ReadTable(string tableName, string query);

        void setTable(DataTable t);

        string ReadString(string query);

        bool UpdateRow(string table, string primaryKeyName, DataRow row);
        bool DeleteRow(string table, string primaryKeyName, DataRow row);

        IDbConnection Connect();
        int Disconnect(IDbConnection connection);

        void InsertInto(string DataTable, string[] Columns, string[] Values);

        int GetVersion();
        bool SetVersion(int version);

        long getNextId(string table);
    }
}
