using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using ExcelDataReader;
using FenriLor;
using Halos.AuditTrail;
using Halos.Data;
using Halos.UserControls.ModelViews;
using Xunit;

namespace Halos.Tests
{
    // Worksheets, views, custom views, column filters, Excel export, export with images, purge
    // and audit trail dates.
    public class ResultsViewsTests : IDisposable
    {
        private readonly string _folder = TestDatabases.NewFolder(nameof(ResultsViewsTests));
        private readonly HalosContext _context;

        public ResultsViewsTests()
        {
            StorageSQLite settings = TestDatabases.Storage(_folder, "Settings",
                "CREATE TABLE Recipes(Id INTEGER PRIMARY KEY, Name TEXT, CreationTime DATETIME);" +
                "INSERT INTO Recipes(Name, CreationTime) VALUES('Penicillin', '2024-01-02 10:00:00');" +
                "CREATE TABLE Worksheets(Id INTEGER PRIMARY KEY, Plate_Id TEXT NOT NULL, Recipe_Name TEXT NOT NULL, Threshold REAL, name TEXT NOT NULL, CreatedBy INTEGER NOT NULL, " +
                "CreatedTime DATETIME NOT NULL, UTCCreatedTime DATETIME NOT NULL, DiscardedTime DATETIME, UTCDiscardedTime DATETIME, DiscardedBy INTEGER, PreviousVersion INTEGER);");
            StorageSQLite results = TestDatabases.Storage(_folder, "Results",
                "CREATE TABLE ProcessResults(Id INTEGER PRIMARY KEY, GUID TEXT, PlateId TEXT, CreationTime DATETIME, D01 REAL);" +
                "CREATE TABLE ExportedCountRun(CountRunId INTEGER, Exported INTEGER);");
            StorageSQLite images = TestDatabases.Storage(_folder, "Images", TestDatabases.Images);
            StorageSQLite views = TestDatabases.Storage(_folder, "Views",
                TestDatabases.Views +
                "CREATE TABLE Columns(Id INTEGER PRIMARY KEY, View INTEGER, Width INTEGER, HeaderText TEXT, FieldOnSource TEXT, Type TEXT, Format TEXT, Visible TEXT, Position INTEGER, IdResources TEXT);" +
                "INSERT INTO Views VALUES(0, 'ProcessResults', 'History', 'SELECT * FROM ProcessResults ORDER BY Id DESC;'), (2, 'Recipes', 'Recipes', 'SELECT * FROM Recipes;')," +
                "(4, 'Antibiotic Potency Test', 'Antibiotic Potency Test', 'SELECT 1 AS Id;');" +
                "INSERT INTO Columns(View, Width, HeaderText, FieldOnSource, Type, Format, Visible, Position, IdResources) VALUES" +
                "(0, 160, 'CreationTime', 'CreationTime', 'TIMESTAMP', 'G', 'YES', 0, 'ht_CreationTime')," +
                "(0, 120, 'PlateId', 'PlateId', 'STRING', 'G', 'YES', 1, 'ht_PlateId')," +
                "(0, 90, 'Zone 1', 'D01', 'REAL', 'F2', 'YES', 26, NULL)," +
                "(0, 90, 'GUID', 'GUID', 'STRING', 'G', 'NO', 30, 'ht_GUID')," +
                "(2, 160, 'Name', 'Name', 'STRING', 'G', 'YES', 1, 'ht_Name')," +
                "(2, 160, 'CreationTime', 'CreationTime', 'TIMESTAMP', 'G', 'YES', 2, 'ht_CreationTime');");
            _context = new HalosContext(settings, results, images, views);
        }

        public void Dispose()
        {
            TestDatabases.Delete(_folder);
        }

