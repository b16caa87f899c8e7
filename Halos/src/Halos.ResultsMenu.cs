/*
 * Handles the main form's print, reprocess, clipboard, filter-clearing and export menu commands,
 * all working from the rows selected in dgvDataView. The print handlers share an isPrinting flag
 * and disable the form, so only one print runs at a time. Each print builds a placeholder
 * dictionary that DrawableFormReader combines with an XML layout, and ReportPrinter then prints
 * the result. The table report turns the visible columns of the selected rows into a string
 * DataTable, while the potency test report builds one form per selected row. The potency test
 * export copies the selection to the clipboard, asks for a file, queries ResultsStorage for the
 * standards and unknowns of the selected test layouts, and writes five tab-separated sections.
 */
using Halos.Database;
using Halos.ExportingPrinting;
using Halos.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TIS.Imaging;
using Halos.PrintingForms;
using HalosProcessTools;
using System.Security.Principal;

namespace Halos {
    public partial class Halos : Form {
            
        /// <summary>
        /// Runs PrintReport(false) under the shared isPrinting guard. A second click while printing
        /// returns at once, and any exception is shown in an error box instead of escaping the
        /// event handler.
        /// </summary>
        private void PrintReportMenuItem_Click(object sender, EventArgs e) {
            if (this.isPrinting)
                return;

            this.isPrinting = true;
            // Disabling the whole form blocks other menu commands and grid changes while the print
            // dialogs run.
            Enabled = false;

            try {
                PrintReport(false);
            } catch (Exception ex) {
                MessageBox.Show(
                       this,
                       ex.Message,
                       Application.ProductName,
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Error
                );
            } finally {
                // These resets run in finally, so a failed print never leaves the form locked.
                // Activate brings the main window back to the front after the print dialogs close.
                this.isPrinting = false;
                Enabled = true;
                this.Activate();
            }
        }
        /// <summary>
        /// Uses the same guard and error handling as the plain report handler, but passes true to
        /// PrintReport.
        /// </summary>
        private void PrintReviewedReportMenuItem_Click(object sender, EventArgs e)
        {
            if (this.isPrinting)
                return;

            this.isPrinting = true;
            Enabled = false;

            try {
                PrintReport(true);
            } catch (Exception ex) {
                MessageBox.Show(
                       this,
                       ex.Message,
                       Application.ProductName,
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Error
                );
            } finally {
                this.isPrinting = false;
                Enabled = true;
                this.Activate();
            }
        }
        /// <summary>
        /// Prints the visible columns of the selected rows as one table form. The caption depends
        /// on the current view, and the header holds the current user's name and the print time.
        /// </summary>
        private void PrintTableReport()
        {
            var dataTable = getDataTableFromSelection();
      
            // More than 28 rows brings up an OK/Cancel warning, and any answer other than OK
            // cancels quietly. For example, 29 selected rows need confirmation, while 28 print
            // directly.
            if (dataTable.Rows.Count > 28)
                if (MessageBox.Show(this, Resources.LargeTableWarning, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                    return;
            // The selected view index picks the caption: 2 gives the recipes title, 3 the
            // calibration title, and every other value the results title. The same name is passed
            // as {TableCaption}.
            switch (_context.ViewResultsSelectedView)
            {
                case 2:
                    dataTable.TableName = Resources.Recipes;
                    break;
                case 3:
                    dataTable.TableName = Resources.Calibration;
                    break;
                default:
                    dataTable.TableName = Resources.Results;
                    break;
            }

            // The keys are placeholders in braces, handed to the form reader together with
            // PrintTableForm.xml and the table.
            var printData = new Dictionary<string, string>();
            printData.Add("{ReportName}", "Halos ● " + Resources.TableReport);
            // The user name is looked up by the numeric UserID in the settings database.
            var userName = _context.SettingsStorage.ReadString($"SELECT Name FROM Users WHERE Id = {_context.UserID};");
            // "F" is the full date/time pattern of the current culture, so the timestamp follows
            // the regional settings.
            var date = DateTime.Now.ToString("F");
            printData.Add("{PrintedByText}", Resources.PrintedBy + ":  " + userName + "  " + date);
            printData.Add("{TableCaption}", dataTable.TableName);

            // The wait cursor covers only form construction and is reset before ReportPrinter
            // shows its own UI.
            this.Cursor = Cursors.WaitCursor;
            DrawableForm Form = DrawableFormReader.GetDrawableForm(_context.Configuration, "PrintTableForm.xml", dataTable, printData);
            this.Cursor = Cursors.Default;

            ReportPrinter reportPrinter = new ReportPrinter(_context);
            var sForms = new List<DrawableForm> { Form };
            reportPrinter.PrintReport(this, "CydaLia® Halos " + Resources.TableReport, sForms);
        }
        
        /// <summary>
        /// Wraps the table report in the same one-at-a-time print guard and error box as the other
        /// print handlers.
        /// </summary>
        private void PrintTableMenuItem_Click(object sender, EventArgs e)
        {
            if (isPrinting)
                return;

            isPrinting = true;
            Enabled = false;

            try
            {
                PrintTableReport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                       this,
                       ex.Message,
                       Application.ProductName,
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Error
                );
            }
            finally
            {
                isPrinting = false;
                Enabled = true;
                this.Activate();
            }

        }
        /// <summary>
        /// Builds one DrawableForm from APT_Report.xml for each selected grid row and prints them
        /// all as one job. Selecting three tests, for example, gives a three-form report.
        /// </summary>
        private void PrintAPTReport()
        {
            this.Cursor = Cursors.WaitCursor;
            var reportForms = new List<DrawableForm>();
           
            foreach (DataGridViewRow row in dgvDataView.SelectedRows) {
            var printData = new Dictionary<string, string>();
            // Only the Id column is copied into the placeholders, as {Id}, and every other cell is
            // skipped.
            foreach (DataGridViewCell cell in row.Cells)
            {
                string columnName = cell.OwningColumn.HeaderText;
                // The value is read before the column name is checked, so every cell of the row
                // must hold a value.
                string columnValue = cell.Value.ToString();
                switch (columnName)
                {
                    case "Id":
                        printData.Add("{" + columnName + "}", columnValue);
                        break;
                }
            }
                // The remaining placeholders are caption texts from resources, not data of the
                // test.
                printData.Add("{AntibioticPotencyTestLabel}", Resources.AntibioticPotencyTest);
            var userName = _context.SettingsStorage.ReadString($"SELECT Name FROM Users WHERE Id = {_context.UserID};");
            var date = DateTime.Now.ToString("F");
            printData.Add("{PrintedByText}", Resources.PrintedBy + ":  " + userName + "  " + date);
            printData.Add("{Pharma}", Resources.ht_Pharma);
            printData.Add("{Name}", Resources.ht_Name);
            printData.Add("{TimeStamp}", Resources.ht_CreationTime);
            printData.Add("{UserName}", Resources.ht_UserName);
            printData.Add("{Comment_01}", Resources.Comment01);
            printData.Add("{Comment_02}", Resources.Comment02);
            printData.Add("{Comment_03}", Resources.Comment03);

            // The whole results storage goes to the form reader for every form, so the forms
            // differ only in their {Id} placeholder.
            var dataset = _context.ResultsStorage;

            DrawableForm Form = DrawableFormReader.GetDrawableForm(_context.Configuration, "APT_Report.xml", dataset, printData);
            reportForms.Add(Form);
            } // close foreach
            // The cursor is reset before the printer dialogs open, since all forms are already
            // built at this point.
            this.Cursor = Cursors.Default;

            ReportPrinter reportPrinter = new ReportPrinter(_context);
            reportPrinter.PrintReport(this, "CydaLia® APT Report", reportForms);
            
        }
        /// <summary>
        /// Wraps the potency test report in the shared isPrinting guard, form disabling and error
        /// box.
        /// </summary>
        private void PrintAPT_ReportMenuItem_Click(object sender, EventArgs e)
        {
            if (this.isPrinting)
                return;

            this.isPrinting = true;
            Enabled = false;

            try
            {
                PrintAPTReport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                          this,
                          ex.Message,
                          Application.ProductName,
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Error
                   );
            }
            finally
            {

                this.isPrinting = false;
                Enabled = true;
                this.Activate();
            }
        }

