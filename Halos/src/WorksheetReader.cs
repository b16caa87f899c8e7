/*
 * Loads a named worksheet from an IStorage or from an .xml or .csv file into a DataSet named
 * "data", and hands .xls and .xlsx paths to getWorksheetFromXLS. Each loader produces a table
 * named "worksheet" with Plate_Id and Recipe_Name columns, which is the table WorksheetWriter
 * reads back out. readStorage also keeps a table "ExtendedWorksheet" that carries the audit
 * columns alongside it. Storage and XML results are built with the worksheet table's primary key
 * or constraints relaxed, while the XML path ends by keying the table on Plate_Id.
 */
using Halos.Data;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Excel = Microsoft.Office.Interop.Excel;

namespace Halos
{
    public partial class WorksheetReader
    {
        /// <summary>
        /// Builds a two-table set: "ExtendedWorksheet" keeps every selected column, and "worksheet"
        /// is a copy stripped of the audit columns. Constraints are off so the copied rows are not
        /// checked against keys.
        /// </summary>
        public static DataSet readStorage(IStorage storage, string name)
        {
            DataSet worksheet = new DataSet("data")
            {
                EnforceConstraints = false
            };

            // Single quotes in the name are doubled before being placed in the SQL literal, so
            // O'Brien becomes O''Brien. Rows with a non-null DiscardedBy are excluded, so only
            // live versions load.
            DataTable dataTableExtendedWorksheet = storage.ReadTable("ExtendedWorksheet", "Select Plate_Id, Recipe_Name, Threshold, name, CreatedBy, CreatedTime, UTCCreatedTime, DiscardedTime, UTCDiscardedTime, DiscardedBy, PreviousVersion from worksheets where Name='" + name.Replace("'", "''") + "'and DiscardedBy is null;");
            dataTableExtendedWorksheet.TableName = "ExtendedWorksheet";

            //worksheet table
            DataTable dataTableWorksheet = dataTableExtendedWorksheet.Copy();
            // The copy carries no key; after the removals below only Plate_Id, Recipe_Name and
            // Threshold remain.
            dataTableWorksheet.PrimaryKey = null;
            dataTableWorksheet.TableName = "worksheet";
            dataTableWorksheet.Columns.Remove("Name");
            dataTableWorksheet.Columns.Remove("CreatedBy");
            dataTableWorksheet.Columns.Remove("CreatedTime");
            dataTableWorksheet.Columns.Remove("UTCCreatedTime");
            dataTableWorksheet.Columns.Remove("PreviousVersion");
            dataTableWorksheet.Columns.Remove("DiscardedTime");
            dataTableWorksheet.Columns.Remove("DiscardedBy");
            dataTableWorksheet.Columns.Remove("UTCDiscardedTime");

            worksheet.Tables.Add(dataTableExtendedWorksheet);
            worksheet.Tables.Add(dataTableWorksheet);
            // Marks all rows Unchanged, so later change tracking starts from the loaded state.
            worksheet.AcceptChanges();
            return worksheet;
        }

