/*
 * Exports selected grid rows to a file and upgrades the image, result and settings SQLite
 * databases held by _context, one schema step per call. Export takes the format from the save
 * dialog's filter index. For Excel it rebuilds the visible cells of the selected rows as a typed
 * DataTable, then writes headers and values in two bulk range assignments through the Excel COM
 * server. For the two text formats it writes the text already held in the DataObject. Each
 * Update*Storage method reads the stored version, runs only the next step's script, records the
 * new version and returns true. Reaching the newest schema therefore takes repeated calls until
 * one returns false.
 */
namespace Halos
{
    using System;
    using System.Collections.Concurrent;
    using System.Data;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Runtime.Serialization.Json;
    using System.Runtime.Versioning;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Represents HALOS main form.
    /// </summary>
    public partial class Halos : Form
    {
        /// <summary>
        /// Exports the data available in <paramref name="dataObject"/> based on the filter used by the user.
        /// </summary>
        /// <param name="dataObject">The <see cref="T:System.Windows.Forms.DataObject"/> that contains the data to be exported.</param>
        /// <param name="rows">The <see cref="T:System.Windows.Forms.DataGridViewSelectedRowCollection"/> to be exported.</param>
        /// <returns>A System.String with the file path exported; otherwise, null.</returns>
        private string Export(DataObject dataObject, DataGridViewSelectedRowCollection rows)
        {
            // Stays null unless the user confirms the dialog and the chosen writer finishes, so
            // callers can test the result for null to know whether a file was produced.
            string path = null;
            // Checked before any dialog is shown, so a null argument never leaves a half-completed
            // save behind.
            if (dataObject == null)
                throw new ArgumentNullException(nameof(dataObject));
            // FilterIndex is one-based and the switch below maps 1 to Excel, 2 to list-separated
            // text and 3 to plain text, so the order of the entries in FileTypes must match that
            // mapping; reordering them changes which writer runs. OverwritePrompt makes the user
            // confirm replacing an existing file before anything is written.
            SaveFileDialog sfd = new SaveFileDialog
            {
                FileName = "ExportedData",
                Filter = string.Join("|", FileTypes),
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                OverwritePrompt = true,
                RestoreDirectory = true,
                Title = Properties.Resources.Export
            };
            // Cancelling the dialog skips all writing and returns the still-null path.
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                path = sfd.FileName;
                try
                {
                    // An index outside 1 to 3 writes nothing, yet the chosen path is still
                    // returned as if exported.
                    switch (sfd.FilterIndex)
                    {
                        case 1:
                            Microsoft.Office.Interop.Excel.Application excelApp;
                            // Creating the COM Application is the first point where a missing
                            // Excel installation shows up. The catch turns that into an
                            // information message and returns null before any file is touched.
                            try
                            {
                                excelApp = new Microsoft.Office.Interop.Excel.Application();
                            }
                            catch (Exception)
                            {
                                MessageBox.Show(Properties.Resources.MicrosoftExcelIsNeeded, Application.ProductName, MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                                return null;
                            }

                            // A fresh workbook plus a newly inserted worksheet; the data goes only
                            // into this new sheet, which becomes the active one.
                            Microsoft.Office.Interop.Excel.Workbook workbook = excelApp.Workbooks.Add();
                            Microsoft.Office.Interop.Excel.Worksheet worksheet = workbook.Worksheets.Add();
                            // Staging table that gives every exported column a name and a .NET
                            // type, so the writer below can tell which columns hold DateTime
                            // values.
                            DataTable exportedData = new DataTable("ExportedData");
                            // Rows are taken in the order the selected-row collection yields them.
                            // This is the only branch that reads rows; the two text branches use
                            // only dataObject.
                            for (int i = 0; i < rows.Count; i++)
                            {
                                DataRow dataRow = exportedData.NewRow();
                                DataGridViewRow gridRow = rows[i];
                                for (int j = 0; j < gridRow.Cells.Count; j++)
                                {
                                    DataGridViewCell cell = gridRow.Cells[j];
                                    // Hidden columns are skipped both when columns are created and
                                    // when values are copied, so the sheet shows only what the
                                    // user can see.
                                    if (!cell.OwningColumn.Visible)
                                        continue;
                                    // The schema is built only while handling the first row. This
                                    // works because every row of one grid has the same columns in
                                    // the same order, so later rows find each header already
                                    // present.
                                    if (i == 0)
                                        exportedData.Columns.Add(cell.OwningColumn.HeaderText, cell.OwningColumn.ValueType);
                                    // Values are matched by header text rather than by cell index,
                                    // because skipping hidden cells makes the two indexes drift
                                    // apart. For example, with column 1 hidden, grid cell 2 lands
                                    // in table column 1.
                                    dataRow[cell.OwningColumn.HeaderText] = cell.Value;
                                }
                                
                                // Each row is appended after all its visible cells are set, so a
                                // failure part way through a row never leaves a partial row in the
                                // table.
                                exportedData.Rows.Add(dataRow);
                            }

                            // The top-left-most cell in the worksheet.
                            Microsoft.Office.Interop.Excel.Range topLeft = worksheet.Cells[1, 1];
                            // The bottom-right-most cell in the worksheet.
                            Microsoft.Office.Interop.Excel.Range bottomRight = worksheet.Cells[1, exportedData.Columns.Count];
                            // The target range to which the headers should be transferred in bulk.
                            Microsoft.Office.Interop.Excel.Range target = worksheet.Range[topLeft, bottomRight];
                            // A 1 by N array is assigned to a 1 by N range in one call. Writing
                            // through a single COM round trip is much faster than setting each
                            // header cell on its own.
                            object[,] arrHeader = new object[1, exportedData.Columns.Count];
                            for (int i = 0; i < exportedData.Columns.Count; i++)
                            {
                                // Column i of the table goes to sheet column i + 1, because the
                                // array is zero-based and the range starts at column A.
                                arrHeader[0, i] = exportedData.Columns[i].ColumnName;
                            }

                            // Transfers the headers to the worksheet in bulk using an object array via Range.Value2.
                            target.Value2 = arrHeader;
                            // The rows are exported only in case there are records in them.
                            if (exportedData.Rows.Count > 0)
                            {
                                // The top-left-most cell in the worksheet.
                                topLeft = worksheet.Cells[2, 1];
                                // The bottom-right-most cell in the worksheet.
                                bottomRight = worksheet.Cells[exportedData.Rows.Count + 1, exportedData.Columns.Count];
                                // The target range to which the records should be transferred in bulk.
                                target = worksheet.Range[topLeft, bottomRight];
                                // The array has one entry per table cell and fills the range from
                                // row 2, under the header, to row count + 1. With 3 rows and 4
                                // columns that range is A2:D4, an exact match for the 3 by 4
                                // array.
                                object[,] arrRecord = new object[exportedData.Rows.Count, exportedData.Columns.Count];
                                for (int i = 0; i < exportedData.Rows.Count; i++)
                                {
                                    for (int j = 0; j < exportedData.Columns.Count; j++)
                                    {
                                        // Empty cells reach the array as DBNull values from the
                                        // DataTable, not as null.
                                        arrRecord[i, j] = exportedData.Rows[i].ItemArray[j];
                                        // DateTime values are replaced by their current-culture
                                        // string, so they appear in the sheet as text exactly as
                                        // the machine formats them. A DBNull in a DateTime column
                                        // becomes an empty string.
                                        if (exportedData.Columns[j].DataType == Type.GetType("System.DateTime"))
                                            arrRecord[i, j] = arrRecord[i, j].ToString();
                                    }
                                }

                                // Transfers the records to the worksheet in bulk using an object array via Range.Value2.
                                target.Value2 = arrRecord;
                            }

                            // The user already approved replacing the file in the dialog. Deleting
                            // it first keeps SaveAs from raising its own overwrite prompt for a
                            // file that already exists.
                            if (File.Exists(path))
                                File.Delete(path);
                            // Only the path is supplied; every other SaveAs option is left at its
                            // default, and xlNoChange keeps the workbook's access mode unchanged.
                            workbook.SaveAs(path, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing,
                                Type.Missing, Type.Missing);
                            // Closes the saved workbook without further changes, so it does not
                            // stay open in the Excel process.
                            workbook.Close(Type.Missing, Type.Missing, Type.Missing);
                            break;
                        // List-separated text: fields are separated by the current culture's list
                        // separator, for example a comma on en-US or a semicolon on many European
                        // cultures, and quoted where needed.
                        case 2:
                            // File.WriteAllText with Encoding.UTF8 writes a byte order mark first,
                            // which lets spreadsheet programs detect UTF-8 when they open the
                            // file.
                            File.WriteAllText(path, AuditTrail.frmAuditTrail.GetCsvFromSelection(dgvDataView, CultureInfo.CurrentCulture.TextInfo.ListSeparator),
                                Encoding.UTF8);
                            break;
                        // Plain text: the object's text is written unchanged, tabs included, as
                        // UTF-8 with a byte order mark.
                        case 3:
                            File.WriteAllText(path, dataObject.GetText(TextDataFormat.Text), Encoding.UTF8);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Every failure in the try block lands here, including COM errors from the
                    // Excel branch and I/O errors from the text branches. It shows the message
                    // owned by this form and returns null, so callers treat it like a cancel.
                    MessageBox.Show(this, Properties.Resources.ErrorAccessingFile + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return null;
                }
            }

            // Reached after a successful export, returning the chosen path, or after a cancelled
            // dialog, returning null.
            return path;
        }

        /// <summary>
        /// Updates the <see cref="T:Halos.ImagesStorageStorage"/> to the desired version.
        /// </summary>
        /// <param name="targetVersion">The version the database is desired to be upgraded.</param>
        /// <returns><c>true</c> in case the upgrade process was executed; otherwise, <c>false</c>.</returns>
        private bool UpdateImagesStorage(int targetVersion)
        {
            // The images database has only one upgrade step. A version of 0 triggers it; any other
            // version returns false, and that tells the caller there is nothing left to run.
            if (_context.ImagesStorage.GetVersion() == 0)
            {
                // The script runs before the version is recorded. If it throws, the stored version
                // stays 0 and the step runs again next time, which is harmless because DbVersion
                // is created with IF NOT EXISTS.
                UpdateImagesFrom_0_to_1();
                _context.ImagesStorage.SetVersion(1);
                return true;
            }

            return false;
        }

        private void UpdateImagesFrom_0_to_1()
        {
            // Every "--" comment in these scripts ends with "\n". Without it, SQLite would read
            // the statement that follows as part of the comment and silently skip it.
            StringBuilder sb = new StringBuilder("\n");
            // Warning! The scripts must be separated by undescores for each version.
            sb
            .Append("--Add table for Db versioning.\n")
            .Append("Create table if not exists DbVersion")
            .Append(" (Version integer not null, RegisterUTCTimestamp timestamp not null default CURRENT_TIMESTAMP);");
            // The storage supplies the connection and takes it back through Disconnect once the
            // command has been disposed.
            // A single ExecuteNonQuery on a SQLiteCommand runs every statement in the text in
            // order, so one call carries out the whole step.
            HalosContext.Execute(_context.ImagesStorage, sb.ToString());
        }

        /// <summary>
        /// Updates the <see cref="T:Halos.ResultsStorage"/> to the desired version.
        /// </summary>
        /// <param name="targetVersion">The version the database is desired to be upgraded.</param>
        /// <returns><c>true</c> in case the upgrade process was executed; otherwise, <c>false</c>.</returns>
        private bool UpdateResultsStorage(int targetVersion)
        {
            // Each case runs exactly one step and records its target version. For example, a
            // database at version 3 runs 3 to 4, stores 4 and returns true; further calls continue
            // through 4 to 5 and on until version 9, where the default case returns false.
            switch (_context.ResultsStorage.GetVersion())
            {
                case 0:
                    // The step runs before SetVersion, so a step that throws leaves the stored
                    // version where it was.
                    UpdateResultsFrom_0_to_1();
                    _context.ResultsStorage.SetVersion(1);
                    return true;
                case 1:
                    UpdateResultsFrom_1_to_2();
                    _context.ResultsStorage.SetVersion(2);
                    return true;
                case 2:
                    UpdateResultsFrom_2_to_3();
                    _context.ResultsStorage.SetVersion(3);
                    return true;
                case 3:
                    UpdateResultsFrom_3_to_4();
                    _context.ResultsStorage.SetVersion(4);
                    return true;
                case 4:
                    UpdateResultsFrom_4_to_5();
                    _context.ResultsStorage.SetVersion(5);
                    return true;
                case 5:
                    UpdateResultsFrom_5_to_6();
                    _context.ResultsStorage.SetVersion(6);
                    return true;
                case 6:
                    UpdateResultsFrom_6_to_7();
                    _context.ResultsStorage.SetVersion(7);
                    return true;
                case 7:
                    UpdateResultsFrom_7_to_8();
                    _context.ResultsStorage.SetVersion(8);
                    return true;
                case 8:
                    UpdateResultsFrom_8_to_9();
                    _context.ResultsStorage.SetVersion(9);
                    return true;
                default:
                    return false;
            }
        }

        private void UpdateResultsFrom_0_to_1()
        {
            // The first step creates DbVersion, creates ResultsGroup with a single row named
            // 'default' and adds two columns to ProcessResults. It expects ProcessResults to exist
            // and ResultsGroup not to, because ResultsGroup is created without IF NOT EXISTS.
            // Existing ProcessResults rows get ResultsGroup 0 and a null ProcessedImage.
            StringBuilder sb = new StringBuilder("\n");
            // Warning! The scripts must be separated by undescores for each version.
            sb
            .Append("--Add table for Db versioning.\n")
            .Append("Create table if not exists DbVersion")
            .Append(" (Version integer not null, RegisterUTCTimestamp timestamp not null default CURRENT_TIMESTAMP);\n")
            .Append("CREATE TABLE ResultsGroup")
            .Append("(Id INTEGER PRIMARY KEY ,Name TEXT DEFAULT 'Count Results',Text TEXT DEFAULT '',")
            .Append("CreatedTime DATETIME DEFAULT current_timestamp,CreatedBy INTEGER DEFAULT NULL,DiscardedTime DATETIME DEFAULT NULL,")
            .Append("discardedBy INTEGER DEFAULT NULL,PreviousVersion INTEGER DEFAULT NULL,UTCCreatedTime DATETIME DEFAULT NULL,UTCDiscardedTime DATETIME DEFAULT NULL);\n")
            .Append("Insert Into ResultsGroup(Name,CreatedBy,CreatedTime,UTCCreatedTime)")
            .Append(" VALUES('default',0,'2000-01-01','2000-01-01');\n")
            .Append("Alter table ProcessResults add Column ResultsGroup INTEGER Not Null Default 0;\n")
            .Append("Alter table ProcessResults add Column ProcessedImage TEXT Default NULL;\n");
            // Same connection pattern as every other step: connect, run the whole script,
            // disconnect.
            HalosContext.Execute(_context.ResultsStorage, sb.ToString());
        }

        private void UpdateResultsFrom_1_to_2()
        {
            // Adds LastVerification, which pairs a result id with a camera serial. It has no
            // primary key and no IF NOT EXISTS, so the step expects the table to be absent.
            StringBuilder sb = new StringBuilder("\n");
            // Warning! The scripts must be separated by undescores for each version.
            sb
            .Append("--Add table for Db verification history.\n")
            .Append("CREATE TABLE LastVerification (ResultId Integer Default Null, CameraSN TEXT DEFAULT NULL);\n");
            HalosContext.Execute(_context.ResultsStorage, sb.ToString());
        }

        private void UpdateResultsFrom_2_to_3()
        {
            StringBuilder sb = new StringBuilder("\n");
            // Warning! The scripts must be separated by undescores for each version.
            sb
            .Append("--Create ExportedCountRun.\n")
            .Append("Create TABLE if not exists ExportedCountRun(\n")
            .Append(" CountRunId Integer primary key references ProcessResults ON Delete Cascade,")
            .Append("Exported Integer Default Null\n")
            .Append(");\n");
            HalosContext.Execute(_context.ResultsStorage, sb.ToString());
        }

        private void UpdateResultsFrom_3_to_4()
        {
            // SQLite lets ALTER TABLE add a NOT NULL column only when it has a non-null default.
            // Here every existing result gets kVerification = 1.
            StringBuilder sb = new StringBuilder("\n");
            // Warning! The scripts must be separated by undescores for each version.
            sb
            .Append("--Add kVerification to results.\n")
            .Append("ALTER TABLE ProcessResults ADD COLUMN\n")
            .Append(" kVerification \n")
            .Append(" REAL NOT NULL DEFAULT 1;\n");
            HalosContext.Execute(_context.ResultsStorage, sb.ToString());
        }

        private void UpdateResultsFrom_4_to_5()
        {
            // Builds the APT schema. APT_TestLayout is the root; standard sets, unknown sets and
            // fitting lines hang off a layout, and the assignation tables tie each set to
            // ProcessResults rows per repetition. Results tables hold the statistics computed for
            // each set. Every child cascades on delete from its parent, so with foreign keys
            // enabled, deleting a layout removes its whole tree. IF NOT EXISTS lets the step be
            // repeated harmlessly.
            StringBuilder sb = new StringBuilder("\n");
            // Warning! The scripts must be separated by undescores for each version.
            sb
            .Append("--Add Antibiotic Potency Test results.\n")
            .Append("--TestLayout\n")
            .Append("Create table if not exists APT_TestLayout(\n")
            .Append("    Id INTEGER Not Null Primary Key,\n")
            .Append("    Name TEXT Not Null,\n")
            .Append("    Comment_01 TEXT Not Null,\n")
            .Append("    Comment_02 TEXT Not Null,\n")
            .Append("    Comment_03 TEXT Not Null,\n")
            .Append("    NRepetitions INTEGER Not Null,\n")
            .Append("    NUnknown INTEGER Not Null,\n")
            .Append("    RefPosition INTEGER Not Null);\n")
            .Append("--StandardSet\n")
            .Append("Create table if not exists APT_StandardSet(\n")
            .Append("    Id INTEGER Not Null Primary Key,\n")
            .Append("    TestLayoutId INTEGER REFERENCES APT_TestLayout(Id) ON DELETE CASCADE,\n")
            .Append("    StandardId TEXT Not Null,\n")
            .Append("    Concentration REAL Not Null,\n")
            .Append("    IsReference BOOLEAN Not Null);\n")
            .Append("--StandardAssignation\n")
            .Append("Create table if not exists APT_StandardAssignation(\n")
            .Append("    Id INTEGER Not Null Primary Key,\n")
            .Append("    StandardSetId INTEGER REFERENCES APT_StandardSet(Id) ON DELETE CASCADE,\n")
            .Append("    Repetition INTEGER Not Null,\n")
            .Append("    ProcessResults INTEGER REFERENCES ProcessResults(Id)  ON DELETE CASCADE Not Null);\n")
            .Append("--StandardResults\n")
            .Append("Create table if not exists APT_StandardResults(\n")
            .Append("    Id INTEGER Not Null Primary Key,\n")
            .Append("    StandardSetId INTEGER REFERENCES APT_StandardSet(Id) ON DELETE CASCADE,\n")
            .Append("    Mean REAL,\n")
            .Append("    SD REAL,\n")
            .Append("    PercentRSD REAL,\n")
            .Append("    Mean_Sample REAL,\n") // Mean after sample correction.
            .Append("    SD_Sample REAL,\n") // SD after sample correction.
            .Append("    PercentRSD_Sample REAL,\n") // RSD after sample correction.
            .Append("    Corrected_Mean REAL") // Mean corrected by Potency Reference (if that's the case).
            .Append(");\n")
            .Append("--FittingLine\n")
            .Append("Create table if not exists APT_FittingLine(\n")
            .Append("    Id INTEGER Not Null Primary Key,\n")
            .Append("    TestLayoutId INTEGER REFERENCES APT_TestLayout(Id) ON DELETE CASCADE,\n")
            .Append("    Beta0 REAL,\n")
            .Append("    Beta1 REAL,\n")
            .Append("    CorrelationCoefficient REAL,\n")
            .Append("    CorrectionPoint REAL")
            .Append(");\n")
            .Append("--UnknownSet\n")
            .Append("Create table if not exists APT_UnknownSet(\n")
            .Append("    Id INTEGER Not Null Primary Key,\n")
            .Append("    TestLayoutId INTEGER REFERENCES APT_TestLayout(Id) ON DELETE CASCADE,\n")
            .Append("    Name TEXT\n")
            .Append(");\n")
            .Append("--UnknownAssignation\n")
            .Append("Create table if not exists APT_UnknownAssignation(\n")
            .Append("    Id INTEGER Not Null Primary Key,\n")
            .Append("    UnknownId INTEGER REFERENCES APT_UnknownSet(Id) ON DELETE CASCADE,\n")
            .Append("    ProcessResults INTEGER REFERENCES ProcessResults(Id) ON DELETE CASCADE Not Null,\n")
            .Append("    Repetition INTEGER")
            .Append(");\n")
            .Append("--UnknownResults\n")
            .Append("Create table if not exists APT_UnknownResults(\n")
            .Append("    Id INTEGER Not Null Primary Key,\n")
            .Append("    UnknownSetId INTEGER REFERENCES APT_UnknownSet(Id) ON DELETE CASCADE,\n")
            .Append("    Mean REAL,\n")
            .Append("    SD REAL,\n")
            .Append("    PercentRSD REAL,\n")
            .Append("    Mean_Sample REAL,\n")
            .Append("    SD_Sample REAL,\n")
            .Append("    PercentRSD_Sample REAL,\n")
            .Append("    Corrected_Mean REAL,\n")
            .Append("    LNU REAL,\n") // Transformed log Mean.
            .Append("    CU REAL,\n") // Unknown concentration.
            .Append("    EqPotency REAL") // Equivalent potency.
            .Append(");\n");
            HalosContext.Execute(_context.ResultsStorage, sb.ToString());
        }

        private void UpdateResultsFrom_5_to_6()
        {
            // Adds three NOT NULL columns to APT_TestLayout, each with a constant default. That
            // default is also the value every layout already stored receives, since SQLite
            // requires a default for a NOT NULL column added by ALTER TABLE.
            StringBuilder sb = new StringBuilder("\n");
            // Warning! The scripts must be separated by undescores for each version.
            sb
            .Append("--Add columns TimeStamp, ResultGroup and Pharma to table APT_TestLayout.\n")
            .Append("Alter table APT_TestLayout Add Column\n")
            .Append("    TimeStamp DateTime Not null Default '2010-01-01'\n")
            .Append(";\n")
            .Append("Alter table APT_TestLayout Add Column\n")
            .Append("    UserName String Not Null  Default 'Administrator'\n")
            .Append(";\n")
            .Append("Alter table APT_TestLayout Add Column\n")
            .Append("    Pharma String Not Null Default 'USP-81'\n")
            .Append(";\n");
            HalosContext.Execute(_context.ResultsStorage, sb.ToString());
        }

        private void UpdateResultsFrom_6_to_7()
        {
            // Adds one nullable column to APT_TestLayout; layouts that already exist get null.
            StringBuilder sb = new StringBuilder("\n");
            // Warning! The scripts must be separated by undescores for each version.
            sb
            .Append("--Add column GraphicsResults.\n")
            .Append("\nAlter table APT_TestLayout Add Column\n")
            .Append("    GraphicsResults BLOBL Default null\n")
            .Append(";\n");
            HalosContext.Execute(_context.ResultsStorage, sb.ToString());
        }

        private void UpdateResultsFrom_7_to_8()
        {
            // Each invalidation row records a DiameterPosition against one standard or unknown
            // assignation and cascades from that assignation. IF NOT EXISTS lets the step be
            // repeated without failing.
            StringBuilder sb = new StringBuilder("\n");
            // Warning! The scripts must be separated by undescores for each version.
            sb
            .Append("--Create tables APT_StandardsInvalidations and APT_UnknownsInvalidations.\n")
            .Append("Create table if not exists APT_StandardsInvalidations(\n")
            .Append("    Id INTEGER Not Null Primary Key,\n")
            .Append("    StandardAssignationId INTEGER REFERENCES APT_StandardAssignation(Id) ON DELETE CASCADE,\n")
            .Append("    DiameterPosition INTEGER Not Null\n")
            .Append(");\n")
            .Append("Create table if not exists APT_UnknownsInvalidations(\n")
            .Append("    Id INTEGER Not Null Primary Key,\n")
            .Append("    UnknownAssignationId INTEGER REFERENCES APT_UnknownAssignation(Id) ON DELETE CASCADE,\n")
            .Append("    DiameterPosition INTEGER Not Null\n")
            .Append(");\n");
            HalosContext.Execute(_context.ResultsStorage, sb.ToString());
        }

        private void UpdateResultsFrom_8_to_9()
        {
            // The trigger runs before each ProcessResults delete. It collects the layouts reached
            // from the deleted row through standard assignation, then standard set, then layout,
            // and through unknown assignation, then unknown set, then layout, and deletes them.
            // BEFORE matters here: the assignation rows it searches still exist at that point,
            // while the foreign-key cascade from ProcessResults would remove them during the
            // delete. For example, deleting result 7 assigned in layout 3 deletes layout 3 and its
            // whole tree, including assignations of other results in that layout.
            StringBuilder sb = new StringBuilder("\n");
            // Warning! The scripts must be separated by undescores for each version.
            sb
            .Append("--Create trigger purgeApt.\n")
            .Append("CREATE trigger if not exists purgeApt BEFORE DELETE ON ProcessResults FOR EACH ROW\n")
            .Append("BEGIN\n")
            .Append("DELETE from APT_TestLayout Where Id in (\n")
            .Append("select id from apt_testLayout where id in (select testLayoutId from APT_StandardSet where id in (SELECT StandardSetId from APT_StandardAssignation where ProcessResults = old.Id))\n")
            .Append("union\n")
            .Append("select id from apt_testLayout where id in (select testLayoutId from apt_unknownSet where id in (SELECT unknownId from APT_UnknownAssignation where ProcessResults = old.Id)));\n")
            .Append("END\n");
            HalosContext.Execute(_context.ResultsStorage, sb.ToString());
        }

        /// <summary>
        /// Updates the <see cref="T:Halos.SettingsStorage"/> to the desired version.
        /// </summary>
        /// <param name="targetVersion">The version the database is desired to be upgraded.</param>
        /// <returns><c>true</c> in case the upgrade process was executed; otherwise, <c>false</c>.</returns>
        private bool UpdateSettingsStorage(int targetVersion)
        {
            // Same one-step-per-call pattern as the results database, running to version 25.
            // Version 25 or any version not listed returns false, which ends the caller's upgrade
            // loop.
            switch (_context.SettingsStorage.GetVersion())
            {
                case 0:
                    // As in the other switches, the step runs first and the version is recorded
                    // only once the step returns without throwing.
                    UpdateSettingsFrom_0_to_1();
                    _context.SettingsStorage.SetVersion(1);
                    return true;
                case 1:
                    UpdateSettingsFrom_1_to_2();
                    _context.SettingsStorage.SetVersion(2);
                    return true;
                case 2:
                    UpdateSettingsFrom_2_to_3();
                    _context.SettingsStorage.SetVersion(3);
                    return true;
                case 3:
                    UpdateSettingsFrom_3_to_4();
                    _context.SettingsStorage.SetVersion(4);
                    return true;
                case 4:
                    UpdateSettingsFrom_4_to_5();
                    _context.SettingsStorage.SetVersion(5);
                    return true;
                case 5:
                    UpdateSettingsFrom_5_to_6();
                    _context.SettingsStorage.SetVersion(6);
                    return true;
                case 6:
                    UpdateSettingsFrom_6_to_7();
                    _context.SettingsStorage.SetVersion(7);
                    return true;
                case 7:
                    UpdateSettingsFrom_7_to_8();
                    _context.SettingsStorage.SetVersion(8);
                    return true;
                case 8:
                    UpdateSettingsFrom_8_to_9();
                    _context.SettingsStorage.SetVersion(9);
                    return true;
                case 9:
                    UpdateSettingsFrom_9_to_10();
                    _context.SettingsStorage.SetVersion(10);
                    return true;
                case 10:
                    UpdateSettingsFrom_10_to_11();
                    _context.SettingsStorage.SetVersion(11);
                    return true;
                case 11:
                    UpdateSettingsFrom_11_to_12();
                    _context.SettingsStorage.SetVersion(12);
                    return true;
                case 12:
                    UpdateSettingsFrom_12_to_13();
                    _context.SettingsStorage.SetVersion(13);
                    return true;
                case 13:
                    UpdateSettingsFrom_13_to_14();
                    _context.SettingsStorage.SetVersion(14);
                    return true;
                case 14:
                    UpdateSettingsFrom_14_to_15();
                    _context.SettingsStorage.SetVersion(15);
                    return true;
                case 15:
                    UpdateSettingsFrom_15_to_16();
                    _context.SettingsStorage.SetVersion(16);
                    return true;
                case 16:
                    UpdateSettingsFrom_16_to_17();
                    _context.SettingsStorage.SetVersion(17);
                    return true;
                case 17:
                    UpdateSettingsFrom_17_to_18();
                    _context.SettingsStorage.SetVersion(18);
                    return true;
                case 18:
                    UpdateSettingsFrom_18_to_19();
                    _context.SettingsStorage.SetVersion(19);
                    return true;
                case 19:
                    UpdateSettingsFrom_19_to_20();
                    _context.SettingsStorage.SetVersion(20);
                    return true;
                case 20:
                    UpdateSettingsFrom_20_to_21();
                    _context.SettingsStorage.SetVersion(21);
                    return true;
                case 21:
                    UpdateSettingsFrom_21_to_22();
                    _context.SettingsStorage.SetVersion(22);
                    return true;
                case 22:
                    UpdateSettingsFrom_22_to_23();
                    _context.SettingsStorage.SetVersion(23);
                    return true;
                case 23:
                    UpdateSettingsFrom_23_to_24();
                    _context.SettingsStorage.SetVersion(24);
                    return true;
                case 24:
                    UpdateSettingsFrom_24_to_25();
                    _context.SettingsStorage.SetVersion(25);
                    return true;
                default:
                    return false;
            }
        }

        private void UpdateSettingsFrom_0_to_1()
        {
            // Identical to the first step of the other two databases. IF NOT EXISTS makes it
            // harmless on a database that already has DbVersion.
            StringBuilder sb = new StringBuilder("\n");
            // Add table for version control.
            sb
                .Append("--Add table for Db versioning.\n")
                .Append("Create table if not exists DbVersion")
                .Append(" (Version integer not null, RegisterUTCTimestamp timestamp not null default CURRENT_TIMESTAMP);");
            HalosContext.Execute(_context.SettingsStorage, sb.ToString());
        }

        private void UpdateSettingsFrom_1_to_2()
        {
            // Every recipe already stored gets ResultGroup 0 from the NOT NULL default.
            StringBuilder sb = new StringBuilder("\n");
            // Add Result Group column.
            sb
            .Append("--Add ResultGroupToRecipe.\n")
            .Append("Alter table Recipes Add ResultGroup INTEGER NOT NULL DEFAULT 0;\n");
            HalosContext.Execute(_context.SettingsStorage, sb.ToString());
        }

        private void UpdateSettingsFrom_2_to_3()
        {
            StringBuilder sb = new StringBuilder("\n");
            // The three new columns arrive with defaults, so just after the ALTERs every existing
            // user still holds the placeholder CreatedTime. The UPDATE then copies UTCCreationTime
            // into CreatedTime for those rows only, so rows created later with a real CreatedTime
            // are left alone. The step depends on Users already having a UTCCreationTime column.
            sb
            .Append("--Add PwdDateCreation, PreviousVersion to Users table.\n")
            .Append("Alter table Users Add PwdDateCreation DATETIME DEFAULT '2000-01-01';\n")
            .Append("Alter table Users Add CreatedTime DATETIME DEFAULT '2000-01-01';\n")
            .Append("Alter table Users Add PreviousVersion INTEGER DEFAULT NULL;\n")
            .Append("Update Users set CreatedTime=UTCCreationTime where CreatedTime = '2000-01-01';\n");
            // The four statements run in order in one call, and the UPDATE depends on the
            // CreatedTime column added two statements before it.
            HalosContext.Execute(_context.SettingsStorage, sb.ToString());
        }
    }
}
