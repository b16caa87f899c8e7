using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using Halos.AuditTrail;
using Halos.Data;
using Halos.UserControls.ModelViews;
using Xunit;

namespace Halos.Tests
{
    // Users management and the password strength rule, environment options saved as a new
    // version with a reason, and the language. The language test changes the static
    // resource culture, so this class runs apart from the others.
    [Collection(nameof(AdminTests))]
    public class AdminTests : IDisposable
    {
        [CollectionDefinition(nameof(AdminTests), DisableParallelization = true)]
        public class NotInParallel
        {
        }

        private readonly string _folder = TestDatabases.NewFolder(nameof(AdminTests));
        private readonly HalosContext _context;

        public AdminTests()
        {
            // The settings tables as the upgrade steps leave them.
            StorageSQLite settings = TestDatabases.Storage(_folder, "Settings",
                "CREATE TABLE Roles(Id INTEGER PRIMARY KEY, Name TEXT);" +
                "INSERT INTO Roles VALUES(0, 'Administrator'), (1, 'Programmer'), (2, 'Operator');" +
                TestDatabases.Users +
                "INSERT INTO Users(Id, Guid, Name, Password, Role, TimesToBlock, CreatedBy) VALUES(1, 'g-admin', 'Administrator', 'admin', 0, 0, 0), (2, 'g-op', 'Operator', 'op', 2, 0, 1);" +
                TestDatabases.Language +
                "CREATE TABLE Environment(Id INTEGER PRIMARY KEY, CreatedBy INTEGER, UTCCreationTime DATETIME DEFAULT CURRENT_TIMESTAMP, PreviousVersion INTEGER, " +
                "ReasonForChange TEXT, MinutesForAutomaticLogout REAL, DaysToLapsePwd REAL, DaysCalibrationExpirationTime REAL, DaysBetweenVerifications REAL, " +
                "ForceVerifications BOOLEAN, UTCDiscardedTime DATETIME, DiscardedBy INTEGER, ForceChangePassword BOOLEAN DEFAULT 0, ForceNewCalibration BOOLEAN DEFAULT 0, " +
                "BarcodeReaderPortName Text DEFAULT NULL, BarcodeReaderBaudRate INTEGER DEFAULT NULL, BarcodeReaderParity TEXT DEFAULT NULL, " +
                "BarcodeReaderDataBits INTEGER DEFAULT NULL, BarcodeReaderStopBits REAL DEFAULT NULL, BarcodeReaderFlowControl TEXT DEFAULT NULL, " +
                "AdmitOnlyStrongPasswords BOOLEAN DEFAULT 0, ResultsExportFolder TEXT, ExportResults BOOLEAN DEFAULT 0, RemoteInputFolder TEXT, ListSeparator TEXT, " +
                "UseSystemListSeparator BOOLEAN, SelectedLanguage INTEGER DEFAULT 0, IncludeImages BOOLEAN DEFAULT TRUE);" +
                "INSERT INTO Environment(Id, CreatedBy, UTCCreationTime, ReasonForChange, MinutesForAutomaticLogout, DaysToLapsePwd, DaysCalibrationExpirationTime, " +
                "DaysBetweenVerifications, ForceVerifications) VALUES(1, 0, '2000-01-01 00:00:00', 'Initial values', 10, 90, 365, 7, 0);");
            _context = new HalosContext(settings, TestDatabases.Storage(_folder, "Results"), TestDatabases.Storage(_folder, "Images"), TestDatabases.Storage(_folder, "Views"));
            _context.Environment = new EnvironmentWriter_SQLite().ReadObjectFromStorage(settings);
            _context.CurrentUser = _context.ExistingUsers.Single(user => user.Name == "Administrator");
        }

        public void Dispose()
        {
            TestDatabases.Delete(_folder);
        }

        [Fact]
        public void ChangingARoleWritesANewVersionThatTheAuditTrailReadsAsAChangedProperty()
        {
            long id = UsersManagement_MV.WriteNewVersion(_context, 2, "op", 1);

            DataTable events = new AuditTrail_Users(_context.SettingsStorage).RefreshDataGrid();
            DataRow changed = events.Select("Event = 'Changed Property'").Single();
            Assert.Equal("Operator", changed["Name"]);
            Assert.Equal("Administrator", changed["ModifiedBy"]);
            Assert.Equal("Operator", changed["PreviousValue"]);
            Assert.Equal("Programmer", changed["NewValue"]);
            // The password is kept, so the password date is not renewed.
            DataRow row = _context.SettingsStorage.ReadTable("Users", "SELECT * FROM Users WHERE Id = " + id + ";").Rows[0];
            Assert.Equal(2L, row["PreviousVersion"]);
            Assert.Equal(new DateTime(2000, 1, 1), row["PwdDateCreation"]);
            Assert.Equal("op", _context.ExistingUsers.Single(user => user.Name == "Operator").Password);
        }

