using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Halos.Data;
using Halos.Pharmacopoeia;
using Halos.PrintingForms;
using Halos.UserControls.AuxiliaryForms;
using Xunit;

namespace Halos.Tests
{
    // Result, reviewed and table reports from the shipped templates, and the antibiotic potency
    // test from its steps to the APT tables and the APT report.
    public class PrintingAptTests : IDisposable
    {
        private readonly string _folder = TestDatabases.NewFolder(nameof(PrintingAptTests));
        private readonly StorageSQLite _results;
        private readonly StorageSQLite _images;

        public PrintingAptTests()
        {
            _results = TestDatabases.Storage(_folder, "Results",
                "CREATE TABLE ProcessResults(Id INTEGER PRIMARY KEY, GUID TEXT, PlateId TEXT, Comment TEXT, CreationTime DATETIME, Threshold REAL, UserName TEXT, RecipeName TEXT, ResultsGroup INTEGER, CapturedImage TEXT," +
                " D01 REAL, D02 REAL, D03 REAL, D04 REAL, D05 REAL, D06 REAL, D07 REAL, D08 REAL);" +
                "CREATE TABLE ResultsGroup(Id INTEGER PRIMARY KEY, Name TEXT);" +
                "INSERT INTO ResultsGroup VALUES(0, 'Default group');");
            _images = TestDatabases.Storage(_folder, "Images", TestDatabases.Images);
        }

        public void Dispose()
        {
            TestDatabases.Delete(_folder);
        }

