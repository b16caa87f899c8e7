using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Halos.CommonTools;
using Halos.Data;
using Halos.LoginAndSessions;
using Xunit;

namespace Halos.Tests
{
    // Log in and out, automatic logout, failed logins, password change, manual halo editing
    // through the image mouse events, and the date and time format.
    public class StartSessionTests : IDisposable
    {
        private readonly string _folder = TestDatabases.NewFolder(nameof(StartSessionTests));
        private readonly HalosContext _context;

        public StartSessionTests()
        {
            StorageSQLite settings = TestDatabases.Storage(_folder, "Settings",
                TestDatabases.Users +
                "INSERT INTO Users(Id, Guid, Name, Password, Role, UTCDiscardedTime) VALUES(1, 'g-old', 'Administrator', 'old', 0, '2001-01-01');" +
                "INSERT INTO Users(Id, Guid, Name, Password, Role, PreviousVersion) VALUES(2, 'g-admin', 'Administrator', 'secret', 0, 1), (3, 'g-op', 'Operator', 'op', 2, NULL);" +
                TestDatabases.Language +
                "CREATE TABLE DateAndTimeFormat (DateSorting TEXT NOT NULL, DateSeparator TEXT NOT NULL, TimeSeparator TEXT NOT NULL, TimeFormat TEXT NOT NULL, " +
                "UpdatedTime DATETIME DEFAULT current_timestamp, UTCUpdatedTime DATETIME DEFAULT NULL);");
            StorageSQLite results = TestDatabases.Storage(_folder, "Results",
                "CREATE TABLE Session(UserId INTEGER, UserGUID TEXT, StartTime DATETIME, UTCStartTime DATETIME, EndTime DATETIME, UTCEndTime DATETIME);" +
                "CREATE TABLE FailedLogins(UserName TEXT, CreatedTime DATETIME, UTCCreatedTime DATETIME);");
            _context = new HalosContext(settings, results, TestDatabases.Storage(_folder, "Images"), TestDatabases.Storage(_folder, "Views"));
            _context.Environment = new Data.Environment { MinutesForAutomaticLogout = 5 };
        }

        public void Dispose()
        {
            TestDatabases.Delete(_folder);
        }

        // The main window's way into the session: the login dialog with the active users.
        private bool Login(string name, string password)
        {
            using (frmLogin login = new frmLogin(false, _context))
            {
                login.UsersDictionary = _context.ExistingUsers.ToDictionary(user => user.Name, user => user.Password);
                return login.TryLogin(name, password);
            }
        }

        [Fact]
        public void LoginGrantsAccessToTheCurrentVersionAndRecordsAFailure()
        {
            Assert.False(Login("Administrator", "old"));
            Assert.False(_context.Acceso);
            DataTable failed = _context.ResultsStorage.ReadTable("FailedLogins", "SELECT * FROM FailedLogins;");
            Assert.Single(failed.Rows);
            Assert.Equal("Administrator", failed.Rows[0]["UserName"]);
            Assert.IsType<DateTime>(failed.Rows[0]["CreatedTime"]);

            Assert.True(Login("Administrator", "secret"));
            Assert.True(_context.Acceso);
            Assert.True(_context.isActiveSession);
            Assert.Equal(2L, _context.UserID);
            Assert.Equal("g-admin", _context.CurrentUser.Guid);
        }

        [Fact]
        public void LogoutClosesTheSessionRowAndAsksForANewLogin()
        {
            Login("Operator", "op");
            _context.ResultsStorage.InsertInto("Session", new[] { "UserId", "UserGUID", "StartTime", "UTCStartTime" },
                new[] { _context.UserID.ToString(), "'" + _context.CurrentUser.Guid + "'", "'2024-01-02 10:00:00'", "'2024-01-02 09:00:00'" });
            int loginRequests = 0;
            _context.BroadCastWaitForLogin += () => loginRequests++;

            _context.logout(false);

            DataTable session = _context.ResultsStorage.ReadTable("Session", "SELECT * FROM Session;");
            Assert.IsType<DateTime>(session.Rows[0]["EndTime"]);
            Assert.Equal(1, loginRequests);
            Assert.Null(_context.CurrentUser);
            Assert.False(_context.Acceso);
        }

        private class QueueSyncContext : SynchronizationContext
        {
            public readonly List<Action> Posted = new List<Action>();
            public override void Post(SendOrPostCallback d, object state) { Posted.Add(() => d(state)); }
        }

