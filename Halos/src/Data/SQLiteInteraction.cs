using System.Data.SQLite;

namespace Halos.Data
{
    /// <summary>
    /// Helpers working on an open SQLite connection.
    /// </summary>
    public static class SQLiteInteraction
    {
        /// <summary>
        /// Attaches another database file to the open connection under the given alias, so one
        /// query can name its tables as alias.Table.
        /// </summary>
        public static void Attach(ref SQLiteConnection connection, string dataBasePath, string alias)
        {
            using (SQLiteCommand command = new SQLiteCommand("ATTACH DATABASE @path AS \"" + alias.Replace("\"", "\"\"") + "\";", connection))
            {
                command.Parameters.AddWithValue("@path", dataBasePath);
                command.ExecuteNonQuery();
            }
        }
    }
}
