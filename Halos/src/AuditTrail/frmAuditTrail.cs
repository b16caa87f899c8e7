using Halos.Data;
using Halos.PrintingForms;
using Halos.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Windows.Forms;

namespace Halos.AuditTrail
{
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Excel = Microsoft.Office.Interop.Excel;

    public partial class frmAuditTrail : Form
    {
        #region constants
        /// <summary>
        /// The order of these entries fixes the FilterIndex values that Export switches on.
        /// </summary>
        private static readonly String[] FileTypes = { "CSV (" + Resources.CommaDelimited + ") (*.csv)|*.csv", "Text (" + Resources.TabDelimited + ") (*.txt)|*.txt", "Excel (" + Resources.Excel + ") (*.xlsx)|*.xlsx" };
        /// <summary>
        /// PaperSize takes hundredths of an inch: 827 x 1169 is 8.27 in x 11.69 in, which is 210 mm
        /// x 297 mm.
        /// </summary>
        private static readonly PaperSize PaperSizeA4 = new PaperSize("A4", 827, 1169); //ISO-Standard 210mm x 297mm
        /// <summary>
        /// Win32 error code for a sharing violation, compared with Win32Exception.NativeErrorCode.
        /// </summary>
        private const int ERROR_SHARING_VIOLATION = 32;
        #endregion
        #region privates
        /// <summary>
        /// May be null; ReinitSesionTimer checks for that before calling it.
        /// </summary>
        Action reinitSesionTimer;
        private AuditTrail_ModelView modelview;
        #endregion

        #region publics
        public frmAuditTrail(IStorage storage, IStorage resultsStorage, Action reinitSesionTimer)
        {
            // Controls must exist before SetControlTexts assigns their localized texts.
            this.InitializeComponent();
            this.SetControlTexts();
            this.modelview = new AuditTrail_ModelView(storage, resultsStorage);
            this.reinitSesionTimer = reinitSesionTimer;
        }
        #endregion

        #region privates

        private void SetControlTexts()
        {
            lblTimeFrom.Text = Resources.TimeFrom + ":";
            lblTimeTo.Text = Resources.TimeTo + ":";
            tpUsers.Text = Resources.tpUsers;
            tpRecipes.Text = Resources.tpRecipes;
            tpEnvironment.Text = Resources.tpEnvironment;
            tpSessions.Text = Resources.tpSessions;
            tpVersions.Text = Resources.tpVersions;
            tpResultGroups.Text = Resources.tpResultGroups;
            tpFailedLogins.Text = Resources.tpFailedLogins;
            tpCalibrationResults.Text = Resources.tpCalibrationResults;
            this.Text = Resources.AuditTrail;
        }

        /// <summary>
        /// Each key must be present in AuditItems, spelled exactly as here, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private void RefreshDataViews(Dictionary<string, IAuditTrail> AuditItems)
        {
            ReinitSesionTimer();

            this.dgUsersAuditTrail.DataSource = AuditItems["users"].RefreshDataGrid();
            this.dgUsersAuditTrail.AutoResizeColumns();

            this.dgRecipesAuditTrail.DataSource = AuditItems["recipes"].RefreshDataGrid();
            this.dgRecipesAuditTrail.AutoResizeColumns();

            this.dgEnvironmentAuditTrail.DataSource = AuditItems["environment"].RefreshDataGrid();
            this.dgEnvironmentAuditTrail.AutoResizeColumns();

            this.dgSessionsAuditTrail.DataSource = AuditItems["sesions"].RefreshDataGrid();
            this.dgSessionsAuditTrail.AutoResizeColumns();

            this.dgVersionsAuditTrail.DataSource = AuditItems["versions"].RefreshDataGrid();
            this.dgVersionsAuditTrail.AutoResizeColumns();

            this.dgResultGroupsAuditTrail.DataSource = AuditItems["resultsGroup"].RefreshDataGrid();
            this.dgResultGroupsAuditTrail.AutoResizeColumns();

            this.dgFailedLoginsAuditTrail.DataSource = AuditItems["failedLogins"].RefreshDataGrid();
            this.dgFailedLoginsAuditTrail.AutoResizeColumns();

            this.dgCalibrationResultsAuditTrail.DataSource = AuditItems["calibrationRun"].RefreshDataGrid();
            this.dgCalibrationResultsAuditTrail.AutoResizeColumns();
            // Sorting runs after all grids are bound. Each named column must exist in its data
            // source, or Sort receives a null column and throws.
            OrderDataViewsAsDefault();
        }