        [Fact]
        public void AutomaticLogoutRunsOnTheWindowThreadOnlyWhileSomeoneIsLoggedIn()
        {
            QueueSyncContext window = new QueueSyncContext();
            _context.SyncContext = window;
            int loginRequests = 0;
            _context.BroadCastWaitForLogin += () => loginRequests++;
            Login("Operator", "op");

            _context.SessionTimeout();
            Assert.True(_context.Acceso);
            window.Posted.Single()();
            Assert.False(_context.Acceso);
            Assert.Equal(1, loginRequests);

            _context.SessionTimeout();
            window.Posted.Last()();
            Assert.Equal(1, loginRequests);
        }

        [Fact]
        public void ChangingTheOwnPasswordWritesANewVersionAndKeepsTheStrengthRule()
        {
            Login("Operator", "op");
            _context.Environment.AdmitOnlyStrongPasswords = true;
            using (CngPassword dialog = new CngPassword(_context))
            {
                Assert.NotNull(dialog.ChangePassword("wrong", "N3w-Passw0rd", "N3w-Passw0rd"));
                Assert.NotNull(dialog.ChangePassword("op", "weakpass", "weakpass"));
                Assert.Null(dialog.ChangePassword("op", "N3w-Passw0rd", "N3w-Passw0rd"));
            }

            DataTable versions = _context.SettingsStorage.ReadTable("Users", "SELECT * FROM Users WHERE Name = 'Operator' ORDER BY Id;");
            Assert.Equal(2, versions.Rows.Count);
            Assert.NotEqual(DBNull.Value, versions.Rows[0]["UTCDiscardedTime"]);
            Assert.Equal(3L, versions.Rows[1]["PreviousVersion"]);
            Assert.Equal(2L, versions.Rows[1]["Role"]);
            Assert.Equal(DateTime.Now.Date, Convert.ToDateTime(versions.Rows[1]["PwdDateCreation"]).Date);
            Assert.Equal(versions.Rows[1]["Id"], _context.UserID);
            Assert.Equal("Operator", _context.ExistingUsers.Single(user => user.Id == _context.UserID).Name);
        }

        [Fact]
        public void DraggingOnTheImageAddsACircularHaloAndAClickRemovesIt()
        {
            _context.ScaledImage = new Bitmap(200, 200);
            _context.CurrentCalibration = new Calibration();
            _context.CurrentRecipe = new Recipe { ValidContoursSettings = new ValidContoursSettings() };
            _context.Results = new ProcessResults
            {
                CapturedImage = new Bitmap(1, 1), CapturedImageGUID = "c", CreatedByGUID = "u",
                Diameters = new float[4], PathsAutoGen = new GraphicsPath[4], PathsManualGen = new GraphicsPath[4]
            };

            // A 20 px stroke right of the centre: the first halo slot, 20 / (200 / 92.092) mm wide.
            _context.InteractionMode = HalosContext.InteractionModeEnum.AddCircularHalo;
            _context.ImageMouseMove(150, 90);
            _context.ImageMouseDown(MouseButtons.Left);
            _context.ImageMouseMove(150, 110);
            _context.ImageMouseUp(MouseButtons.Left);
            Assert.NotNull(_context.Results.PathsManualGen[0]);
            Assert.Equal(9.21f, _context.Results.Diameters[0], 2);
            Assert.True(_context.Results.InteractiveChanges);

            _context.InteractionMode = HalosContext.InteractionModeEnum.RejectHalo;
            _context.ImageMouseMove(150, 100);
            _context.ImageMouseDown(MouseButtons.Left);
            Assert.Null(_context.Results.PathsManualGen[0]);
            Assert.Equal(0f, _context.Results.Diameters[0]);
        }

        [Fact]
        public void StoredDateAndTimeFormatIsAppliedToTheCulture()
        {
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            try
            {
                new DateTimeFormatSelector_Context(_context).Save(DateTimeFormatSelector_Context.DayMonthYear, "/", ".", DateTimeFormatSelector_Context.Hours24);
                Thread.CurrentThread.CurrentCulture = before;

                new DateTimeFormatSelector_Context(_context);

                Assert.Equal("02/01/2024 13.05.09", new DateTime(2024, 1, 2, 13, 5, 9).ToString("G"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }
    }
}
