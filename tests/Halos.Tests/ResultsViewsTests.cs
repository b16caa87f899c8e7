using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ExcelDataReader;
using FenriLor;
using Halos.Data;
using Halos.UserControls.ModelViews;
using Xunit;

namespace Halos.Tests
{
    // Jobs 11 (worksheets), 14 (views), 15 (custom views), 17 (Excel export) and 19 (purge).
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

        private void AddResult(string guid, string plateId, DateTime created, bool withImages)
        {
            HalosContext.Execute(_context.ResultsStorage, "INSERT INTO ProcessResults(GUID, PlateId, CreationTime, D01) VALUES(@g, @p, @c, 12.5);",
                new SQLiteParameter("@g", guid), new SQLiteParameter("@p", plateId), new SQLiteParameter("@c", created));
            if (!withImages)
                return;
            foreach (string type in new[] { "Captured", "ResultsProcess" })
            {
                using (Bitmap bitmap = new Bitmap(8, 8))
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
    }
}