        public void ReinitSesionTimer()
        {
            if (this.reinitSesionTimer != null)
            {
                this.reinitSesionTimer();
            }
        }

        private void OrderDataViewsAsDefault()
        {
            if (dgUsersAuditTrail.RowCount > 0)
            {
                this.dgUsersAuditTrail.Sort(this.dgUsersAuditTrail.Columns["UTCTimeStamp"], ListSortDirection.Ascending);
            }
            if (dgRecipesAuditTrail.RowCount > 0)
            {
                this.dgRecipesAuditTrail.Sort(this.dgRecipesAuditTrail.Columns["UTCTimeStamp"], ListSortDirection.Ascending);
            }
            if (dgEnvironmentAuditTrail.RowCount > 0)
            {
                this.dgEnvironmentAuditTrail.Sort(this.dgEnvironmentAuditTrail.Columns["UTCTimeStamp"], ListSortDirection.Ascending);
            }
            if (dgSessionsAuditTrail.RowCount > 0)
            {
                this.dgSessionsAuditTrail.Sort(this.dgSessionsAuditTrail.Columns["UTCStartTime"], ListSortDirection.Ascending);
            }
            if (dgVersionsAuditTrail.RowCount > 0)
            {
                this.dgVersionsAuditTrail.Sort(this.dgVersionsAuditTrail.Columns["RegisterUTCTimestamp"], ListSortDirection.Ascending);
            }
            if (dgResultGroupsAuditTrail.RowCount > 0)
            {
                this.dgResultGroupsAuditTrail.Sort(this.dgResultGroupsAuditTrail.Columns["UTCCreatedTime"], ListSortDirection.Ascending);
            }
            if (dgFailedLoginsAuditTrail.RowCount > 0)
            {
                this.dgFailedLoginsAuditTrail.Sort(this.dgFailedLoginsAuditTrail.Columns["UTCCreatedTime"], ListSortDirection.Ascending);
            }
            if (dgCalibrationResultsAuditTrail.RowCount > 0)
            {
                this.dgCalibrationResultsAuditTrail.Sort(this.dgCalibrationResultsAuditTrail.Columns["UTCCreationTime"], ListSortDirection.Ascending);
            }
        }

