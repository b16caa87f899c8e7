using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Halos.Data;
using Halos.Properties;
using Halos.UserControls;
using Halos.UserControls.AuxiliaryForms;
using Halos.UserControls.ModelViews;
using Xunit;

namespace Halos.Tests
{
    // Measuring and accepting a plate, recipe settings (save, delete), recipe import and export,
    // results groups and a remote plate id on the process screen, on the shipped default
    // recipes file and a settings database at its upgraded schema.
    // The remote plate id test moves the remote command port, so the class runs apart from the others.
    [Collection(nameof(RecipesTests))]
    public class RecipesTests : IDisposable
    {
        [CollectionDefinition(nameof(RecipesTests), DisableParallelization = true)]
        public class NotInParallel
        {
        }

        private const long UserId = 2;
        private readonly string _folder = TestDatabases.NewFolder(nameof(RecipesTests));
        private readonly StorageSQLite _storage;
        private readonly HalosContext _context;

        public RecipesTests()
        {
            // One database holds the settings, results, images and views tables the jobs use.
            _storage = TestDatabases.Storage(_folder, "Halos",
                "CREATE TABLE Recipes(Id INTEGER PRIMARY KEY, Guid TEXT, Name TEXT, Comment TEXT, CreatedBy INTEGER, Parent INTEGER, CreationTime DATETIME, UTCCreationTime DATETIME DEFAULT CURRENT_TIMESTAMP, " +
                "UTCDiscardedTime DATETIME, WorkFlow INTEGER, ResultGroup INTEGER NOT NULL DEFAULT 0, ReasonForChange TEXT DEFAULT NULL, DrawingColors TEXT DEFAULT null, AutoInc Boolean Default 1 Not Null);" +
                "CREATE TABLE CandidateContoursSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, TangentTol REAL);" +
                "CREATE TABLE CaptureSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, ImageDiameter REAL, PlateDiameter REAL, PlateOffsetX REAL, PlateOffsetY REAL, PxlScaledSize REAL, Smoothing INTEGER, LightingMode INTEGER, AutoExposure BOOLEAN, ExposureValue REAL);" +
                "CREATE TABLE CenterCandidatesSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, LayoutDiameter REAL, LayoutTolerance REAL, MaxPeakRatio REAL, MinPeakDistance REAL);" +
                "CREATE TABLE HougTransformSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, Oversize REAL, TangentBase REAL);" +
                "CREATE TABLE InterpolatedContoursSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, MaxInterpolated REAL, Roudness REAL);" +
                "CREATE TABLE SegmentationSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, FilterString TEXT, Threshold REAL, ThresholdRange REAL, ContourMode INTEGER DEFAULT 3);" +
                "CREATE TABLE ValidContoursSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, FirstHaloOrientation REAL, HalosCount INTEGER, MaxHaloDiam REAL, MinHaloDiam REAL);" +
                "CREATE TABLE RecipeSignatures(Id INTEGER PRIMARY KEY, Recipe INTEGER, CreationTime DATETIME, User INTEGER, UtcCreationTime DATETIME, WorkFlow INTEGER);" +
                "CREATE TABLE ProtectedMethods(Name TEXT);" +
                "CREATE TABLE ResultsGroup(Id INTEGER PRIMARY KEY, Name TEXT, Text TEXT DEFAULT '', CreatedTime DATETIME, CreatedBy INTEGER, DiscardedTime DATETIME, DiscardedBy INTEGER, PreviousVersion INTEGER, UTCCreatedTime DATETIME, UTCDiscardedTime DATETIME);" +
                "INSERT INTO ResultsGroup(Name, CreatedBy, CreatedTime, UTCCreatedTime) VALUES('default', 0, '2000-01-01', '2000-01-01');" +
                "CREATE TABLE ProcessResults(Id INTEGER PRIMARY KEY, GUID TEXT, PlateId TEXT, Comment TEXT, CreatedBy INTEGER, CreatedByGUID TEXT, CreationTime DATETIME, UTCCreationTime DATETIME DEFAULT CURRENT_TIMESTAMP, " +
                "Threshold REAL, ScaledImageWidth INTEGER, CapturedImage TEXT, UserName TEXT, RecipeName TEXT, RecipeId INTEGER, RecipeGUID TEXT, D01 REAL, D02 REAL, D03 REAL, D04 REAL, D05 REAL, D06 REAL, " +
                "D07 REAL, D08 REAL, D09 REAL, D10 REAL, D11 REAL, D12 REAL, ResultsGroup INTEGER Not Null Default 0, ProcessedImage TEXT Default NULL, kVerification REAL NOT NULL DEFAULT 1);" +
                TestDatabases.Images + TestDatabases.Views);
            _context = new HalosContext(_storage, _storage, _storage, _storage);
            _context.CurrentUser = new User { Id = UserId, Name = "S.A.T.", Guid = Guid.NewGuid().ToString() };
            // The start-up import of the shipped recipes, as Halos.ImportDefaultRecipes does it.
            _context.ImportMethod(DefaultRecipesFile(), true, _context);
        }