        /// <summary>
        /// Checks the current user's ModifyRecipe permission before reprocessing. Without it, a
        /// message is shown and nothing runs.
        /// </summary>
        private void ReprocessImageMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (!_context.Permission.AccessPermissionCurrentUser("ModifyRecipe"))
                {
                    MessageBox.Show(Resources.NotEnoughPermissions,
                        Application.ProductName,
                        MessageBoxButtons.OK);
                    return;
                }

                ReprocessImage();
            }
            finally
            {

                // This runs in finally, so the cursor is reset both on the early permission return
                // and when ReprocessImage throws.
                this.Cursor = Cursors.Default;
            }
        }
        private void PurgueResultsMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// GetClipboardContent formats the grid's selected cells. The true argument keeps the data
        /// on the clipboard after the application exits.
        /// </summary>
        private void CopyToClipboardMenuItem_Click(object sender, EventArgs e)
        {
            DataObject content = dgvDataView.GetClipboardContent();
            if (content != null)
            {
                Clipboard.SetDataObject(content, true);
            }
        }

        /// <summary>
        /// Blanks every column's "filter" extended property on the grid's DataTable, reports an
        /// empty filter through DataGridFilterHasChanged, and rebinds the table so the grid
        /// redraws. The cast requires DataSource to be a DataTable.
        /// </summary>
        private void ClearFilterMenuItem_Click(object sender, EventArgs e)
        {

            DataTable dTable = (DataTable)dgvDataView.DataSource;

            foreach (DataColumn cDef in dTable.Columns) {
              cDef.ExtendedProperties["filter"] = string.Empty;
            }
            DataGridFilterHasChanged(string.Empty);

            dgvDataView.DataSource = dTable;
            dgvDataView.Refresh();
        }

        /// <summary>
        /// Reruns image processing for the first selected result, so at least one row must be
        /// selected. It takes that row's GUID, loads the stored images for the result, runs the
        /// first image through _context.RunProcess and then sets Results.Reprocessed.
        /// </summary>
        private void ReprocessImage()
        {
            if (dgvDataView.SelectedRows.Count == 0)
                return;
            string guid = dgvDataView.SelectedRows[0].Cells["GUID"].Value.ToString();
            // A blank GUID gives nothing to look up, so the method returns without processing.
            if (string.IsNullOrWhiteSpace(guid))
                return;

            var image = _context.GetStoredImagesByResultGUID(guid)[0];
            _context.RunProcess(image);
            // The flag is set only after RunProcess returns, so an exception from it leaves the
            // flag unchanged.
            _context.Results.Reprocessed = true;
        }

        #region Export methods
        /// <summary>
        /// Copies the visible columns of the selected rows into a new table whose columns are all
        /// strings and keyed by header text. Each cell's formatted value is used, so numbers and
        /// dates appear as the grid displays them.
        /// </summary>
        private DataTable getDataTableFromSelection()
        {
            DataTable dTable = new DataTable("ExportingPrinting");
            foreach (DataGridViewColumn cColumn in dgvDataView.Columns)
            {
                DataColumn cNewCol = new DataColumn(cColumn.HeaderText, typeof(string));
                // Carries the SourceTableColumn extended property over to the new column when the
                // bound column has one.
                if ((dgvDataView.DataSource as DataTable).Columns[cColumn.Name].ExtendedProperties.ContainsKey("SourceTableColumn"))
                {
                    cNewCol.ExtendedProperties.Add("SourceTableColumn", (dgvDataView.DataSource as DataTable).Columns[cColumn.Name].ExtendedProperties["SourceTableColumn"]);
                }
               
                        // Hidden columns are dropped here and in the row loop below, and both use
                        // the same Visible test so rows and columns stay aligned.
                        if (dgvDataView.Columns[cColumn.Name].Visible)
                        {
                            dTable.Columns.Add(cNewCol);
                        }
            }
            // Rows are added in SelectedRows enumeration order, and the reversal at the end flips
            // that order.
            foreach (DataGridViewRow cRow in dgvDataView.SelectedRows) {
                DataRow dNewRow = dTable.NewRow();

                foreach (DataGridViewColumn cColumn in dgvDataView.Columns)
                {
                    if (cColumn.Visible) {
                        dNewRow.SetField<string>(cColumn.HeaderText, cRow.Cells[cColumn.Name].FormattedValue.ToString());
                    }
                }

                dTable.Rows.Add(dNewRow);
            }
                
            // AcceptChanges marks the freshly added rows as unchanged before the table is copied.
            dTable.AcceptChanges();

                return ReverseTable(dTable);
        }
        /// <summary>
        /// Copies the schema and rows into a new table in reverse order. For rows A, B, C, step i
        /// reads index Count - 1 - i (0→2, 1→1, 2→0), giving C, B, A.
        /// </summary>
        private DataTable ReverseTable(DataTable table)
        {
            // Clone  table's structure.
            DataTable newTable = table.Clone();
            newTable.TableName = table.TableName;

            // Fill datatable in a reverse way.
            int rowCount = table.Rows.Count;
            for (int i = 0; i < rowCount; i++)
            {
                DataRow row = newTable.NewRow();
                // The values are copied through ItemArray into a new row, because a DataRow can
                // belong to only one table.
                row.ItemArray = table.Rows[table.Rows.Count - 1 - i].ItemArray;
                newTable.Rows.Add(row);
            }

            //Accept the changes.
            newTable.AcceptChanges();
            return newTable;
        }

        /// <summary>
        /// Entry point for the potency test export. With a selection it returns the saved file
        /// name; it returns null when nothing is selected, the save dialog is cancelled or an
        /// exception is caught here.
        /// </summary>
        private string ExportDataAntibioticPotencyTest()
        {
            string content = null;
            if (dgvDataView.SelectedRows.Count > 0)
            {
                try
                {
                    var dataObject = dgvDataView.GetClipboardContent();

                    // The selection lands on the clipboard before the save dialog opens, so it
                    // stays there even if the export is cancelled.
                    Clipboard.SetDataObject(dataObject, true);

                    content = ExportAntibioticPotencyTest(dataObject, dgvDataView.SelectedRows);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        this,
                        Resources.ErrorExportingData + "\n\n" + ex.Message,
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );

                    content = null;
                }
            }
            else
            {
                MessageBox.Show(
                        this,
                        Resources.AtLeastOneRowSelected,
                        Application.ProductName,
                        MessageBoxButtons.OK
                 );

                content = null;
            }

            return content;
        }

        /// <summary>
        /// Follows the same selection check, clipboard copy and error handling as the potency
        /// export, but hands off to Export.
        /// </summary>
        private string ExportData()
        {
            string content = null;
            if (dgvDataView.SelectedRows.Count > 0)
            {
                try
                {
                    var dataObject = dgvDataView.GetClipboardContent();

                    Clipboard.SetDataObject(dataObject, true);

                    content = Export(dataObject, dgvDataView.SelectedRows);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        this,
                        Resources.ErrorExportingData + "\n\n" + ex.Message,
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );

                    content = null;
                }
            }
            else
            {
                MessageBox.Show(
                        this,
                        Resources.AtLeastOneRowSelected,
                        Application.ProductName,
                        MessageBoxButtons.OK
                 );

                content = null;
            }

            return content;
        }

        /// <summary>
        /// Builds the potency test export text from the selected rows. Definition lines come
        /// straight from the grid cells; two database queries supply the standard and unknown rows,
        /// which are routed into separate builders. The builders are joined in a fixed section
        /// order at the end, with tab-separated fields and "\n" line endings.
        /// </summary>
        private string GetAntibioticPotencyTestExportContent(DataGridViewSelectedRowCollection rows)
        {
            StringBuilder fullContent = new StringBuilder();

            StringBuilder definitionContent = new StringBuilder();
            StringBuilder standarContent = new StringBuilder();
            StringBuilder unknownContent = new StringBuilder();
            StringBuilder calculatedContent = new StringBuilder();
            StringBuilder UnknownResultContent = new StringBuilder();

            List<string> list = new List<string>();

            // definition headers
            definitionContent.Append("TimeStamp\tPharma\tName\tComment_01\tComment_02\tComment_03\tN repetitions\tN unknowns\tUser name\n");

            // raw data headers
            standarContent.Append("Standard\tName\tComment_01\tComment_02\tComment_03\tConcentration\tRepetition\tPlateId\tComment\tD01[ref]\tD02\tD03[ref]\tD04\tD05[ref]\tD06\tRecipeName\n");
            // Has the same 16-column layout as the standard raw-data header, except that the first
            // column holds the unknown's name.
            unknownContent.Append("Unknown name\tName\tComment_01\tComment_02\tComment_03\tConcentration\tRepetition\tPlateId\tComment\tD01[ref]\tD02\tD03[ref]\tD04\tD05[ref]\tD06\tRecipeName\n");


            // calculated headers
            calculatedContent.Append("Standard\tName\tComment_01\tComment_02\tComment_03\tConcentration\tMean\tSD\tPercentRSD\tMean_Sample\tSD_Sample\tPercentRSD_Sample\tCorrected_Mean\n");
            // The unknown results header has no Concentration column and adds LNU, CU and
            // EqPotency after Corrected_Mean.
            UnknownResultContent.Append("Unknown Name\tName\tComment_01\tComment_02\tComment_03\tMean\tSD\tPercentRSD\tMean_Sample\tSD_Sample\tPercentRSD_Sample\tCorrected_Mean\tLNU\tCU\tEqPotency\n");

            // Each selected row adds one definition line, and its Id goes into the list that both
            // queries use to filter APT_TestLayout.
            foreach (DataGridViewRow row in rows)
            {
                list.Add(row.Cells["Id"].Value.ToString());
                // Appending a DBNull cell writes an empty string, which leaves an empty field
                // between two tabs.
                definitionContent.Append(row.Cells["TimeStamp"].Value.ToString())
                                 .Append("\t")
                                 .Append((row.Cells["Pharma"].Value))
                                 .Append("\t")
                                 .Append(row.Cells["Name"].Value)
                                 .Append("\t")
                                 .Append(row.Cells["Comment_01"].Value);
                definitionContent.Append("\t")
                                 .Append(row.Cells["Comment_02"].Value)
                                 .Append("\t")
                                 .Append(row.Cells["Comment_03"].Value)
                                 .Append("\t")
                                 .Append(row.Cells["NRepetitions"].Value)
                                 .Append("\t");
                definitionContent.Append(row.Cells["NUnknown"].Value)
                                 .Append("\t")
                                 .Append(row.Cells["UserName"].Value)
                                 .Append("\n");
                 list.Add(row.Cells["Id"].Value.ToString());
            }

      
            //get raw data
            string queryStd;
            // Selects * plus six computed columns, D_01 to D_06. Each is null when
            // APT_StandardsInvalidations holds a row for the same assignation at that
            // DiameterPosition (0 to 5), and otherwise the stored diameter. An invalidation at
            // position 2, for example, makes D_03 null, which is exported as an empty field.
            queryStd = "select *,";

            queryStd = queryStd + " case exists (Select * from APT_StandardsInvalidations where StandardAssignationId = APT_StdInv.[StandardAssignationId] and DiameterPosition=0) when 1 then null else D01 END as D_01, ";
            queryStd = queryStd + " case exists (Select * from APT_StandardsInvalidations where StandardAssignationId = APT_StdInv.[StandardAssignationId] and DiameterPosition=1) when 1 then null else D02 END as D_02, ";
            queryStd = queryStd + " case exists (Select * from APT_StandardsInvalidations where StandardAssignationId = APT_StdInv.[StandardAssignationId] and DiameterPosition=2) when 1 then null else D03 END as D_03, ";
            queryStd = queryStd + " case exists (Select * from APT_StandardsInvalidations where StandardAssignationId = APT_StdInv.[StandardAssignationId] and DiameterPosition=3) when 1 then null else D04 END as D_04, ";
            queryStd = queryStd + " case exists (Select * from APT_StandardsInvalidations where StandardAssignationId = APT_StdInv.[StandardAssignationId] and DiameterPosition=4) when 1 then null else D05 END as D_05, ";
            queryStd = queryStd + " case exists (Select * from APT_StandardsInvalidations where StandardAssignationId = APT_StdInv.[StandardAssignationId] and DiameterPosition=5) when 1 then null else D06 END as D_06 ";
         
            // The joins chain layout → standard set → assignation → process results, and add the
            // set's standard results and each assignation's invalidation rows.
            queryStd = queryStd + " from APT_TestLayout ";
            queryStd = queryStd + " left join APT_StandardSet on (APT_TestLayout.Id = APT_StandardSet.[TestLayoutId]) ";
            queryStd = queryStd + " left join APT_StandardAssignation on (APT_StandardSet.Id = APT_StandardAssignation.StandardSetId) ";
            queryStd = queryStd + " left join ProcessResults on (ProcessResults.Id = APT_StandardAssignation.[ProcessResults]) ";
            queryStd = queryStd + " left join APT_StandardResults on (APT_StandardResults.[StandardSetId] = APT_StandardSet.[Id]) ";
            queryStd = queryStd + " left join APT_StandardsInvalidations as APT_StdInv on (APT_StandardAssignation.Id=APT_StdInv.[StandardAssignationId]) ";
            // Each Id is parsed as a long with the invariant culture and written back as an
            // integer literal, so a non-numeric Id throws FormatException before any query runs.
            queryStd = queryStd + " where APT_TestLayout.Id in (" + string.Join(",", list.Select(id => long.Parse(id, CultureInfo.InvariantCulture))) + ") ";
            // The invalidation join yields one row per invalidated position. Grouping by standard,
            // concentration, plate and the raw diameters folds these back into one line per
            // measurement.
            queryStd = queryStd + " Group by StandardId, Concentration, PlateId, D01, D02, D03, D04, D05, D06; ";


            if (list.Count > 0)
            {
                var sampleRawData = _context.ResultsStorage.ReadTable("sampleRawData", queryStd);
                foreach (DataRow row in sampleRawData.Rows)
                {
                    // Rows with IsReference false get a raw-data line. The cast requires the
                    // column to be read as a boolean, so a DBNull there throws.
                    if (!(bool)row["IsReference"])
                    {
                        standarContent.Append(row["StandardId"]).Append("\t")
                            .Append(row["Name"])
                            .Append("\t")
                            .Append(row["Comment_01"])
                            .Append("\t")
                            .Append(row["Comment_02"])
                            .Append("\t")
                            .Append(row["Comment_03"])
                            .Append("\t");
                            standarContent.Append(row["Concentration"])
                            .Append("\t")
                            .Append(row["Repetition"])
                            .Append("\t")
                            .Append(row["PlateId"])
                            .Append("\t")
                            .Append(row["Comment"])
                            .Append("\t");


                        standarContent.Append(row["D_01"])
                                          .Append("\t")
                                          .Append(row["D_02"])
                                          .Append("\t")
                                          .Append(row["D_03"])
                                          .Append("\t")
                                          .Append(row["D_04"])
                                          .Append("\t")
                                          .Append(row["D_05"])
                                          .Append("\t")
                                          .Append(row["D_06"])
                                          .Append("\t");
                            standarContent.Append(row["RecipeName"])
                            .Append("\n");


                        // Only the first repetition also writes a fitting-line row, so the
                        // statistics appear once per group. Repetitions 1, 2 and 3, for example,
                        // give three raw lines but only one fitting line.
                        if (int.Parse(row["Repetition"].ToString()) == 1)
                        {
                            calculatedContent.Append(row["StandardId"]).Append("\t")
                            .Append(row["Name"])
                            .Append("\t")
                            .Append(row["Comment_01"])
                            .Append("\t")
                            .Append(row["Comment_02"])
                            .Append("\t")
                            .Append(row["Comment_03"])
                            .Append("\t");
                            calculatedContent.Append(row["Concentration"])
                            .Append("\t");
                            calculatedContent.Append(row["Mean"])
                            .Append("\t")
                            .Append(row["SD"])
                             .Append("\t")
                            .Append(row["PercentRSD"])
                             .Append("\t");
                            calculatedContent.Append(row["Mean_Sample"])
                            .Append("\t")
                            .Append(row["SD_Sample"])
                             .Append("\t")
                            .Append(row["PercentRSD_Sample"])
                            .Append("\t")
                            .Append(row["Corrected_Mean"])
                             .Append("\t");
                            calculatedContent.Append("\n");

                        }
                    }
                    else
                    {
                        // Reference rows write only a fitting-line row, carrying Concentration and
                        // Corrected_Mean with no raw-data line.
                        calculatedContent.Append(row["StandardId"]).Append("\t")
                           .Append(row["Name"])
                           .Append("\t")
                           .Append(row["Comment_01"])
                           .Append("\t")
                           .Append(row["Comment_02"])
                           .Append("\t")
                           .Append(row["Comment_03"])
                           .Append("\t");
                        calculatedContent.Append(row["Concentration"])
                          .Append("\t");
                        // Six tabs leave Mean through PercentRSD_Sample empty. For example,
                        // "Conc\t" plus six tabs puts Corrected_Mean into the seventh field after
                        // Concentration, under its own header.
                        calculatedContent.Append("\t")
                            .Append("\t")
                            .Append("\t")
                            .Append("\t")
                            .Append("\t")
                            .Append("\t")
                            .Append(row["Corrected_Mean"])
                            .Append("\t");
                        calculatedContent.Append("\n");

                    }

                }
            }

            // UnknownResult

            //get raw data
            string queryUnknown;
            // Aliases the unknown set's name as UnknownName, so it is read explicitly instead of
            // through whichever Name column "*" returns from the joined tables.
            queryUnknown = "select APT_UnknownSet.Name as UnknownName, *,  ";

            // Applies the same per-position invalidation test as the standards query, against
            // APT_UnknownsInvalidations, so invalidated unknown diameters export as empty fields.
            queryUnknown = queryUnknown + " case exists (Select * from APT_UnknownsInvalidations where UnknownAssignationId = APT_UknInv.[UnknownAssignationId] and DiameterPosition=0) when 1 then null else D01 END as D_01, ";
            queryUnknown = queryUnknown + " case exists (Select * from APT_UnknownsInvalidations where UnknownAssignationId = APT_UknInv.[UnknownAssignationId] and DiameterPosition=1) when 1 then null else D02 END as D_02, ";
            queryUnknown = queryUnknown + " case exists (Select * from APT_UnknownsInvalidations where UnknownAssignationId = APT_UknInv.[UnknownAssignationId] and DiameterPosition=2) when 1 then null else D03 END as D_03, ";
            queryUnknown = queryUnknown + " case exists (Select * from APT_UnknownsInvalidations where UnknownAssignationId = APT_UknInv.[UnknownAssignationId] and DiameterPosition=3) when 1 then null else D04 END as D_04, ";
            queryUnknown = queryUnknown + " case exists (Select * from APT_UnknownsInvalidations where UnknownAssignationId = APT_UknInv.[UnknownAssignationId] and DiameterPosition=4) when 1 then null else D05 END as D_05, ";
            queryUnknown = queryUnknown + " case exists (Select * from APT_UnknownsInvalidations where UnknownAssignationId = APT_UknInv.[UnknownAssignationId] and DiameterPosition=5) when 1 then null else D06 END as D_06 ";

            queryUnknown = queryUnknown + " from APT_TestLayout ";
            queryUnknown = queryUnknown + " left join APT_StandardSet on (APT_TestLayout.Id = APT_StandardSet.[TestLayoutId]) ";
            queryUnknown = queryUnknown + " left join APT_UnknownSet on (APT_TestLayout.Id = APT_UnknownSet.[TestLayoutId]) ";
            queryUnknown = queryUnknown + " left join APT_UnknownAssignation on (APT_UnknownSet.Id = APT_UnknownAssignation.UnknownId) ";
            queryUnknown = queryUnknown + " left join ProcessResults on (ProcessResults.Id = APT_UnknownAssignation.[ProcessResults]) ";
            queryUnknown = queryUnknown + " left join APT_UnknownResults on (APT_UnknownResults.[unknownSetId] = APT_UnknownSet.[Id]) ";
            queryUnknown = queryUnknown + " left join APT_UnknownsInvalidations as APT_UknInv on (APT_UnknownAssignation.Id=APT_UknInv.[UnknownAssignationId]) ";
            // Keeps only rows with IsReference = 1. Grouping by unknown name, plate and raw
            // diameters folds together the rows multiplied by the invalidation join.
            queryUnknown = queryUnknown + " where APT_TestLayout.Id in (" + string.Join(",", list.Select(id => long.Parse(id, CultureInfo.InvariantCulture))) + ") and IsReference = 1 ";
            queryUnknown = queryUnknown + " Group by APT_UnknownSet.Name, PlateId, D01, D02, D03, D04, D05, D06; ";

            if (list.Count > 0)
            {
                var unknownData = _context.ResultsStorage.ReadTable("UnknownData", queryUnknown);
                // First pass: every row becomes one line of unknown raw data.
                foreach (DataRow row in unknownData.Rows)
                {
                        unknownContent.Append(row["UnknownName"]).Append("\t")
                            .Append(row["Name"])
                            .Append("\t")
                            .Append(row["Comment_01"])
                            .Append("\t")
                            .Append(row["Comment_02"])
                            .Append("\t")
                            .Append(row["Comment_03"])
                            .Append("\t");
                    unknownContent.Append(row["Concentration"])
                        .Append("\t")
                        .Append(row["Repetition"])
                        .Append("\t")
                        .Append(row["PlateId"])
                        .Append("\t")
                        .Append(row["Comment"])
                        .Append("\t");


                    unknownContent.Append(row["D_01"])
                                      .Append("\t")
                                      .Append(row["D_02"])
                                      .Append("\t")
                                      .Append(row["D_03"])
                                      .Append("\t")
                                      .Append(row["D_04"])
                                      .Append("\t")
                                      .Append(row["D_05"])
                                      .Append("\t")
                                      .Append(row["D_06"])
                                      .Append("\t");
                    unknownContent.Append(row["RecipeName"]);


                    unknownContent.Append("\n");
                }

                // Second pass over the same table: only repetition 1 writes a result line, so each
                // unknown's Mean, LNU, CU and EqPotency appear once.
                foreach (DataRow row in unknownData.Rows)
                {
                    // The repetition is parsed from its text, so a DBNull value gives an empty
                    // string and int.Parse throws.
                    if (int.Parse(row["Repetition"].ToString()) == 1)
                    {
                        UnknownResultContent.Append(row["UnknownName"]).Append("\t")
                            .Append(row["Name"])
                            .Append("\t")
                            .Append(row["Comment_01"])
                            .Append("\t")
                            .Append(row["Comment_02"])
                            .Append("\t")
                            .Append(row["Comment_03"])
                            .Append("\t");
                        UnknownResultContent.Append(row["Mean"])
                            .Append("\t")
                            .Append(row["SD"])
                            .Append("\t")
                            .Append(row["PercentRSD"])
                         .Append("\t");

                        UnknownResultContent.Append(row["Mean_Sample"])
                        .Append("\t")
                        .Append(row["SD_Sample"])
                        .Append("\t")
                        .Append(row["PercentRSD_Sample"])
                        .Append("\t")
                        .Append(row["Corrected_Mean"])
                        .Append("\t");
                        UnknownResultContent.Append(row["LNU"])
                            .Append("\t")
                            .Append(row["CU"])
                            .Append("\t")
                            .Append(row["EqPotency"]);
                        UnknownResultContent.Append("\n");
                    }
                }
            }

            // Sections go out in the order Definition, standard raw data, unknown raw data,
            // fitting line and unknown results, each starting with a title line. Each builder
            // already ends in "\n", so the two extra "\n" leave two blank lines between sections,
            // and the last section has no trailing separator.
            fullContent.Append("Definition");
            fullContent.Append("\n");
            fullContent.Append(definitionContent.ToString());
            fullContent.Append("\n");
            fullContent.Append("\n");
            fullContent.Append("Standard raw data");
            fullContent.Append("\n");
            fullContent.Append(standarContent.ToString());
            fullContent.Append("\n");
            fullContent.Append("\n");
            fullContent.Append("Unknown raw data");
            fullContent.Append("\n");
            fullContent.Append(unknownContent.ToString());
            fullContent.Append("\n");
            fullContent.Append("\n");
            fullContent.Append("Fitting line");
            fullContent.Append("\n");
            fullContent.Append(calculatedContent.ToString());
            fullContent.Append("\n");
            fullContent.Append("\n");
            fullContent.Append("Unknown");
            fullContent.Append("\n");
            fullContent.Append(UnknownResultContent.ToString());

            return fullContent.ToString();
        }
        
        /// <summary>
        /// Asks for a target file and writes the export there. It returns the chosen path, or null
        /// if the dialog is cancelled or building or writing the content fails.
        /// </summary>
        private string ExportAntibioticPotencyTest(DataObject dataObject, DataGridViewSelectedRowCollection rows)
        {
            string fileName = null;

            // dataObject is only checked for null. The content itself is built from rows.
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = "ExportedAntibioticPotencyTestData";
            // The filter entries come from FileTypesForAntibioticPotencyTestExport, and their
            // order sets the FilterIndex values handled in the switch below.
            saveFileDialog.Filter = string.Join("|", FileTypesForAntibioticPotencyTestExport);
            // The dialog starts in the user's Documents folder. RestoreDirectory puts the
            // process's current directory back after the dialog closes.
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.Title = Resources.Export;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = saveFileDialog.FileName;

                try
                {
                    // The content is built only after the user confirms, so query errors are
                    // caught here and reported with the file-access message.
                    string content = GetAntibioticPotencyTestExportContent(rows);
                    
                    // FilterIndex is 1-based. Index 1 replaces every tab with the current
                    // culture's list separator (a comma in en-US, a semicolon in many European
                    // cultures), and index 2 writes the tab-separated text unchanged. Both write
                    // UTF-8.
                    switch (saveFileDialog.FilterIndex)
                    {
                        case 1:
                            File.WriteAllText(fileName, content.Replace("\t", CultureInfo.CurrentCulture.TextInfo.ListSeparator), Encoding.UTF8);
                            break;
                        case 2:
                            File.WriteAllText(fileName, content, Encoding.UTF8);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        this,
                        Resources.ErrorAccessingFile + "\n\n" + ex.Message,
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );

                    // On failure the error is shown and null is returned, so callers treat a
                    // failed write the same as a cancelled dialog.
                    fileName = null;
                }
            }

            return fileName;
        }

        #endregion
    }
}