        [Fact]
        public void ARemovedUserIsNoLongerAnExistingUser()
        {
            UsersManagement_MV.WriteNewVersion(_context, 2, null, 0, true);

            Assert.DoesNotContain(_context.ExistingUsers, user => user.Name == "Operator");
            Assert.Equal(2, _context.SettingsStorage.ReadTable("Users", "SELECT * FROM Users;").Rows.Count);
            DataRow discarded = new AuditTrail_Users(_context.SettingsStorage).RefreshDataGrid().Select("Event = 'Discarded User'").Single();
            Assert.Equal("Operator", discarded["Name"]);
            Assert.Throws<InvalidOperationException>(() => UsersManagement_MV.WriteNewVersion(_context, 2, "op", 2));
        }

        [Fact]
        public void OnlyPasswordsMeetingEveryRuleAreAcceptedWhenStrongPasswordsAreRequired()
        {
            Assert.True(UsersManagement_MV.IsAcceptablePassword(_context, "abc"));
            Assert.False(UsersManagement_MV.IsAcceptablePassword(_context, ""));

            _context.Environment.AdmitOnlyStrongPasswords = true;
            // Long, mixed case and digits, but no symbol: 0.8.
            Assert.False(UsersManagement_MV.IsAcceptablePassword(_context, "Abcdefg1"));
            Assert.True(UsersManagement_MV.IsAcceptablePassword(_context, "Abcdef-1"));
        }

        [Fact]
        public void SavingTheEnvironmentStoresANewVersionWithTheReason()
        {
            Data.Environment proposed = (Data.Environment)_context.Environment.Clone();
            proposed.MinutesForAutomaticLogout = 2;
            proposed.AdmitOnlyStrongPasswords = true;
            proposed.BarcodeReaderDataBits = 7;
            proposed.PreviousVersion = _context.Environment.Id;
            Assert.False(proposed.Equals(_context.Environment));

            EnvironmentWriter writer = new EnvironmentWriter_SQLite();
            long id = writer.WriteToStorage(proposed, _context.SettingsStorage, _context, "More security");
            _context.Environment = writer.ReadObjectFromStorage(_context.SettingsStorage);

            Assert.Equal(id, _context.Environment.Id);
            Assert.Equal(1L, _context.Environment.PreviousVersion);
            Assert.Equal("More security", _context.Environment.ReasonForChange);
            Assert.Equal(2.0, _context.Environment.MinutesForAutomaticLogout);
            Assert.True(_context.Environment.AdmitOnlyStrongPasswords);
            DataTable versions = writer.ReadTableFromStorage(_context.SettingsStorage);
            Assert.Equal(2, versions.Rows.Count);
            Assert.Equal(1L, versions.Select("Id = 1").Single()["DiscardedBy"]);
            DataTable events = new AuditTrail_Environment(_context.SettingsStorage, DateTime.Today, DateTime.Today).RefreshDataGrid();
            Assert.Contains("BarcodeReaderDataBits", events.Select("Event = 'Changed Property'").Select(e => e["ChangedProperty"]));
        }

        [Fact]
        public void ALanguageWithResourcesFillsTheTableAndChoosingItChangesTheTexts()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // As the main window fills the table at start (updateAvalaibleLanguagesFromResources).
                DataRow spanish = LanguageList.getLanguages().Select("Name = 'es'").Single();
                Assert.Equal("español", spanish["NativeName"]);
                long id = _context.SettingsStorage.getNextId("Language");
                _context.SettingsStorage.InsertInto("Language", new[] { "Id", "Name", "Code" }, new[] { id.ToString(), "'" + spanish["NativeName"] + "'", "'es'" });

                List<string> changed = new List<string>();
                _context.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
                Data.Environment chosen = (Data.Environment)_context.Environment.Clone();
                chosen.SelectedLanguage = id;
                _context.Environment = chosen;

                Assert.Contains(nameof(HalosContext.Language), changed);
                Assert.Equal("es", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("Cerrar sesión", Properties.Resources.Logout);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
                Properties.Resources.Culture = null;
            }
        }
    }
}