        public void Dispose()
        {
            TestDatabases.Delete(_folder);
        }

        [Fact]
        public void SaveOnRecipeSettings_WritesASignedNewVersion_AndReadRecipesShowsIt()
        {
            Recipe original = _context.CurrentRecipe;
            _context.EditedRecipe = original.GetSon();
            RecipeSettings_MV modelView = new RecipeSettings_MV(_context);
            modelView.MaxHaloDiam = 30;
            modelView.ThresholdRange = 60;

            modelView.ButtonSave();

            Assert.Equal(3, _context.ExistingRecipes.Count);
            Recipe saved = _context.CurrentRecipe;
            Assert.Equal(original.Name, saved.Name);
            Assert.Equal(original.Id, saved.Parent);
            Assert.Equal(30, saved.ValidContoursSettings.MaxHaloDiam);
            Assert.Equal(60, saved.SegmentationSettings.ThresholdRange);
            Assert.Equal(UserId, saved.CreatedBy);
            Assert.NotEqual("", _storage.ReadString("SELECT UTCDiscardedTime FROM Recipes WHERE Id = " + original.Id + ";"));
            Assert.Equal(UserId.ToString(), _storage.ReadString("SELECT User FROM RecipeSignatures WHERE Recipe = " + saved.Id + ";"));
            // Editing goes on with a copy of the stored version.
            Assert.Equal(saved.Id, _context.EditedRecipe.Parent);
        }

        [Fact]
        public void SaveUnderANewName_AddsARecipe_AndKeepsTheOriginal()
        {
            Recipe original = _context.CurrentRecipe;
            _context.EditedRecipe = original.GetSon();
            RecipeSettings_MV modelView = new RecipeSettings_MV(_context);
            modelView.RecipeName = "Copy of " + original.Name;

            modelView.ButtonSave();

            Assert.Equal(4, _context.ExistingRecipes.Count);
            Assert.Contains(_context.ExistingRecipes, r => r.Id == original.Id);
            Assert.Equal("Copy of " + original.Name, _context.CurrentRecipe.Name);
            Assert.Single(_context.CurrentRecipe.RecipeSignatures);
        }

        [Fact]
        public void DeleteRecipe_DiscardsItThroughALastVersionSignedByTheUser()
        {
            Recipe recipe = _context.ExistingRecipes[1];

            _context.DeleteRecipeById((int)recipe.Id.Value, (int)UserId);
            _context.ReadRecipes();

            Assert.DoesNotContain(_context.ExistingRecipes, r => r.Name == recipe.Name);
            DataTable last = _storage.ReadTable("Recipes", "SELECT * FROM Recipes WHERE Parent = " + recipe.Id + ";");
            Assert.Equal(UserId, (long)last.Rows[0]["CreatedBy"]);
            Assert.NotEqual(DBNull.Value, last.Rows[0]["UTCDiscardedTime"]);
            Assert.Equal(HalosContext.WorkFlowDiscarded.ToString(), _storage.ReadString("SELECT WorkFlow FROM RecipeSignatures WHERE Recipe = " + last.Rows[0]["Id"] + " AND User = " + UserId + ";"));
        }

        [Fact]
        public void RecipeWriter_UpdatingOneRecipeTwice_LeavesOneActiveVersion_AndOverrideWithoutAnIdInsertsIt()
        {
            RecipeWriter_SQLite writer = new RecipeWriter_SQLite();
            Recipe recipe = (Recipe)_context.CurrentRecipe.Clone();
            RecipeSignature signature = new RecipeSignature { User = UserId, WorkFlow = HalosContext.WorkFlowSaved };

            Assert.True(writer.UpdateRecipeIntoStorage(recipe, _storage, signature));
            Assert.True(writer.UpdateRecipeIntoStorage(recipe, _storage, signature));

            Assert.Equal("1", _storage.ReadString("SELECT COUNT(*) FROM Recipes WHERE UTCDiscardedTime IS NULL AND Name = (SELECT Name FROM Recipes WHERE Id = " + recipe.Id + ");"));
            recipe.Id = null;
            recipe.Name = "Overridden";
            long id = writer.OverrideRecipeIntoStorage(recipe, _storage, signature);
            Assert.True(id >= 0);
            Assert.Equal(id, writer.GetActiveRecipeIdFromName("Overridden", _storage));
        }