        // The images, when given, are the captured one and the overlay; otherwise both are blank.
        private void AddResult(string guid, string plateId, DateTime created, bool withImages, double d01 = 12.5, params Bitmap[] images)
        {
            HalosContext.Execute(_context.ResultsStorage, "INSERT INTO ProcessResults(GUID, PlateId, CreationTime, D01) VALUES(@g, @p, @c, @d);",
                new SQLiteParameter("@g", guid), new SQLiteParameter("@p", plateId), new SQLiteParameter("@c", created), new SQLiteParameter("@d", d01));
            if (!withImages)
                return;
            string[] types = { "Captured", "ResultsProcess" };
            for (int i = 0; i < types.Length; i++)
            {
                string type = types[i];
                using (Bitmap bitmap = images.Length > i ? images[i] : new Bitmap(8, 8))
                using (MemoryStream png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    HalosContext.Execute(_context.ImagesStorage, "INSERT INTO Images(GUID, ProcessResultGUID, ImageType, Image) VALUES(@g, @r, @t, @i);",
                        new SQLiteParameter("@g", Guid.NewGuid().ToString()), new SQLiteParameter("@r", guid), new SQLiteParameter("@t", type), new SQLiteParameter("@i", png.ToArray()));
                }
            }
        }

        [Fact]
        public void RefreshDataToShow_BuildsTheSelectedViewWithItsColumnProperties()
        {
            AddResult("g-1", "P-001", new DateTime(2024, 3, 1), false);

            _context.RefreshDataToShow();
            DataTable results = _context.ElementsToShow;

            Assert.Equal("ProcessResults_0", results.TableName);
            Assert.Equal(Properties.Resources.ht_PlateId, results.Columns["PlateId"].Caption);
            Assert.Equal("Zone 1", results.Columns["D01"].Caption);
            // Positions 0, 1, 26, 30 become display indexes 0 to 3; the undeclared Id comes after.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, new[] { "CreationTime", "PlateId", "D01", "GUID", "Id" }.Select(c => (int)results.Columns[c].ExtendedProperties["index"]));
            Assert.False((bool)results.Columns["GUID"].ExtendedProperties["visible"]);
            Assert.False((bool)results.Columns["Id"].ExtendedProperties["visible"]);
            Assert.Equal("F2", results.Columns["D01"].ExtendedProperties["format"]);
            Assert.Equal(string.Empty, results.Columns["PlateId"].ExtendedProperties["filter"]);
            Assert.Equal(new DateTime(2024, 3, 1), results.Rows[0]["CreationTime"]);

            // Recipes come from the settings database, and their Id unboxes as int.
            _context.ViewResultsSelectedView = 2;
            _context.RefreshDataToShow();
            Assert.Equal("Recipes_2", _context.ElementsToShow.TableName);
            Assert.Equal(1, (int)_context.ElementsToShow.Rows[0]["Id"]);
        }

        [Fact]
        public void CustomView_IsStoredAfterTheBuiltInViewsAndDeleted()
        {
            frmCustomViews_MV modelView = new frmCustomViews_MV(_context);
            modelView.AddItem(modelView.List1.Single(c => c.FieldOnSource == "D01"));
            modelView.AddItem(modelView.List1.Single(c => c.FieldOnSource == "PlateId"));
            modelView.SelectedItem = modelView.List2[0];
            modelView.SelectedItemHeader = "Zone A";
            modelView.ViewName = "Zones";

            Assert.Equal(0, modelView.btnCreateView());

            CustomView stored = ManageCustomViews.ReadCustomViews(_context.ViewsStorage).Single();
            Assert.Equal("Zones", stored.ViewName);
            Assert.Equal(new[] { "Zone A", Properties.Resources.ht_PlateId }, stored.List.Select(c => c.HeaderText));
            Views_MV views = new Views_MV(_context) { SelectedView = 5 };
            Assert.Equal("Zones_5", _context.ElementsToShow.TableName);
            Assert.Equal("Zone A", _context.ElementsToShow.Columns["D01"].Caption);

            Assert.Null(ManageCustomViews.DeleteCustomView("Zones", _context.ViewsStorage));
            Assert.Equal("0", _context.ViewsStorage.ReadString("SELECT COUNT(*) FROM Columns WHERE View = 5;"));
            views.RefreshExistingViews();
            Assert.Equal(0, views.SelectedView);
            // The built-in views cannot be deleted as custom ones.
            Assert.NotNull(ManageCustomViews.DeleteCustomView("ProcessResults", _context.ViewsStorage));
        }

