using System;
using System.Data;
using System.IO;
using Halos.Data;
using Halos.PrintingForms;
using Xunit;

namespace Halos.Tests
{
    // Data layer the jobs rest on: StorageSQLite (upgrade versions, reads, inserts), the
    // ApplicationSettings configuration and permissions by role on the default settings database.
    public class StorageTests : IDisposable
    {
        private readonly string _folder = TestDatabases.NewFolder(nameof(StorageTests));

        public void Dispose()
        {
            TestDatabases.Delete(_folder);
        }

        private StorageSQLite Storage(string schema)
        {
            return TestDatabases.Storage(_folder, Guid.NewGuid().ToString("N"), schema);
        }

        [Fact]
        public void GetVersion_IsZeroUntilAVersionIsSet_ThenTheNewest()
        {
            StorageSQLite storage = Storage(null);
            Assert.Equal(0, storage.GetVersion());
            // The first upgrade step creates DbVersion empty.
            HalosContext.Execute(storage, "Create table if not exists DbVersion (Version integer not null, RegisterUTCTimestamp timestamp not null default CURRENT_TIMESTAMP);");
            Assert.Equal(0, storage.GetVersion());

            Assert.True(storage.SetVersion(1));
            Assert.True(storage.SetVersion(2));
            Assert.Equal(2, storage.GetVersion());
        }

        [Fact]
        public void ReadString_WithoutRow_IsEmpty()
        {
            StorageSQLite storage = Storage("CREATE TABLE Recipes(Id INTEGER PRIMARY KEY, Name TEXT);");
            Assert.Equal(string.Empty, storage.ReadString("Select name from Recipes where name='x';"));
        }

        [Fact]
        public void CreateRow_LeavesDBNullIdToSQLite_AndReadTableTypesByDeclaredType()
        {
            StorageSQLite storage = Storage("CREATE TABLE T(Id INTEGER PRIMARY KEY, Flag BOOLEAN, At DATETIME, N INTEGER, Name TEXT, Data BLOB);");
            DataTable empty = storage.ReadTable("T", "SELECT * FROM T WHERE 0;").Clone();
            DataRow row = empty.NewRow();
            row["Flag"] = true;
            row["At"] = new DateTime(2024, 5, 6, 7, 8, 9);
            row["N"] = 42L;
            row["Name"] = "it's";
            row["Data"] = new byte[] { 1, 2 };

            Assert.Equal(1, storage.CreateRow("T", row));
            Assert.Equal(2, storage.CreateRow("T", row));

            DataTable table = storage.ReadTable("Stored", "SELECT * FROM T WHERE Id = 2;");
            Assert.Equal("Stored", table.TableName);
            DataRow stored = table.Rows[0];
            Assert.True((bool)stored["Flag"]);
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), (DateTime)stored["At"]);
            Assert.Equal(42L, (long)stored["N"]);
            Assert.Equal("it's", stored["Name"]);
            Assert.Equal(new byte[] { 1, 2 }, (byte[])stored["Data"]);
        }

        [Fact]
        public void SimpleConfiguration_GivesEmptyForMissingName_AndReplacesOnSet()
        {
            StorageSQLite storage = Storage("CREATE TABLE ApplicationSettings(Name TEXT PRIMARY KEY, Value TEXT);");
            SimpleConfiguration configuration = new SimpleConfiguration(storage);
            Assert.Equal(string.Empty, configuration.GetValue("Form1Width"));

            configuration.SetValue("Form1Width", "800");
            configuration.SetValue("Form1Width", "1024");

            Assert.Equal("1024", configuration.GetValue("Form1Width"));
            Assert.Equal("1", storage.ReadString("SELECT COUNT(*) FROM ApplicationSettings;"));
        }

        [Fact]
        public void Permission_FollowsTheRoleOfTheUserLoggedAtCallTime()
        {
            // The shipped settings database: Administrator (role 0) may manage users; an
            // operator (role 2) added the way the users screen adds one may not.
            string path = Path.Combine(_folder, "Jalmeno.Halos.Settings.sqlite");
            File.Copy(DefaultDatabase("Jalmeno.Halos.Settings.sqlite"), path);
            StorageSQLite settings = new StorageSQLite(path);
            DataRow operatorRow = settings.ReadTable("Users", "SELECT * FROM Users WHERE 0;").NewRow();
            operatorRow["Name"] = "Operator";
            operatorRow["Role"] = 2L;
            long operatorId = settings.CreateRow("Users", operatorRow);
            long adminId = long.Parse(settings.ReadString("SELECT Id FROM Users WHERE Name = 'Administrator';"));

            HalosContext context = new HalosContext(settings, settings, settings, settings);
            Permission permission = new Permission(settings, context);

            Assert.False(permission.AccessPermissionCurrentUser("ctrl_btnAddNewUser"));
            context.CurrentUser = new User { Id = adminId, Name = "Administrator" };
            Assert.True(permission.AccessPermissionCurrentUser("ctrl_btnAddNewUser"));
            context.CurrentUser = new User { Id = operatorId, Name = "Operator" };
            Assert.False(permission.AccessPermissionCurrentUser("ctrl_btnAddNewUser"));
        }

        // Beside the test assembly when the build copies it there, else in the source tree.
        private static string DefaultDatabase(string name)
        {
            for (DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); folder != null; folder = folder.Parent)
            {
                foreach (string candidate in new[] { Path.Combine(folder.FullName, "DefaultDatabases", name), Path.Combine(folder.FullName, "Halos", "DefaultDatabases", name) })
                {
                    if (File.Exists(candidate))
                        return candidate;
                }
            }
            throw new FileNotFoundException(name);
        }
    }
}
