using System;
using System.Data.SQLite;
using System.IO;
using Halos.Data;
using Xunit;

// Under Mono the windows of all threads share one message pump, so a test's timer can tick in
// another class's dialog: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Halos.Tests
{
    /// <summary>
    /// Throw-away SQLite databases in a temporary folder per test class, and the tables several
    /// tests create as the upgrade steps leave them.
    /// </summary>
    internal static class TestDatabases
    {
        internal const string Users =
            "CREATE TABLE Users(Id INTEGER PRIMARY KEY, Guid TEXT, Name TEXT, Password TEXT, Role INTEGER, TimesToBlock INTEGER, CreatedBy INTEGER, " +
            "UTCCreationTime DATETIME DEFAULT CURRENT_TIMESTAMP, DiscardedBy INTEGER, DiscardedTime DATETIME, UTCDiscardedTime DATETIME, " +
            "PwdDateCreation DATETIME DEFAULT '2000-01-01', CreatedTime DATETIME DEFAULT '2000-01-01', PreviousVersion INTEGER DEFAULT NULL);";

        internal const string Language =
            "CREATE TABLE Language(Id INTEGER PRIMARY KEY, Name TEXT, Code TEXT DEFAULT '');" +
            "INSERT INTO Language VALUES(0, 'Invariant Language (Invariant Country)', '');";

        internal const string Images = "CREATE TABLE Images(Id INTEGER PRIMARY KEY, GUID TEXT, ProcessResultGUID TEXT, ImageType TEXT, Image BLOB);";

        internal const string Views = "CREATE TABLE Views(Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, DataSource TEXT);";

        /// <summary>
        /// Creates an empty folder under the temporary path, named after its owner.
        /// </summary>
        internal static string NewFolder(string owner)
        {
            string folder = Path.Combine(Path.GetTempPath(), owner + "_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The database name.sqlite in the folder, with the schema run on it when one is given.
        /// </summary>
        internal static StorageSQLite Storage(string folder, string name, string schema = null)
        {
            StorageSQLite storage = new StorageSQLite(Path.Combine(folder, name + ".sqlite"));
            if (!string.IsNullOrEmpty(schema))
                HalosContext.Execute(storage, schema);
            return storage;
        }

        /// <summary>
        /// Releases the pooled connections, then removes the folder if it can.
        /// </summary>
        internal static void Delete(string folder)
        {
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