        private string ExportData()
        {
            string ExportedTo = null;
            try
            {
                // The designer sets every grid's ClipboardCopyMode to Disable, which makes
                // GetClipboardContent return null. It is switched on here, with the header row
                // included, so that the exported text starts with column titles.
                ActiveDataGridView().ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
                ExportedTo = Export(ActiveDataGridView().GetClipboardContent(), ActiveDataGridView().SelectedRows);
            }
            catch (System.Exception e)
            {
                // Any failure before a file is chosen, including an empty selection or no matching
                // tab, is reported here and yields null.
                MessageBox.Show(this, Resources.ErrorExportingData + "\n\n" + e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                ExportedTo = null;
            }
            return ExportedTo;
        }

        // Check the active tab and returns that DataGridView
        private DataGridView ActiveDataGridView()
        {
            // Every menu action goes through here, so each one also resets the session timer.
            ReinitSesionTimer();
            DataGridView dataGridView = null;
            // These cases must match the designer's TabPage names. With no match the method
            // returns null.
            switch (tabAuditTrail.SelectedTab.Name)
            {
                case "tpUsers":
                    dataGridView = dgUsersAuditTrail;
                    // The grid's Name is overwritten with a display title on every call.
                    dataGridView.Name = "Users";
                    break;
                case "tpRecipes":
                    dataGridView = dgRecipesAuditTrail;
                    dataGridView.Name = "Recipes";
                    break;
                case "tpEnvironment":
                    dataGridView = dgEnvironmentAuditTrail;
                    dataGridView.Name = "Environment";
                    break;
                case "tpSessions":
                    dataGridView = dgSessionsAuditTrail;
                    dataGridView.Name = "Sessions";
                    break;
                case "tpVersions":
                    dataGridView = dgVersionsAuditTrail;
                    dataGridView.Name = "Versions";
                    break;
                case "tpResultGroups":
                    dataGridView = dgResultGroupsAuditTrail;
                    dataGridView.Name = "Result Groups";
                    break;
                case "tpFailedLogins":
                    dataGridView = dgFailedLoginsAuditTrail;
                    dataGridView.Name = "Failed Logins";
                    break;
                case "tpCalibrationResults":
                    dataGridView = dgCalibrationResultsAuditTrail;
                    dataGridView.Name = "Calibration Results";
                    break;
                default:
                    break;
            }
            return dataGridView;
        }

        private string Export(DataObject dataObject, DataGridViewSelectedRowCollection rows)
        {
            string exportedTo = null;
            // GetClipboardContent returns null when no cells are selected, so exporting with an
            // empty selection ends here. ExportData catches the exception and shows the error
            // message.
            if (dataObject == null)
            {
                throw new System.ArgumentNullException("dataObject");
            }

            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = "Export Selected Data";
            saveFileDialog.Filter = string.Join("|", FileTypes);
            saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.Title = Resources.Export;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = String.Empty;
                try
                {
                    fileName = saveFileDialog.FileName;
                    exportedTo = fileName;
                    switch (saveFileDialog.FilterIndex)
                    {
                        // FilterIndex is 1-based and follows the order of FileTypes. For CSV,
                        // fields are separated by the culture's list separator, for example ";"
                        // in cultures that use a decimal comma, and quoted where needed.
                        case 1:
                            //CSV file
                            System.IO.File.WriteAllText(fileName, GetCsvFromSelection(ActiveDataGridView(), Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator), System.Text.Encoding.UTF8);
                            break;
                        case 2:
                            //Text file
                            System.IO.File.WriteAllText(fileName, dataObject.GetText(TextDataFormat.Text), System.Text.Encoding.UTF8);
                            break;
                        case 3:
                            //Excel file
                            var tmpFile = fileName;
                            Microsoft.Office.Interop.Excel.Application excelApp;

                            try
                            {
                                // Creating the COM object fails when Excel is not registered on
                                // the machine. The user is then told Excel is needed, and no file
                                // is written.
                                excelApp = new Microsoft.Office.Interop.Excel.Application();
                            }
                            catch
                            {
                                MessageBox.Show(Resources.MicrosoftExcelIsNeeded, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return null;
                            }

                            Microsoft.Office.Interop.Excel.Workbook w = excelApp.Workbooks.Add(Type.Missing);

                            var t = new DataTable("ExportedData");

                            // The DataTable columns come from the cells of the first selected row
                            // only. Rows follow SelectedRows order, not the order on screen.
                            // Duplicate column names would make Columns.Add throw.
                            var firstRow = true;
                            for (var rowIndex = 0; rowIndex < rows.Count; rowIndex++)
                            {
                                DataGridViewRow dataGridViewRow = rows[rowIndex];
                                if (firstRow)
                                {
                                    for (var cellIndex = 0; cellIndex < dataGridViewRow.Cells.Count; cellIndex++)
                                    {
                                        DataGridViewCell cell = dataGridViewRow.Cells[cellIndex];
                                        t.Columns.Add(cell.OwningColumn.Name, cell.OwningColumn.ValueType);
                                    }
                                }
                                DataRow dataRow = t.NewRow();
                                foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                                {
                                    dataRow[cell.OwningColumn.Name] = cell.Value;
                                }
                                t.Rows.Add(dataRow);
                                firstRow = false;
                            }

                            // The header is a 1 x N two-dimensional array so that one Value2
                            // assignment writes the whole row in a single COM call.
                            var headerObject = new object[1, t.Columns.Count];

                            for (var headerIndex = 0; headerIndex < t.Columns.Count; headerIndex++)
                            {
                                headerObject[0, headerIndex] = t.Columns[headerIndex].ColumnName;
                            }

                            Excel.Worksheet ws = w.Worksheets.Add();
                            ws.Range[(Excel.Range)ws.Cells[1, 1], (Excel.Range)ws.Cells[1, t.Columns.Count]].Value2 = headerObject;

                            if (t.Rows.Count > 0)
                            {
                                // Data starts on row 2, under the header. With 3 rows and 5
                                // columns the range is A2:E4.
                                Excel.Range dataRange = ws.Range[(Excel.Range)ws.Cells[2, 1], (Excel.Range)ws.Cells[t.Rows.Count + 1, t.Columns.Count]];
                                var values = new object[t.Rows.Count, t.Columns.Count];
                                for (var valueRowIndex = 0; valueRowIndex < t.Rows.Count; valueRowIndex++)
                                {
                                    for (var valueColumnIndex = 0; valueColumnIndex < t.Columns.Count; valueColumnIndex++)
                                    {
                                        values[valueRowIndex, valueColumnIndex] = t.Rows[valueRowIndex].ItemArray[valueColumnIndex];
                                    }
                                }
                                dataRange.set_Value(Type.Missing, values);
                            }
                            // SaveAs picks the workbook format from the file extension chosen in
                            // the dialog.
                            w.SaveAs(tmpFile);
                            w.Close();
                            break;
                    }
                }
                catch (System.Exception e)
                {
                    // exportedTo was assigned before writing, so it is reset here; a failed write
                    // never reports a path.
                    MessageBox.Show(this, Resources.ErrorAccessingFile + "\n\n" + e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    exportedTo = null;
                }
            }
            return exportedTo;
        }


        private static DataTable GetDataTableFromSelection(DataGridView dataGridView, string tableName)
        {
            DataTable dataTable = ((DataTable)dataGridView.DataSource).Clone();

            var zipped = new Dictionary<Int32, DataRow>();
            foreach (DataGridViewRow dataGridViewRow in dataGridView.SelectedRows)
            {
                DataRow dataRow = dataTable.NewRow();
                for (var cellIndex = 0; cellIndex < dataGridView.Columns.Count; cellIndex++)
                {
                    dataRow[cellIndex] = dataGridViewRow.Cells[cellIndex].Value;
                }
                zipped.Add(dataGridViewRow.Index, dataRow);
            }

            var rows = zipped.ToList();
            rows.Sort(CompareRows);
            foreach (KeyValuePair<Int32, DataRow> pair in rows)
            {
                dataTable.Rows.Add(pair.Value);
            }
            dataTable.AcceptChanges();
            return dataTable;
        }



        internal static string GetCsvFromSelection(DataGridView dataGridView, string separator)
        {
            var cells = dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(c => c.OwningColumn.Visible).ToList();
            var columns = cells.Select(c => c.OwningColumn).Distinct().OrderBy(c => c.DisplayIndex).ToList();
            var rowIndexes = cells.Select(c => c.RowIndex).Distinct().OrderBy(i => i).ToList();
            var lines = new List<string> { string.Join(separator, columns.Select(c => CsvField(c.HeaderText ?? string.Empty, separator))) };
            foreach (var rowIndex in rowIndexes)
            {
                lines.Add(string.Join(separator, columns.Select(c => dataGridView[c.Index, rowIndex].Selected ? CsvField(Convert.ToString(dataGridView[c.Index, rowIndex].FormattedValue), separator) : string.Empty)));
            }
            return string.Join("\r\n", lines) + "\r\n";
        }

        private static string CsvField(string value, string separator)
        {
            return value.Contains(separator) || value.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }

        //Comparer for Datarows
        private static int CompareRows(KeyValuePair<int, DataRow> x, KeyValuePair<int, DataRow> y)
        {
            return x.Key - y.Key;
        }
        #endregion

        #region callbacks
        //Show the DataGridViews column with a better description
        private void dataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            DataTable dataSource = (DataTable)dataGridView.DataSource;
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                // Each column's DataPropertyName must exist in the bound DataTable. Caption equals
                // ColumnName unless the source set a caption.
                column.HeaderText = dataSource.Columns[column.DataPropertyName].Caption;
            }
        }