        private static string Template(string name)
        {
            // The templates the program ships are copied beside the test assembly (not its shadow copy).
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(PrintingAptTests).Assembly.CodeBase).LocalPath), name);
        }

        private void AddResult(int id, string plateId, params double[] diameters)
        {
            HalosContext.Execute(_results, "INSERT INTO ProcessResults(Id, GUID, PlateId, Comment, CreationTime, Threshold, UserName, RecipeName, ResultsGroup, D01, D02, D03, D04, D05, D06) " +
                "VALUES(@id, @guid, @plate, 'stored comment', '2026-01-02 10:00:00', 120, 'Admin', 'Recipe A', 0, @d1, @d2, @d3, @d4, @d5, @d6);",
                new SQLiteParameter("@id", id), new SQLiteParameter("@guid", "result-" + id), new SQLiteParameter("@plate", plateId),
                new SQLiteParameter("@d1", diameters[0]), new SQLiteParameter("@d2", diameters[1]), new SQLiteParameter("@d3", diameters[2]),
                new SQLiteParameter("@d4", diameters[3]), new SQLiteParameter("@d5", diameters[4]), new SQLiteParameter("@d6", diameters[5]));
        }

        /// <summary>
        /// Prints on bitmaps of a hundredth of an inch a pixel, keeping a picture of each page. As
        /// Mono's printer does, one Graphics draws the whole document, so what a page leaves set on
        /// it (page unit, clip) is still set on the next.
        /// </summary>
        private class PagesPrintController : PrintController
        {
            private Bitmap _sheet;
            private Graphics _graphics;
            public readonly List<Bitmap> Pages = new List<Bitmap>();

            public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
            {
                if (_graphics == null)
                {
                    _sheet = new Bitmap(e.PageBounds.Width, e.PageBounds.Height);
                    _sheet.SetResolution(100, 100);
                    _graphics = Graphics.FromImage(_sheet);
                }
                return _graphics;
            }

            public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
            {
                Pages.Add(new Bitmap(_sheet));
                GraphicsState state = _graphics.Save();
                _graphics.ResetClip();
                _graphics.Clear(Color.Transparent);
                _graphics.Restore(state);
            }
        }

        /// <summary>
        /// Prints the forms as the program does, ReportPrinter's print dialog answered with OK, on
        /// bitmaps; gives the pages.
        /// </summary>
        private List<Bitmap> Print(params DrawableForm[] forms)
        {
            ReportPrinter printer = new ReportPrinter(new HalosContext(null, _results, _images, null));
            PagesPrintController pages = new PagesPrintController();
            ResultsViewsTests.AnswerDialog(() => printer.PrintReport(null, "Report", forms.ToList()), dialog =>
            {
                ((PrintDocument)typeof(ReportPrinter).GetField("_printDocument", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(printer)).PrintController = pages;
            });
            return pages.Pages;
        }

        /// <summary>
        /// Whether anything is drawn in the area of the page.
        /// </summary>
        private static bool Ink(Bitmap page, Rectangle area)
        {
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (page.GetPixel(x, y).A != 0)
                        return true;
            return false;
        }

        [Fact]
        public void ResultReport_PrintsPlateDataDiametersAndImageOfTheStoredResult()
        {
            AddResult(7, "PLATE-7", 21.234, 22.5, 20.9, 19.876, 21, 22.1);
            foreach (string type in new[] { "Captured", "ResultsProcess" })
            {
                using (Bitmap bitmap = new Bitmap(40, 40))
                using (MemoryStream png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    HalosContext.Execute(_images, "INSERT INTO Images(GUID, ProcessResultGUID, ImageType, Image) VALUES(@g, 'result-7', @t, @i);",
                        new SQLiteParameter("@g", Guid.NewGuid().ToString()), new SQLiteParameter("@t", type), new SQLiteParameter("@i", png.ToArray()));
                }
            }
            // The replacements Halos.PrintReport builds for a row with every field ticked.
            Dictionary<string, string> replacements = new Dictionary<string, string>
            {
                { "{Id}", "7" }, { "{HaloMeasurementLabel}", "Halo measurement" }, { "{PrintedByText}", "Printed by:  Admin" },
                { "{ReportTitleText}", "Report" }, { "{DocumentNumberLabel}", "Document number" }, { "{DocumentNumberText}", "" },
                { "{OperatorLabel}", "Operator" }, { "{OperatorText}", "Signature / date" }, { "{SupervisorLabel}", "Supervisor" }, { "{SupervisorText}", "Signature / date" },
                { "{PropertiesData}", "ProcessResults.PlateId AS 'Plate ID:', ResultsGroup.Name AS 'Result group:'" },
                { "{InputValuesText}", "'Threshold: ' || Threshold AS 'Input values'" }, { "{CommentText}", "Comment AS 'Comment'" },
                { "{DiametersText}", "D01 AS 'D1', D02 AS 'D2'" }, { "{ht_D01}", "D1" }, { "{ht_D02}", "D2" }, { "{ProcessedImageLabel}", "Processed image" }
            };

            DrawableForm form = DrawableFormReader.GetDrawableForm(Template("PrintRevReportForm.xml"), _results, replacements);

            List<IDrawable> contents = ((DrawableComposite)form.Contents).contents.ToList();
            Assert.Contains(new KeyValuePair<string, string>("Plate ID:", "PLATE-7"), contents.OfType<DrawableProperties>().First().Properties);
            Assert.Contains(new KeyValuePair<string, string>("Input values", "Threshold: 120.0"), contents.OfType<DrawableProperties>().ElementAt(1).Properties);
            DrawableTable diameters = contents.OfType<DrawableTable>().First();
            Assert.Equal(new[] { "D1", "D2" }, diameters.Headers);
            Assert.Equal(new[] { "21.23", "22.50" }, diameters.Rows.Single());
            Assert.Equal("result-7", contents.OfType<DrawableBitmap>().Single().FileName);
            Assert.Equal("Operator: Signature / date", contents.OfType<DrawableTable>().Last().Headers[1]);
            Assert.Single(Print(form));
            Assert.NotNull(contents.OfType<DrawableBitmap>().Single().Bitmap);
        }

        [Fact]
        public void ResultReport_WithDiametersAndInputValuesUnticked_LeavesThemOut()
        {
            AddResult(3, "PLATE-3", 1, 2, 3, 4, 5, 6);
            Dictionary<string, string> replacements = new Dictionary<string, string>
            {
                { "{Id}", "3" }, { "{PropertiesData}", "ProcessResults.PlateId AS 'Plate ID:'" }, { "{CommentText}", "Comment AS 'Comment'" },
                { "{InputValuesText}", "" }, { "{DiametersText}", "" }
            };

            DrawableForm form = DrawableFormReader.GetDrawableForm(Template("PrintReportForm.xml"), _results, replacements);

            List<IDrawable> contents = ((DrawableComposite)form.Contents).contents.ToList();
            Assert.Equal(2, contents.OfType<DrawableProperties>().First().Properties.Count);
            Assert.Empty(contents.OfType<DrawableProperties>().ElementAt(1).Properties);
            Assert.Empty(contents.OfType<DrawableTable>().Single().Headers);
        }

        [Fact]
        public void TableReport_FillsEveryRowAndContinuesPastMaxHeightOnTheNextPage()
        {
            DataTable data = new DataTable("Data");
            data.Columns.Add("Plate ID");
            data.Columns.Add("D01", typeof(double));
            for (int i = 0; i < 40; i++)
                data.Rows.Add("P" + i, 20 + i);

            DrawableForm form = DrawableFormReader.GetDrawableForm(Template("PrintTableForm.xml"), data,
                new Dictionary<string, string> { { "{ReportName}", "Table report" }, { "{PrintedByText}", "Printed by: Admin" }, { "{TableCaption}", "History" } });

            DrawableTable table = (DrawableTable)((DrawableComposite)form.Contents).contents.Single();
            Assert.Equal(new[] { "Plate ID", "D01" }, table.Headers);
            Assert.Equal(new[] { "P39", "59" }, table.Rows[39]);
            using (Bitmap page = new Bitmap(1169, 827))
            using (Graphics graphics = Graphics.FromImage(page))
            {
                graphics.PageUnit = GraphicsUnit.Millimeter;
                // 166 mm hold the 6 mm header and 32 rows of 5 mm: the page is full.
                Assert.False(form.Draw(graphics));
                Assert.Equal(22 + 6 + 32 * 5, table.LastDrawnY, 3);
                Assert.True(form.Draw(graphics));
                Assert.Equal(22 + 6 + 8 * 5, table.LastDrawnY, 3);
            }
        }

        [Fact]
        public void MultiPageReport_PrintsEveryPageFromItsMarginsLikeTheFirst()
        {
            DataTable data = new DataTable("Data");
            data.Columns.Add("Plate ID");
            for (int i = 0; i < 40; i++)
                data.Rows.Add("P" + i);

            List<Bitmap> pages = Print(DrawableFormReader.GetDrawableForm(Template("PrintTableForm.xml"), data, new Dictionary<string, string>()));

            // Each page has the table's head row 22 mm down, between the margins (39 hundredths of
            // an inch) and 39 mm.
            Assert.Equal(2, pages.Count);
            Rectangle corner = new Rectangle(39, 39, 154 - 39, 154 - 39);
            Assert.All(pages, page => Assert.True(Ink(page, corner)));
        }

        private static Plate NewPlate(int id, double reference, double sample)
        {
            return new Plate { Id = id, GUID = "result-" + id, Diameters = new[] { reference, sample, reference, sample, reference, sample } };
        }

        /// <summary>
        /// A repaint of a band across the lower part of the step's chart, as when a window over it
        /// moves away, draws that band of the whole chart.
        /// </summary>
        private static void BandRepaintMatchesWholeChart(Form step)
        {
            Control panel = step.Controls.Find("panel1", true).Single();
            MethodInfo paint = step.GetType().GetMethod("panel1_Paint", BindingFlags.NonPublic | BindingFlags.Instance);
            Rectangle band = new Rectangle(0, panel.Height * 3 / 4, panel.Width, 20);
            Bitmap whole = new Bitmap(panel.Width, panel.Height), part = new Bitmap(panel.Width, panel.Height);
            using (Graphics g = Graphics.FromImage(whole))
                paint.Invoke(step, new object[] { panel, new PaintEventArgs(g, panel.ClientRectangle) });
            using (Graphics g = Graphics.FromImage(part))
            {
                g.SetClip(band);
                paint.Invoke(step, new object[] { panel, new PaintEventArgs(g, band) });
            }
            Assert.True(Ink(whole, band));
            for (int x = band.Left; x < band.Right; x++)
                for (int y = band.Top; y < band.Bottom; y++)
                    Assert.Equal(whole.GetPixel(x, y), part.GetPixel(x, y));
        }

        [Fact]
        public void PotencyTest_ComputesFittingLineAndPotency_SavesThemAndPrintsTheAptReport()
        {
            HalosContext.Execute(_results,
                "CREATE TABLE APT_TestLayout(Id INTEGER Not Null Primary Key, Name TEXT Not Null, Comment_01 TEXT Not Null, Comment_02 TEXT Not Null, Comment_03 TEXT Not Null, NRepetitions INTEGER Not Null, NUnknown INTEGER Not Null, RefPosition INTEGER Not Null," +
                " TimeStamp DateTime Not null Default '2010-01-01', UserName String Not Null Default 'Administrator', Pharma String Not Null Default 'USP-81', GraphicsResults BLOBL Default null);" +
                "CREATE TABLE APT_StandardSet(Id INTEGER Not Null Primary Key, TestLayoutId INTEGER, StandardId TEXT Not Null, Concentration REAL Not Null, IsReference BOOLEAN Not Null);" +
                "CREATE TABLE APT_StandardAssignation(Id INTEGER Not Null Primary Key, StandardSetId INTEGER, Repetition INTEGER Not Null, ProcessResults INTEGER Not Null);" +
                "CREATE TABLE APT_StandardsInvalidations(Id INTEGER Not Null Primary Key, StandardAssignationId INTEGER, DiameterPosition INTEGER);" +
                "CREATE TABLE APT_StandardResults(Id INTEGER Not Null Primary Key, StandardSetId INTEGER, Mean REAL, SD REAL, PercentRSD REAL, Mean_Sample REAL, SD_Sample REAL, PercentRSD_Sample REAL, Corrected_Mean REAL);" +
                "CREATE TABLE APT_FittingLine(Id INTEGER Not Null Primary Key, TestLayoutId INTEGER, Beta0 REAL, Beta1 REAL, CorrelationCoefficient REAL, CorrectionPoint REAL);" +
                "CREATE TABLE APT_UnknownSet(Id INTEGER Not Null Primary Key, TestLayoutId INTEGER, Name TEXT);" +
                "CREATE TABLE APT_UnknownAssignation(Id INTEGER Not Null Primary Key, UnknownId INTEGER, ProcessResults INTEGER Not Null, Repetition INTEGER);" +
                "CREATE TABLE APT_UnknownsInvalidations(Id INTEGER Not Null Primary Key, UnknownAssignationId INTEGER, DiameterPosition INTEGER);" +
                "CREATE TABLE APT_UnknownResults(Id INTEGER Not Null Primary Key, UnknownSetId INTEGER, Mean REAL, SD REAL, PercentRSD REAL, Mean_Sample REAL, SD_Sample REAL, PercentRSD_Sample REAL, Corrected_Mean REAL, LNU REAL, CU REAL, EqPotency REAL);");
            // Three standards (S3 the reference) and one unknown at 2 repetitions, reference zones
            // odd: S2 at 2 units, S4 at 8, reference 4.
            global::Halos.Pharmacopoeia.Pharmacopoeia test = new global::Halos.Pharmacopoeia.Pharmacopoeia();
            test.Definition.TestName = "Potency";
            test.Definition.UserName = "Admin";
            test.Definition.Pharma = "USP-81";
            test.Definition.Repetitions = 2;
            test.Definition.RefConcentration = 4;
            test.Definition.Samples = new List<Sample>
            {
                new Sample { Id = "S2", Concentration = 2, ReferenceName = "S3" },
                new Sample { Id = "S3", Concentration = 4, IsReference = true, ReferenceName = "S3" },
                new Sample { Id = "S4", Concentration = 8, ReferenceName = "S3" }
            };
            test.Definition.Unknown = new List<Sample> { new Sample { Id = "U1", ReferenceName = "S3" } };
            using (AntibioticPotencyTest_PlateAssignment plates = new AntibioticPotencyTest_PlateAssignment(_results, _images))
                plates.SetPharmacopoeia(test);
            Assert.Null(test.Definition.Samples[1].Plates);
            test.Definition.Samples[0].Plates[0] = NewPlate(1, 20, 16);
            test.Definition.Samples[0].Plates[1] = NewPlate(2, 20, 16.2);
            test.Definition.Samples[2].Plates[0] = NewPlate(3, 20.4, 22);
            test.Definition.Samples[2].Plates[1] = NewPlate(4, 20.4, 22.2);
            test.Definition.Unknown[0].Plates[0] = NewPlate(5, 20.2, 20);
            test.Definition.Unknown[0].Plates[1] = NewPlate(6, 20.2, 20);

            using (new AntibioticPotencyTest_StandardResults(test)) { }
            // Correction point: mean of the standards' reference zones (20 and 20.4). The fit runs
            // through (ln 2, 16.3), (ln 8, 21.9) and the reference (ln 4, 20.2).
            Assert.Equal(20.2, test.CorrectionPoint, 9);
            Assert.Equal(16.1, test.Definition.Samples[0].Mean_sample, 9);
            Assert.Equal(0.10954, test.Definition.Samples[0].Sd_sample, 5);
            Assert.Equal(13.866667, test.Beta[0], 5);
            Assert.Equal(4.039546, test.Beta[1], 5);
            Assert.Equal(0.975229, test.Correlation, 5);
            using (AntibioticPotencyTest_UnknownResults unknowns = new AntibioticPotencyTest_UnknownResults())
            {
                unknowns.SetPharmacopoeia(test);
                BandRepaintMatchesWholeChart(unknowns);
            }
            // ln C = (20 - 13.8667) / 4.0395 = 1.518; C = 4.565; 100 * C / 4 = 114.1 %.
            DataRow potency = test.UnknownResultsTable.Rows.Cast<DataRow>().Single();
            Assert.Equal(1.518, (double)potency["LnU"], 3);
            Assert.Equal(114.1, (double)potency["Equ.Potency"], 1);

            test.GraphicsResults = new Bitmap(120, 60);
            Assert.True(new PharmacopeaWritter_SQLite().Write(test, _results));
            Assert.Equal("4", _results.ReadString("SELECT COUNT(*) FROM APT_StandardAssignation;"));
            Assert.Equal(114.114, double.Parse(_results.ReadString("SELECT EqPotency FROM APT_UnknownResults;"), System.Globalization.CultureInfo.InvariantCulture), 3);

            string id = _results.ReadString("SELECT Id FROM APT_TestLayout;");
            DrawableForm report = DrawableFormReader.GetDrawableForm(Template("APT_Report.xml"), _results, new Dictionary<string, string>
            {
                { "{Id}", id }, { "{AntibioticPotencyTestLabel}", "Antibiotic potency test" }, { "{PrintedByText}", "Printed by: Admin" },
                { "{Pharma}", "Pharmacopoeia" }, { "{Name}", "Name" }, { "{TimeStamp}", "Created" }, { "{UserName}", "User" },
                { "{Comment_01}", "Comment 1" }, { "{Comment_02}", "Comment 2" }, { "{Comment_03}", "Comment 3" }
            });
            List<IDrawable> contents = ((DrawableComposite)report.Contents).contents.ToList();
            Assert.Contains(new KeyValuePair<string, string>("Pharmacopoeia", "USP-81"), contents.OfType<DrawableProperties>().First().Properties);
            Assert.Equal(3, contents.OfType<DrawableTable>().First().Rows.Count);
            Assert.Equal("114.1", contents.OfType<DrawableTable>().Last().Rows.Single().Last());
            Assert.Single(Print(report));
            Assert.NotNull(contents.OfType<DrawableBitmap>().Single().Bitmap);

            using (AntibioticPotencyTest_Summary summary = new AntibioticPotencyTest_Summary(_images))
            {
                summary.SetPharmacopoeia(test);
                BandRepaintMatchesWholeChart(summary);

                // Saving where the APT tables are missing shows the failure and keeps the summary open.
                string shown = null;
                ResultsViewsTests.AnswerDialog(() => typeof(AntibioticPotencyTest_Summary).GetMethod("btnSave_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(summary, new object[] { null, EventArgs.Empty }),
                    dialog => shown = dialog.Text);
                Assert.NotNull(shown);
                Assert.Equal(DialogResult.None, summary.DialogResult);
            }
        }
    }
}