        public static DataSet readFile(string path)
        {
            DataSet mySet = null;
            // The extension is matched after lowercasing, so ".CSV" works too. Any other extension
            // leaves mySet null, and null is returned.
            switch (Path.GetExtension(path).ToLower())
            {
                case ".xls":
                case ".xlsx":
                    try
                    {
                        mySet = getWorksheetFromXLS(path);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    break;

                case ".xml":
                    mySet = getWorksheetFromXML(path);
                    break;

                case ".csv":
                    mySet = GetWorksheetFromCSV(path);
                    break;
            }
            return mySet;
        }

        private static DataSet getWorksheetFromXML(string path)
        {
            // A %PROGRAMDATA% placeholder, in any case, becomes the folder it names.
            path = System.Environment.ExpandEnvironmentVariables(path);

            // ReadXml infers the tables from the document.
            DataSet mySet = new DataSet("data");
            // DTDs are rejected, and with no resolver no external resources are fetched while
            // reading.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };
            using (XmlReader reader = XmlReader.Create(path, settings))
            {
                mySet.ReadXml(reader);
            }

            // Files without a "worksheet" table are read from their first table, mapping
            // PlateIdentifier to Plate_Id and PlateOperation to Recipe_Name. Threshold is copied
            // only when that column exists.
            if (!mySet.Tables.Contains("worksheet"))
            {
                DataSet mnSetIn = new DataSet("data");
                mnSetIn.Tables.Add(WorksheetContext.GetTableWorksheet());
                foreach (DataRow row in mySet.Tables[0].Rows)
                {
                    DataRow myRow = mnSetIn.Tables["worksheet"].NewRow();
                    myRow["Plate_Id"] = row["PlateIdentifier"];
                    myRow["Recipe_Name"] = row["PlateOperation"];
                    if (row.Table.Columns.Contains("Threshold"))
                        myRow["Threshold"] = row["Threshold"];

                    mnSetIn.Tables["worksheet"].Rows.Add(myRow);
                }
                // Copy makes the rebuilt set the result, replacing the inferred one.
                mySet = mnSetIn.Copy();
            }

            // Ensures later code can always address a Threshold column, even when the source had
            // none.
            if (!mySet.Tables["worksheet"].Columns.Contains("Threshold"))
            {
                mySet.Tables["worksheet"].Columns.Add("Threshold", typeof(double));
            }

            DataColumn[] columns = new DataColumn[1];
            columns[0] = mySet.Tables["worksheet"].Columns["Plate_Id"];
            // Keying on Plate_Id enforces uniqueness, so duplicate plate ids in the file make this
            // assignment fail.
            mySet.Tables["worksheet"].PrimaryKey = columns;
            return mySet;
        }

        private static DataSet GetWorksheetFromCSV(string path)
        {
            // Fields split on the first character of the current culture's list separator, for
            // example ',' or ';'. Quotes are not treated specially.
            char cs = CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray()[0];
            string csv = File.ReadAllText(path);

            DataSet mySet = new DataSet("data");
            mySet.Tables.Add(WorksheetContext.GetTableWorksheet());

            // Normalises line endings to '\r'. For "a\r\nb", the "\n" becomes "\r" to give
            // "a\r\rb", and the last replace collapses that to "a\rb".
            string[] lines = csv.Replace("\n\r","\r").Replace("\n", "\r").Replace("\r\r", "\r").Split('\r');
            bool headers = true;
            System.Collections.Generic.Dictionary<int, String> ind = new System.Collections.Generic.Dictionary<int, String>();
            foreach (string line in lines)
            {
                // Blank lines are skipped, and the first non-blank line is taken as the header.
                if (!string.IsNullOrWhiteSpace(line))
                {
                    string[] linesplit = line.Split(cs);
                    if (headers)
                    {
                        for (int i = 0; i < linesplit.Length; i++)
                        {
                            ind.Add(i, linesplit[i]);
                        }
                        headers = false;
                    }
                    else
                    {
                        DataRow myRow = mySet.Tables["worksheet"].NewRow();
                        bool isIdTrue = false;
                        for (int j = 0; j < linesplit.Length; j++)
                        {
                            // A header that names a table column directly stores the raw,
                            // untrimmed field. A data line with more fields than the header raises
                            // KeyNotFoundException at ind[j].
                            if (mySet.Tables["worksheet"].Columns.Contains(ind[j]))
                            {
                                myRow[ind[j]] = linesplit[j];
                                if (ind[j].CompareTo("Plate_Id") == 0)
                                {
                                    isIdTrue = true;
                                }
                            }
                            else
                            {
                                // Alternate header names are matched case-insensitively and their
                                // values are trimmed.
                                switch (ind[j].ToLower())
                                {
                                    case "plateidentifier":
                                        myRow["Plate_Id"] = linesplit[j].Trim();
                                        isIdTrue = true;
                                        break;

                                    case "plateoperation":
                                        myRow["Recipe_Name"] = linesplit[j].Trim();
                                        break;

                                    case "threshold":
                                        myRow["Threshold"] = linesplit[j].Trim();
                                        break;
                                }
                            }
                        }
                        // Rows that never set a plate id are dropped.
                        if (isIdTrue)
                            mySet.Tables["worksheet"].Rows.Add(myRow);
                    }
                }
            }

            return mySet;
        }
    }
}