        //Format Cells in DataGridView to display decimals and dates correctly
        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Doubles show six decimals in the current culture, so 1.5 appears as "1.500000".
            // DateTimes use a 24-hour clock, so 2:05:09 PM appears as 14:05:09. Other types keep
            // the grid's default formatting.
            if (e.Value != null)
            {
                switch (e.Value)
                {
                    case double o:
                        e.Value = o.ToString("0.000000");
                        e.FormattingApplied = true;
                        break;
                    case DateTime o:
                        e.Value = o.ToString("yyyy-MM-dd HH:mm:ss");
                        e.FormattingApplied = true;
                        break;
                }
            }
        }

        private void frmAuditTrail_Load(object sender, EventArgs e)
        {
            this.modelview.ReportsUpdated += new AuditTrail_ModelView.reportsUpdatedEventHandler(this.context_ReportsUpdated);
            // OnValidation pushes a new date to the model view only when the picker validates,
            // usually on losing focus, not on every change.
            this.dtpTimeFrom.DataBindings.Add(new Binding("Value", this.modelview, "DtFrom", false, DataSourceUpdateMode.OnValidation));
            this.dtpTimeTo.DataBindings.Add(new Binding("Value", this.modelview, "DtTo", false, DataSourceUpdateMode.OnValidation));

            RefreshDataViews(this.modelview.AuditItems);

            // One context menu is shared by all grids. Its actions always work on the grid in the
            // selected tab.
            this.contextMenuStrip.Items.Add(Resources.Export, global::Halos.Properties.Resources.SaveButton1, this.ExportDataMenuItem_Click);
            this.contextMenuStrip.Items.Add(Resources.PrintTable, global::Halos.Properties.Resources.print0, this.PrintTableMenuItem_Click);
            this.contextMenuStrip.Items.Add(Resources.CopyToClipboard, global::Halos.Properties.Resources.clipboard0, this.CopyToClipboardMenuItem_Click);

            this.dgUsersAuditTrail.ContextMenuStrip = this.contextMenuStrip;
            this.dgRecipesAuditTrail.ContextMenuStrip = this.contextMenuStrip;
            this.dgEnvironmentAuditTrail.ContextMenuStrip = this.contextMenuStrip;
            this.dgSessionsAuditTrail.ContextMenuStrip = this.contextMenuStrip;
            this.dgVersionsAuditTrail.ContextMenuStrip = this.contextMenuStrip;
            this.dgResultGroupsAuditTrail.ContextMenuStrip = this.contextMenuStrip;
            this.dgFailedLoginsAuditTrail.ContextMenuStrip = this.contextMenuStrip;
            this.dgCalibrationResultsAuditTrail.ContextMenuStrip = this.contextMenuStrip;
        }