        [Fact]
        public void DeleteRecipe_RefusesAProtectedName()
        {
            Recipe recipe = _context.ExistingRecipes[0];
            HalosContext.Execute(_storage, "INSERT INTO ProtectedMethods(Name) VALUES(@name);", new SQLiteParameter("@name", recipe.Name));

            Assert.Throws<ApplicationException>(() => _context.DeleteRecipeById((int)recipe.Id.Value, (int)UserId));
            _context.ReadRecipes();
            Assert.Contains(_context.ExistingRecipes, r => r.Id == recipe.Id);
        }

        [Fact]
        public void Import_SkipsNamesAlreadyActive_AndFindsTheResultGroupByName()
        {
            _context.ImportMethod(DefaultRecipesFile(), true, _context);

            Assert.Equal("3", _storage.ReadString("SELECT COUNT(*) FROM Recipes;"));
            Assert.All(_context.ExistingRecipes, r => Assert.Equal(1L, r.ResultGroup));
            Assert.Equal("1", _storage.ReadString("SELECT COUNT(*) FROM ResultsGroup;"));
        }

        [Fact]
        public void Export_WritesANameWithAnAmpersandSoThatItImportsBack()
        {
            HalosContext.Execute(_storage, "UPDATE Recipes SET Name = 'Flora & Co <1>' WHERE Id = 1;");
            DataTable selection = new DataTable();
            selection.Columns.Add("Id", typeof(int));
            selection.Rows.Add(1);
            string file = Path.Combine(_folder, "Export.xml");

            new RecipeExport(selection, _storage, _storage, file).createXML();

            Assert.Equal("Flora & Co <1>", RecipeImport.getRecipe(file, _context).Single().Name);
        }

        [Fact]
        public void AcceptOnProcessScreen_StoresTheResultAndItsImages_AndAdvancesThePlateId()
        {
            HalosProcess_MV modelView = new HalosProcess_MV();
            modelView.Context = _context;
            modelView.PlateId = "P-009";
            modelView.PlateComments = "first plate";
            _context.CurrentCalibration = new Calibration();
            _context.RunProcess(ProcessingTests.Plate(new float[] { 20, 20, 20, 20, 20, 20 }), _context.CurrentRecipe);
            string guid = _context.Results.Guid;

            modelView.ButtonAccept();

            DataRow row = _storage.ReadTable("ProcessResults", "SELECT * FROM ProcessResults;").Rows[0];
            Assert.Equal("P-009", row["PlateId"]);
            Assert.Equal("first plate", row["Comment"]);
            Assert.Equal(_context.CurrentRecipe.Id, (long)row["RecipeId"]);
            Assert.InRange((double)row["D01"], 19, 21);
            Assert.Equal("2", _storage.ReadString("SELECT COUNT(*) FROM Images WHERE ProcessResultGUID = '" + guid + "';"));
            Assert.Null(_context.Results);
            Assert.Equal("P-010", modelView.PlateId);
            Assert.Equal(string.Empty, modelView.PlateComments);
        }

        [Theory]
        [InlineData("P-009", "P-010")]
        [InlineData("99", "100")]
        [InlineData("A-19B", "A-19B1")]
        [InlineData("", "1")]
        public void NextPlateId_AddsOneToTheFinalNumberKeepingItsWidth(string plateId, string next)
        {
            Assert.Equal(next, HalosProcess_MV.NextPlateId(plateId));
        }