        [Fact]
        public void ButtonPurge_ExportsOlderResultsToTheFolderThenDeletesThem()
        {
            AddResult("old", "P-OLD", new DateTime(2020, 1, 1), true);
            AddResult("new", "P-NEW", DateTime.Now, true);
            string folder = Path.Combine(_folder, "purged");
            Directory.CreateDirectory(folder);

            _context.ButtonPurge(new DateTime(2021, 1, 1), folder, false);

            string exported = File.ReadAllText(Path.Combine(folder, "00000001.xml"));
            Assert.Contains("P-OLD", exported);
            Assert.Contains("<CapturedImage>", exported);
            Assert.Single(Directory.GetFiles(folder));
            Assert.Equal("P-NEW", _context.ResultsStorage.ReadString("SELECT group_concat(PlateId) FROM ProcessResults;"));
            Assert.Equal("new", _context.ImagesStorage.ReadString("SELECT group_concat(DISTINCT ProcessResultGUID) FROM Images;"));
        }

        [Fact]
        public void Worksheet_ExportedToXlsxImportsBackAndIsStoredUnderItsName()
        {
            _context.CurrentUser = new User { Id = 7 };
            DataSet plates = new DataSet("data");
            plates.Tables.Add(WorksheetContext.GetTableWorksheet());
            plates.Tables["worksheet"].Rows.Add("P-001", "Penicillin", 35.5);
            plates.Tables["worksheet"].Rows.Add("P-002", "Ampicillin", DBNull.Value);
            string file = Path.Combine(_folder, "Morning.xlsx");
            _context.WorksheetContext.WorksheetData = plates;
            _context.WorksheetContext.WriteToFile(file);

            // The file is a workbook any reader takes: its first sheet holds the plates.
            using (FileStream stream = File.OpenRead(file))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                Assert.True(reader.Read());
                Assert.Equal("Plate_Id", reader.GetString(0));
            }

            _context.WorksheetContext.GetWorksheetDataFromFile(file);
            _context.WorksheetContext.SaveWorksheetDataToDataBase();
            DataTable stored = _context.WorksheetContext.GetWorksheetDataFromDataBase("Morning").Tables["worksheet"];

            Assert.Equal(new[] { "P-001|Penicillin|35.5", "P-002|Ampicillin|" },
                stored.Rows.Cast<DataRow>().Select(r => r["Plate_Id"] + "|" + r["Recipe_Name"] + "|" + r["Threshold"]).OrderBy(s => s));
            Assert.Equal("7", _context.SettingsStorage.ReadString("SELECT DISTINCT CreatedBy FROM Worksheets WHERE name = 'Morning';"));
        }

        [Fact]
        public void Worksheet_CsvImportTakesTheAlternateHeaders()
        {
            string separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            string file = Path.Combine(_folder, "Remote.csv");
            File.WriteAllText(file, string.Join(separator, "PlateIdentifier", "PlateOperation") + "\r\n" +
                string.Join(separator, " P-9 ", "Penicillin") + "\n");

            _context.WorksheetContext.GetWorksheetDataFromFile(file);

            DataTable plates = _context.WorksheetContext.WorksheetData.Tables["worksheet"];
            Assert.Equal("Remote", _context.WorksheetContext.WorksheetName);
            Assert.Single(plates.Rows);
            Assert.Equal("P-9", plates.Rows[0]["Plate_Id"]);
            Assert.Equal("Penicillin", plates.Rows[0]["Recipe_Name"]);
        }

