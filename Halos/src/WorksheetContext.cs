using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Halos
{
    /// <summary>
    /// The worksheet in use on the process screen: a named list of plate ids, each with the
    /// recipe (and optionally the threshold) to measure it with. Worksheets are stored in the
    /// settings database and can be read from and written to .xlsx, .xls, .csv and .xml files.
    /// </summary>
    public class WorksheetContext
    {
        private readonly HalosContext _context;

        internal WorksheetContext(HalosContext context)
        {
            _context = context;
        }

        public string WorksheetName { get; set; }

        /// <summary>
        /// Holds the table "worksheet" (Plate_Id, Recipe_Name, Threshold).
        /// </summary>
        public DataSet WorksheetData { get; set; }

        /// <summary>
        /// The empty "worksheet" table every reader fills.
        /// </summary>
        public static DataTable GetTableWorksheet()
        {
            DataTable table = new DataTable("worksheet");
            table.Columns.Add("Plate_Id", typeof(string));
            table.Columns.Add("Recipe_Name", typeof(string));
            table.Columns.Add("Threshold", typeof(double));
            return table;
        }

        public DataSet GetWorksheetDataFromDataBase(string name)
        {
            WorksheetName = name;
            return WorksheetReader.readStorage(_context.SettingsStorage, name);
        }

        /// <summary>
        /// Reads the file into WorksheetData; the worksheet takes the file's name.
        /// </summary>
        public void GetWorksheetDataFromFile(string fileName)
        {
            WorksheetData = WorksheetReader.readFile(fileName);
            WorksheetName = Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>
        /// Stores WorksheetData under WorksheetName, replacing what was stored under that name,
        /// stamped with the current user and time; rows without a plate id are left out. A
        /// worksheet left with no plates is discarded.
        /// </summary>
        public void SaveWorksheetDataToDataBase()
        {
            DataTable extended = new DataTable("ExtendedWorksheet");
            extended.Columns.Add("Plate_Id", typeof(string));
            extended.Columns.Add("Recipe_Name", typeof(string));
            extended.Columns.Add("Threshold", typeof(double));
            extended.Columns.Add("name", typeof(string));
            extended.Columns.Add("CreatedBy", typeof(long));
            extended.Columns.Add("CreatedTime", typeof(DateTime));
            extended.Columns.Add("UTCCreatedTime", typeof(DateTime));
            DateTime now = DateTime.Now;
            foreach (DataRow row in WorksheetData.Tables["worksheet"].Rows)
            {
                if (row.RowState != DataRowState.Deleted && !string.IsNullOrWhiteSpace(row["Plate_Id"].ToString()))
                {
                    extended.Rows.Add(row["Plate_Id"], row["Recipe_Name"], row["Threshold"], WorksheetName, _context.UserID, now, now.ToUniversalTime());
                }
            }
            if (extended.Rows.Count == 0)
            {
                Discard(WorksheetName);
                return;
            }
            DataSet set = new DataSet("data");
            set.Tables.Add(extended);
            WorksheetWriter.writeToIStorage(set, _context.SettingsStorage);
        }

        /// <summary>
        /// Writes WorksheetData to a file of the kind its extension names (.xlsx, .csv or .xml).
        /// </summary>
        public void WriteToFile(string path)
        {
            switch (Path.GetExtension(path).ToLower())
            {
                case ".csv":
                    WorksheetWriter.writeToFileCSV(WorksheetData, path);
                    break;
                case ".xml":
                    WorksheetWriter.writeToFileXML(WorksheetData, path);
                    break;
                default:
                    WorksheetWriter.writeToXLSX(WorksheetData, path);
                    break;
            }
        }

        /// <summary>
        /// Marks the stored worksheet as discarded by the current user; it stays in the table
        /// for the record.
        /// </summary>
        internal void Discard(string name)
        {
            DateTime now = DateTime.Now;
            HalosContext.Execute(_context.SettingsStorage,
                "UPDATE Worksheets SET DiscardedBy = @user, DiscardedTime = @time, UTCDiscardedTime = @utcTime WHERE name = @name AND DiscardedBy IS NULL;",
                new SQLiteParameter("@user", _context.UserID), new SQLiteParameter("@time", now),
                new SQLiteParameter("@utcTime", now.ToUniversalTime()), new SQLiteParameter("@name", name));
        }

        /// <summary>
        /// Names of the stored worksheets that are not discarded.
        /// </summary>
        internal static DataTable ReadNames(Data.IStorage settingsStorage)
        {
            return settingsStorage.ReadTable("Worksheets", "SELECT DISTINCT name FROM Worksheets WHERE DiscardedBy IS NULL ORDER BY name;");
        }
    }
}