        /// <summary>
        /// The process screen as the main window opens it (ShowControl): given the context, placed in
        /// the shown window, made visible, then bound.
        /// </summary>
        private ctrlHalosProcess ShowProcessScreen(Form window)
        {
            window.Show();
            ctrlHalosProcess screen = new ctrlHalosProcess { Context = _context, Dock = DockStyle.Fill };
            window.Controls.Add(screen);
            screen.Visible = true;
            screen.SetBindings();
            return screen;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ResultsGroupsDialog_CreatesAndDiscardsGroups_AndTheProcessScreenListAndRecipeFollow()
        {
            using (Form window = new Form { Size = new Size(1000, 800) })
            using (ManageResultsGroups dialog = new ManageResultsGroups(_context))
            {
                ComboBox screenGroups = Find<ComboBox>(ShowProcessScreen(window), "cmbResultGroups");
                dialog.Show();
                dialog.Controls["txtName"].Text = " Morning ";
                dialog.Controls["txtText"].Text = "first shift";
                ((Button)dialog.Controls["btnCreate"]).PerformClick();

                ResultsGroup morning = _context.ExistingResultGroups.Single(g => g.name == "Morning");
                Assert.Equal("first shift", morning.text);
                Assert.Equal(UserId.ToString(), _storage.ReadString("SELECT CreatedBy FROM ResultsGroup WHERE Id = " + morning.id + ";"));
                Assert.Equal(new[] { "Morning", "default" }, screenGroups.Items.Cast<ResultsGroup>().Select(g => g.name));
                // Choosing it on the process screen gives it to the recipe the results are stored with.
                screenGroups.SelectedItem = screenGroups.Items.Cast<ResultsGroup>().Single(g => g.id == morning.id);
                Assert.Equal(morning.id, _context.CurrentRecipe.ResultGroup);

                ListBox groups = (ListBox)dialog.Controls["lstGroups"];
                groups.SelectedItem = groups.Items.Cast<ResultsGroup>().Single(g => g.id == morning.id);
                ((Button)dialog.Controls["btnDelete"]).PerformClick();

                Assert.Equal(new[] { "default" }, _context.ExistingResultGroups.Select(g => g.name));
                Assert.Equal(new[] { "default" }, screenGroups.Items.Cast<ResultsGroup>().Select(g => g.name));
                Assert.Equal(UserId.ToString(), _storage.ReadString("SELECT DiscardedBy FROM ResultsGroup WHERE Id = " + morning.id + " AND UTCDiscardedTime IS NOT NULL;"));
            }
        }

        [Fact]
        public void ManagingResultsGroups_KeepsTheGroupChosenOnTheProcessScreen()
        {
            HalosContext.Execute(_storage, "INSERT INTO ResultsGroup(Name, CreatedBy, CreatedTime, UTCCreatedTime) VALUES('Afternoon', 0, '2000-01-01', '2000-01-01');");
            using (Form window = new Form { Size = new Size(1000, 800) })
            {
                ComboBox screenGroups = Find<ComboBox>(ShowProcessScreen(window), "cmbResultGroups");
                Assert.Equal("default", ((ResultsGroup)screenGroups.SelectedItem).name);
                long? chosen = _context.CurrentRecipe.ResultGroup;

                // The dialog reads the groups again, "Afternoon" first.
                using (new ManageResultsGroups(_context)) { }

                Assert.Equal("default", ((ResultsGroup)screenGroups.SelectedItem).name);
                Assert.Equal(chosen, _context.CurrentRecipe.ResultGroup);
            }
        }

        // The window's thread: what is posted to it runs when the test takes it.
        private class WindowThread : SynchronizationContext
        {
            public readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();
            public override void Post(SendOrPostCallback d, object state) { Posted.Add(() => d(state)); }
        }

        [Fact]
        public void RemotePlateId_WithRemoteInputTickedOnTheProcessScreen_ShowsInItsPlateIdBoxes_AndAFailedRemoteSaveIsShown()
        {
            // The device tests' listener keeps the settings' port for the whole run: this one takes a free port.
            object settingsPort = Settings.Default["RemoteCommandPort"];
            int port;
            using (UdpClient free = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                port = ((IPEndPoint)free.Client.LocalEndPoint).Port;
            Settings.Default["RemoteCommandPort"] = port;
            WindowThread window = new WindowThread();
            _context.SyncContext = window;
            try
            {
                using (Form form = new Form { Size = new Size(1000, 800) })
                using (UdpClient sender = new UdpClient())
                {
                    ctrlHalosProcess screen = ShowProcessScreen(form);
                    // The user goes to the remote tab and ticks remote input there.
                    Find<TabControl>(screen, "tabCtrlHalosProcess").SelectedTab = Find<TabPage>(screen, "tabRemote");
                    Find<CheckBox>(screen, "chkRemoteInputEnabled").Checked = true;
                    Assert.True(_context.RemoteInputEnabled);

                    byte[] command = Encoding.ASCII.GetBytes("{\"command\":\"plate_id\",\"value\":\"P-42\",\"id\":\"1\"}");
                    Action posted = null;
                    // The listener binds on its own thread, so the first datagrams may come too early.
                    for (int i = 0; i < 20 && posted == null; i++)
                    {
                        sender.Send(command, command.Length, new IPEndPoint(IPAddress.Loopback, port));
                        window.Posted.TryTake(out posted, 250);
                    }
                    Assert.NotNull(posted);
                    posted();

                    Assert.Equal("P-42", Find<TextBox>(screen, "txtPlateId_01").Text);
                    Assert.Equal("P-42", Find<TextBox>(screen, "txtPlateId_02").Text);
                    Assert.Equal(Color.Black, Find<Label>(screen, "lblPlateId_01").ForeColor);

                    // A remote save whose results cannot be stored is shown to the operator.
                    _context.CurrentCalibration = new Calibration();
                    _context.RunProcess(ProcessingTests.Plate(new float[] { 20, 20, 20, 20, 20, 20 }), _context.CurrentRecipe);
                    HalosContext.Execute(_storage, "DROP TABLE ProcessResults;");
                    command = Encoding.ASCII.GetBytes("{\"command\":\"save\",\"value\":\"\",\"id\":\"2\"}");
                    sender.Send(command, command.Length, new IPEndPoint(IPAddress.Loopback, port));
                    Assert.True(window.Posted.TryTake(out posted, 5000));
                    string shown = null;
                    ResultsViewsTests.AnswerDialog(posted, dialog => shown = dialog.Text);
                    Assert.NotNull(shown);
                    Find<CheckBox>(screen, "chkRemoteInputEnabled").Checked = false;
                }
            }
            finally
            {
                Settings.Default["RemoteCommandPort"] = settingsPort;
            }
        }

        [Fact]
        public void PlayOnProcessScreen_StaysEnabledAfterItsWindowWasDisabledForADialog()
        {
            using (Form window = new Form { Size = new Size(1000, 800) })
            {
                Button play = Find<Button>(ShowProcessScreen(window), "btnPlay");
                // A modal dialog (the image file dialog of Play) disables the window while it is open.
                window.Enabled = false;
                window.Enabled = true;
                Assert.True(play.Enabled);
            }
        }

        [Fact]
        public void ProcessScreenReopenedInWorksheetMode_TakesTheShownPlatesRecipeAndThresholdFromTheWorksheet()
        {
            Recipe other = _context.ExistingRecipes.First(r => r.Name != _context.CurrentRecipe.Name);
            DataTable plates = new DataTable("worksheet");
            plates.Columns.Add("Plate_Id");
            plates.Columns.Add("Recipe_Name");
            plates.Columns.Add("Threshold", typeof(double));
            plates.Rows.Add("W-3", other.Name, 45.0);
            _context.WorksheetContext.WorksheetData = new DataSet();
            _context.WorksheetContext.WorksheetData.Tables.Add(plates);
            // The remote listener takes a free port: the device tests' listener keeps the settings' one.
            object settingsPort = Settings.Default["RemoteCommandPort"];
            Settings.Default["RemoteCommandPort"] = 0;
            try
            {
                // As the closed screen left it: worksheet mode, remote input on and W-3 shown.
                _context.RemoteInputMode = HalosContext.eRemoteInputMode.eWorksheet;
                _context.RemoteInputEnabled = true;
                _context.PlateId = "W-3";
                using (Form window = new Form { Size = new Size(1000, 800) })
                {
                    ctrlHalosProcess screen = ShowProcessScreen(window);

                    Assert.Equal(other.Name, ((Recipe)Find<ComboBox>(screen, "cmbRecipe").SelectedItem).Name);
                    Assert.Equal(45, Find<TrackBar>(screen, "tbThreshold").Value);
                    Assert.Equal(45, _context.CurrentRecipe.SegmentationSettings.Threshold);
                    Assert.True(Find<Button>(screen, "btnPlay").Enabled);
                    _context.RemoteInputEnabled = false;
                }
            }
            finally
            {
                Settings.Default["RemoteCommandPort"] = settingsPort;
            }
        }

        private static string DefaultRecipesFile()
        {
            for (DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); folder != null; folder = folder.Parent)
            {
                string candidate = Path.Combine(folder.FullName, "Halos", "DefaultRecipes", "exported_main_recipes (v1).xml");
                if (File.Exists(candidate))
                    return candidate;
            }
            throw new FileNotFoundException("exported_main_recipes (v1).xml");
        }
    }
}