        /// <summary>
        /// The main window's own code without its constructor, which opens and upgrades the data
        /// folder's databases: a Halos left unconstructed (and so never finalized), with the
        /// fields that code uses set by name.
        /// </summary>
        internal static global::Halos.Halos MainWindow(params (string Field, object Value)[] fields)
        {
            global::Halos.Halos window = (global::Halos.Halos)FormatterServices.GetUninitializedObject(typeof(global::Halos.Halos));
            GC.SuppressFinalize(window);
            foreach ((string field, object value) in fields)
                typeof(global::Halos.Halos).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, value);
            return window;
        }

        /// <summary>
        /// Runs one of the main window's private methods.
        /// </summary>
        internal static void Run(global::Halos.Halos window, string method)
        {
            typeof(global::Halos.Halos).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
        }

        /// <summary>
        /// While open runs, the first modal dialog that shows on this thread (not another test's)
        /// gets the user's choice, then OK.
        /// </summary>
        internal static void AnswerDialog(Action open, Action<Form> choose)
        {
            using (Timer user = new Timer { Interval = 20 })
            {
                user.Tick += (sender, e) =>
                {
                    Form dialog;
                    try
                    {
                        dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !f.InvokeRequired);
                    }
                    catch (InvalidOperationException)
                    {
                        // Another test's window opened or closed meanwhile: look again on the next tick.
                        return;
                    }
                    if (dialog == null)
                        return;
                    user.Stop();
                    choose(dialog);
                    ((IButtonControl)dialog.AcceptButton).PerformClick();
                };
                user.Start();
                open();
            }
        }

        /// <summary>
        /// A left click on the drop-down button of the column's header, as the grid raises it; the
        /// filter dialog it opens gets the user's choice, then OK.
        /// </summary>
        private static void FilterFromHeader(DataGridView grid, string column, Action<Form> choose)
        {
            DataGridViewColumn header = grid.Columns[column];
            AnswerDialog(() => typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid,
                new object[] { new DataGridViewCellMouseEventArgs(header.Index, -1, header.Width - 8, 4, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) }), choose);
        }

        private static ComboBox Box(Form dialog, string name)
        {
            return (ComboBox)dialog.Controls[name];
        }

        [Fact]
        public void ColumnFilters_FromTheHeaderDialogsNarrowTheGrid_AndAnEmptyOperatorClearsOne()
        {
            AddResult("a", "P-001", new DateTime(2024, 3, 1, 10, 0, 0), false, 12.5);
            AddResult("b", "P-002", new DateTime(2024, 3, 5, 10, 0, 0), false, 20);
            AddResult("c", "P-003", new DateTime(2024, 3, 9, 10, 0, 0), false, 30);
            AddResult("d", "Q-004", new DateTime(2024, 3, 9, 11, 0, 0), false, 12.5);
            AddResult("e", "P-005", new DateTime(2024, 3, 1, 18, 0, 0), false, 20);
            _context.RefreshDataToShow();
            DataTable table = _context.ElementsToShow;
            Func<IEnumerable<string>> shown = () => table.DefaultView.Cast<DataRowView>().Select(r => (string)r["PlateId"]).OrderBy(p => p);
            string reopenedOperator = null, reopenedValue = null, emptyBeginsOperator = null;

            using (Form window = new Form { Size = new Size(900, 300) })
            using (DataGridView grid = new DataGridView { Dock = DockStyle.Fill })
            {
                window.Controls.Add(grid);
                window.Show();
                // The main window sets up its grid with a filter header on every column, whose
                // changes it joins into the shown rows' filter (DataGridFilterHasChanged).
                Run(MainWindow(("_context", _context), ("dgvDataView", grid)), "SetVisualStyleToResultsViews");
                // Headers take clicks once painted.
                using (Bitmap screen = new Bitmap(grid.Width, grid.Height))
                    grid.DrawToBitmap(screen, new Rectangle(Point.Empty, screen.Size));

                FilterFromHeader(grid, "PlateId", dialog =>
                {
                    Box(dialog, "comboBoxOperator1").SelectedItem = Properties.Resources.Begins;
                    Box(dialog, "comboBoxValue1").Text = "P-";
                });
                Assert.Equal(new[] { "P-001", "P-002", "P-003", "P-005" }, shown());

                // After the first date, "greater than" means after that whole day.
                FilterFromHeader(grid, "CreationTime", dialog =>
                {
                    ComboBox value = Box(dialog, "comboBoxValue1");
                    value.Text = value.GetItemText(value.Items[0]);
                    Box(dialog, "comboBoxOperator1").SelectedItem = ">";
                });
                Assert.Equal(new[] { "P-002", "P-003" }, shown());

                FilterFromHeader(grid, "D01", dialog =>
                {
                    Box(dialog, "comboBoxOperator1").SelectedItem = "<";
                    Box(dialog, "comboBoxValue1").SelectedItem = 30.0.ToString("0.00");
                });
                Assert.Equal(new[] { "P-002" }, shown());

                // The dialog opens on the column's filter; the empty operator drops it.
                FilterFromHeader(grid, "PlateId", dialog =>
                {
                    reopenedOperator = (string)Box(dialog, "comboBoxOperator1").SelectedItem;
                    reopenedValue = Box(dialog, "comboBoxValue1").Text;
                    Box(dialog, "comboBoxOperator1").SelectedItem = string.Empty;
                });
                Assert.Equal(new[] { "P-002", "Q-004" }, shown());

                // Begins with no text opens again as it was chosen.
                FilterFromHeader(grid, "PlateId", dialog => Box(dialog, "comboBoxOperator1").SelectedItem = Properties.Resources.Begins);
                FilterFromHeader(grid, "PlateId", dialog => emptyBeginsOperator = (string)Box(dialog, "comboBoxOperator1").SelectedItem);
            }

            Assert.Equal(Properties.Resources.Begins, reopenedOperator);
            Assert.Equal("P-", reopenedValue);
            Assert.Equal(Properties.Resources.Begins, emptyBeginsOperator);
        }

        [Fact]
        public void ExportWithImages_WritesTheCapturedImageAndItWithTheOverlayStretchedOver()
        {
            // The overlay is half the size, as the scaled image is: blue on its right half.
            Bitmap captured = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(captured))
                g.Clear(Color.Red);
            Bitmap overlay = new Bitmap(8, 8);
            using (Graphics g = Graphics.FromImage(overlay))
                g.FillRectangle(Brushes.Blue, 4, 0, 4, 8);
            AddResult("g-1", "P-001", new DateTime(2024, 3, 1), true, 12.5, captured, overlay);
            AddResult("g-2", "P-002", new DateTime(2024, 3, 1), false);
            // The main window names the folder after the exported file, ending it with a backslash.
            string folder = Path.Combine(_folder, "Export_Images");

            _context.ExportProcessResultImages("g-1", folder + "\\");
            _context.ExportProcessResultImages("g-2", folder + "\\");

            Assert.Equal(new[] { "g-1_Captured.png", "g-1_Processed.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
            using (Bitmap processed = new Bitmap(Path.Combine(folder, "g-1_Processed.png")))
            {
                Assert.Equal(Color.Red.ToArgb(), processed.GetPixel(3, 8).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), processed.GetPixel(13, 8).ToArgb());
            }
        }

        [Fact]
        public void AuditTrail_DateRangeKeepsWholeDaysAndOnlySessionsClosedInsideIt()
        {
            HalosContext.Execute(_context.SettingsStorage, TestDatabases.Users + "INSERT INTO Users(Id, Name) VALUES(1, 'Operator');");
            HalosContext.Execute(_context.ResultsStorage,
                "CREATE TABLE Session(UserId INTEGER, UserGUID TEXT, StartTime DATETIME, UTCStartTime DATETIME, EndTime DATETIME, UTCEndTime DATETIME);" +
                "CREATE TABLE FailedLogins(UserName TEXT, CreatedTime DATETIME, UTCCreatedTime DATETIME);" +
                "INSERT INTO Session(UserId, StartTime, EndTime) VALUES(1, '2024-02-29 09:00:00', '2024-02-29 10:00:00'), (1, '2024-03-01 09:00:00', '2024-03-01 10:00:00')," +
                "(1, '2024-03-02 23:00:00', '2024-03-03 01:00:00'), (1, '2024-03-02 08:00:00', NULL);" +
                "INSERT INTO FailedLogins VALUES('Operator', '2024-02-29 23:59:00', '2024-02-29 22:59:00'), ('Operator', '2024-03-02 18:00:00', '2024-03-02 17:00:00')," +
                "('Operator', '2024-03-03 00:00:00', '2024-03-02 23:00:00');");
            AuditTrail_ModelView audit = new AuditTrail_ModelView(_context.SettingsStorage, _context.ResultsStorage);

            // As the window's date pickers set the range; the time of day is dropped.
            audit.DtFrom = new DateTime(2024, 3, 1, 15, 30, 0);
            audit.DtTo = new DateTime(2024, 3, 2, 8, 0, 0);

            DataTable sessions = audit.Report("sesions");
            Assert.Equal(new[] { new DateTime(2024, 3, 1, 9, 0, 0) }, sessions.Rows.Cast<DataRow>().Select(r => r.Field<DateTime>("StartTime")));
            Assert.Equal("Operator", sessions.Rows[0]["User"]);
            Assert.Equal(new[] { new DateTime(2024, 3, 2, 18, 0, 0) }, audit.Report("failedLogins").Rows.Cast<DataRow>().Select(r => r.Field<DateTime>("CreatedTime")));
        }
    }
}