        private void context_ReportsUpdated(Dictionary<string, IAuditTrail> AuditItems, EventArgs e)
        {
            RefreshDataViews(AuditItems);
        }

        private void ExportDataMenuItem_Click(object sender, EventArgs e)
        {
            ExportData();
        }


        private string GetSessionUserName()
        {
            SQLiteConnection connection = (SQLiteConnection)this.modelview.Storage.Connect();
            // The results database is attached to the main connection so that one query can join
            // Session with Users.
            SQLiteInteraction.Attach(ref connection, ((StorageSQLite)this.modelview.ResultsStorage).DataBasePath, "Results");
            // Picks the most recent session that has neither EndTime nor UTCEndTime set. The
            // Results alias is required, because the query names the attached database's tables
            // through it.
            var query = @"SELECT Users.Name AS UserName
                             FROM Results.Session INNER JOIN Users ON Users.Id = Results.Session.UserId
                             WHERE Results.Session.EndTime IS NULL AND Results.Session.UTCEndTime IS NULL
                             ORDER BY Results.Session.StartTime DESC LIMIT 1;";
            var table = modelview.Storage.ReadTable("SessionUser", query, connection);
            DataRow sessionDataRow = table.Rows[0];
            return sessionDataRow.Field<string>("UserName");
        }


