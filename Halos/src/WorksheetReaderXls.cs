using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using ExcelDataReader;

namespace Halos
{
    public partial class WorksheetReader
    {
        /// <summary>
        /// Reads the first sheet of an .xls or .xlsx file. The first row names the columns
        /// (Plate_Id, Recipe_Name, Threshold, or PlateIdentifier, PlateOperation, Threshold, in
        /// any case and order); rows without a plate id are skipped.
        /// </summary>
        private static DataSet getWorksheetFromXLS(string path)
        {
            DataSet mySet = new DataSet("data");
            DataTable worksheet = WorksheetContext.GetTableWorksheet();
            mySet.Tables.Add(worksheet);
            using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                Dictionary<int, string> columns = new Dictionary<int, string>();
                if (!reader.Read())
                {
                    return mySet;
                }
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    switch (Convert.ToString(reader.GetValue(i)).Trim().ToLower())
                    {
                        case "plate_id":
                        case "plateidentifier":
                            columns[i] = "Plate_Id";
                            break;
                        case "recipe_name":
                        case "plateoperation":
                            columns[i] = "Recipe_Name";
                            break;
                        case "threshold":
                            columns[i] = "Threshold";
                            break;
                    }
                }
                while (reader.Read())
                {
                    DataRow row = worksheet.NewRow();
                    foreach (KeyValuePair<int, string> column in columns)
                    {
                        object value = column.Key < reader.FieldCount ? reader.GetValue(column.Key) : null;
                        if (value != null && !(value is string && string.IsNullOrWhiteSpace((string)value)))
                        {
                            row[column.Value] = value is string ? ((string)value).Trim() : value;
                        }
                    }
                    if (!row.IsNull("Plate_Id"))
                    {
                        worksheet.Rows.Add(row);
                    }
                }
            }
            return mySet;
        }
    }
}
