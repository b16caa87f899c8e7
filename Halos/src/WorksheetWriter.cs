/*
 * Writes the "worksheet" table of a DataSet to a CSV file, an XML file or an Excel workbook, and
 * writes the "ExtendedWorksheet" table back to an IStorage. The CSV and XML layouts are the ones
 * WorksheetReader reads. The writers never modify the caller's DataSet, except for the constraint
 * flag that writeToIStorage switches off.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Halos.Data;
using Halos.Properties;
using Excel = Microsoft.Office.Interop.Excel;

namespace Halos
{
    public class WorksheetWriter
    {
        public static void writeToIStorage(DataSet worksheet, IStorage storage)
        {
            worksheet.EnforceConstraints = false;
            // The first ExtendedWorksheet row is passed to DeleteRow keyed on "name", before the
            // new rows are written. An empty table throws here.
            storage.DeleteRow("Worksheets", "name", worksheet.Tables["ExtendedWorksheet"].Rows[0]);

            DataTable dataTableExtendedWorksheet = worksheet.Tables["ExtendedWorksheet"].Copy();
            // Renamed so storage.setTable receives the storage table name.
            dataTableExtendedWorksheet.TableName = "Worksheets";
            storage.setTable(dataTableExtendedWorksheet);
        }

        public static void writeToFileCSV(DataSet worksheet, string path)
        {
            // Uses the same culture separator the reader splits on. Values are written through
            // ToString without quoting.
            string ListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            StringBuilder stringBuilder = new StringBuilder();

            string[] array = new string[worksheet.Tables["worksheet"].Columns.Count];
            for (int i = 0; i < worksheet.Tables["worksheet"].Columns.Count; i++)
            {
                array[i] = worksheet.Tables["worksheet"].Columns[i].ColumnName;
            }
            stringBuilder.Append(string.Join(ListSeparator, array));

            foreach (DataRow dataRow in worksheet.Tables["worksheet"].Rows)
            {
                // Each row is prefixed with "\r\n", so the file has no trailing newline.
                stringBuilder.Append("\r\n");
                array = new string[worksheet.Tables["worksheet"].Columns.Count];
                for (int j = 0; j < worksheet.Tables["worksheet"].Columns.Count; j++)
                {
                    array[j] = dataRow[j].ToString();
                }
                stringBuilder.Append(string.Join(ListSeparator, array));
            }
            File.WriteAllText(path, stringBuilder.ToString());
        }

        public static void writeToFileXML(DataSet worksheet, string path)
        {
            // Works on a copy, so removing ExtendedWorksheet does not touch the caller's set.
            DataSet mySet = worksheet.Copy();
            if (mySet.Tables.Contains("ExtendedWorksheet"))
                mySet.Tables.Remove("ExtendedWorksheet");
            mySet.WriteXml(path);
        }

        public static void writeToXLSX(DataSet worksheet, string path)
        {
            Excel.Application excelApp;
            try
            {
                excelApp = new Excel.Application();
            }
            catch
            {
                // Without a working Excel installation the user is told, and no file is written.
                MessageBox.Show(Resources.MicrosoftExcelIsNeeded, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            Excel.Workbook wb = excelApp.Workbooks.Add();

            DataTable dataTableLocal = worksheet.Tables["worksheet"].Copy();

            object[,] cells = new object[1, dataTableLocal.Columns.Count];

            Excel.Worksheet ws;
            for (int i = 0; i < dataTableLocal.Columns.Count; i++)
            {
                cells[0, i] = dataTableLocal.Columns[i].ColumnName;
            }

            ws = wb.Worksheets.Add();
            // Headers go to row 1 in one range assignment.
            ws.Range[ws.Cells[1, 1], ws.Cells[1, dataTableLocal.Columns.Count]].Value2 = cells;
            if (dataTableLocal.Rows.Count > 0)
            {
                // The data range starts at row 2. For 3 rows and 4 columns it spans A2:D5 and is
                // filled with one Value2 assignment. An empty table writes only the header row.
                Excel.Range dataRange = ws.Range[ws.Cells[2, 1], ws.Cells[dataTableLocal.Rows.Count + 1, dataTableLocal.Columns.Count]];
                object[,] values = new object[dataTableLocal.Rows.Count, dataTableLocal.Columns.Count];
                for (int row = 0; row < dataTableLocal.Rows.Count; row++)
                {
                    for (int column = 0; column < dataTableLocal.Columns.Count; column++)
                    {
                        values[row, column] = dataTableLocal.Rows[row].ItemArray[column];
                    }
                }
                dataRange.Value2 = values;
            }
            wb.SaveAs(path);
            wb.Close();
        }
    }
}