        private void PrintTable()
        {
            DataGridView dataGridView = ActiveDataGridView();
            if (dataGridView.SelectedRows.Count == 0)
            {
                return;
            }
            // Asks for confirmation above 100 selected rows. Cancel leaves nothing printed.
            if (dataGridView.SelectedRows.Count > 100)
            {
                var result = MessageBox.Show(this, Resources.LargeTableWarning, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                if (result != DialogResult.OK)
                {
                    return;
                }
            }

            this.printDocument = new PrintDocument();
            this.printDocument.DocumentName = "CydaLia® Halos " + Resources.TableReport;
            // This name is used when printing to a file. The ® is removed from the file name.
            this.printDocument.PrinterSettings.PrintFileName = this.printDocument.DocumentName.Replace("®", "") + ".pdf";
            this.printDocument.PrinterSettings.DefaultPageSettings.PaperSize = PaperSizeA4;
            this.printDocument.PrinterSettings.DefaultPageSettings.Landscape = true;
            this.printDocument.PrintPage += printDocument_PrintPage;
            Cursor.Current = Cursors.WaitCursor;
            var paramDict = new Dictionary<string, string>();
            paramDict.Add("{ReportName}", "Halos ● " + Resources.TableReport);
            var userName = GetSessionUserName();
            var now = DateTime.Now.ToString("F");
            paramDict.Add("{PrintedByText}", Resources.PrintedBy + ":  " + userName + "  " + now);
            var dataTable = dataGridView.DataSource as DataTable;
            paramDict.Add("{TableCaption}", dataGridView.Parent.Text);
            var visibleColumnNames =
                dataGridView.Columns.Cast<DataGridViewColumn>()
                    .Where(dgvColumn => dgvColumn.Visible)
                    .Select(dgvColumn => dgvColumn.DataPropertyName)
                    .ToArray();
            var exportTable = dataTable.Clone();
            foreach (DataGridViewRow dataGridViewRow in dataGridView.SelectedRows.Cast<DataGridViewRow>().Reverse())
            {
                // ImportRow copies the whole bound DataRow, hidden columns included. The
                // projection below drops them.
                exportTable.ImportRow(((DataRowView)dataGridViewRow.DataBoundItem).Row);
            }
            // Only the columns visible in the grid are kept, in Columns order. Because distinct is
            // true, selected rows that are identical in those columns are printed once.
            var dataTableReport = new DataView(exportTable).ToTable("Data", true, visibleColumnNames);
            this.drawableForms = new List<DrawableForm> { DrawableFormReader.GetDrawableForm(Path.Combine(Application.StartupPath, "PrintTableForm.xml"), dataTableReport, paramDict) };
            Cursor.Current = Cursors.Default;
            var printDialog = new PrintDialog { Document = this.printDocument };
            if (printDialog.ShowDialog() != DialogResult.OK) return;
            // Paper size and orientation are set again after the dialog, because picking another
            // printer there can replace the page settings chosen earlier.
            printDocument.DefaultPageSettings.PaperSize = PaperSizeA4;
            printDocument.DefaultPageSettings.Landscape = true;
            // Only a sharing violation offers Retry, for example when the output file is held
            // open. Any other Win32Exception ends the loop without a message, and other exception
            // types propagate to the caller.
            while (true)
            {
                try
                {
                    this.printDocument.Print();
                }
                catch (Win32Exception ex)
                {
                    if (ex.NativeErrorCode == ERROR_SHARING_VIOLATION)
                    {
                        if (MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            break;
                        }
                        continue;
                    }
                }
                break;
            }
        }

        private bool isPrinting;
        private void PrintTableMenuItem_Click(object sender, EventArgs e)
        {
            // Guards against re-entry while the print dialog or retry prompts are open. The
            // finally block re-enables and reactivates the form even if printing throws.
            if (this.isPrinting)
            {
                return;
            }
            this.isPrinting = true;
            this.Enabled = false;
            try
            {
                PrintTable();
            }
            finally
            {
                this.isPrinting = false;
                this.Enabled = true;
                Activate();
            }
        }

        private void CopyToClipboardMenuItem_Click(object sender, EventArgs e)
        {
            DataGridView dataGridView = ActiveDataGridView();
            dataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            // Passing true keeps the copied data on the clipboard after the application exits.
            DataObject content = dataGridView.GetClipboardContent();
            if (content != null)
            {
                Clipboard.SetDataObject(content, true);
            }
        }

        #region PrintingPages
        private PrintDocument printDocument;
        private List<DrawableForm> drawableForms;
        private DrawableForm drawableForm;
        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Each PrintPage call draws the first form in the list. Draw returns true once that
            // form is finished; it is then removed, and pages continue while forms remain.
            e.Graphics.PageUnit = GraphicsUnit.Millimeter;
            if (this.drawableForms.Count > 0)
            {
                this.drawableForm = this.drawableForms[0];
                if (this.drawableForm.Draw(e.Graphics))
                {
                    this.drawableForms.RemoveAt(0);
                }
            }
            e.HasMorePages = this.drawableForms.Count > 0;
        }
        #endregion
        #endregion
    }
}
