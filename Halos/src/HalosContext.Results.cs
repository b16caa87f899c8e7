using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Halos.Data;

namespace Halos
{
    /// <summary>
    /// Results side of the context: the table of the selected view, purging and compacting the
    /// results databases, exporting a result's images, and the worksheet in use.
    /// </summary>
    public partial class HalosContext
    {
        private WorksheetContext _worksheetContext;

        /// <summary>
        /// Rows of the selected view, named "&lt;view name&gt;_&lt;view id&gt;". Every column carries
        /// the extended properties "index", "visible" and "filter" (and "type"/"format" when the
        /// view defines it) and a caption in the current language.
        /// </summary>
        public DataTable ElementsToShow { get; private set; }

        /// <summary>
        /// What the main window runs after it changed stored data that the grid shows.
        /// </summary>
        public Action RefreshResults => RefreshDataToShow;

        public WorksheetContext WorksheetContext
        {
            get { return _worksheetContext ?? (_worksheetContext = new WorksheetContext(this)); }
        }

        /// <summary>
        /// Reads the selected view's query and column definitions from the views database, runs
        /// the query on the database it belongs to (recipes and calibrations live in the settings
        /// database, everything else in the results database) and publishes the rows.
        /// </summary>
        public void RefreshDataToShow()
        {
            int view = ViewResultsSelectedView;
            DataTable viewRow = ReadTable(ViewsStorage, "Views", "SELECT Name, DataSource FROM Views WHERE Id = @id;", new SQLiteParameter("@id", view));
            if (viewRow.Rows.Count == 0)
            {
                return;
            }
            DataTable columns = ReadTable(ViewsStorage, "Columns", "SELECT * FROM Columns WHERE View = @view ORDER BY Position;", new SQLiteParameter("@view", view));
            IStorage source = (view == 2 || view == 3) ? SettingsStorage : ResultsStorage;
            DataTable data = source.ReadTable("DataSource", viewRow.Rows[0]["DataSource"].ToString());

            DataTable shown = ViewAdapter.GetEmptyTable(columns);
            // Fields the view does not list are kept hidden: the menus need them (GUID, Id, Name).
            foreach (DataColumn column in data.Columns)
            {
                if (!shown.Columns.Contains(column.ColumnName))
                {
                    DataColumn hidden = shown.Columns.Add(column.ColumnName, column.DataType == typeof(long) ? typeof(int) : column.DataType);
                    hidden.ExtendedProperties["index"] = shown.Columns.Count - 1;
                    hidden.ExtendedProperties["visible"] = false;
                    hidden.ExtendedProperties["filter"] = string.Empty;
                }
            }
            foreach (DataRow row in data.Rows)
            {
                shown.Rows.Add(ViewAdapter.FillLoadRow(shown.NewRow(), row));
            }
            shown.AcceptChanges();
            shown.TableName = viewRow.Rows[0]["Name"] + "_" + view;
            ElementsToShow = shown;
            NotifyPropertyChanged(nameof(ElementsToShow));
        }

        /// <summary>
        /// Results created before the date are written to the folder (one XML per result, with its
        /// images when it has any) and then deleted: only their images when onlyImages is set,
        /// otherwise the images and the results. A result whose file could not be written stays.
        /// </summary>
        public void ButtonPurge(DateTime date, string folderDestination, bool onlyImages)
        {
            DataTable old = ReadTable(ResultsStorage, "ProcessResults", "SELECT Id, GUID FROM ProcessResults WHERE CreationTime < @date;", new SQLiteParameter("@date", date));
            ResultExporter withImages = new ResultExporter(folderDestination, true, this);
            ResultExporter withoutImages = new ResultExporter(folderDestination, false, this);
            foreach (DataRow row in old.Rows)
            {
                int id = Convert.ToInt32(row["Id"]);
                string guid = row["GUID"].ToString();
                bool hasImages = Convert.ToInt64(ReadTable(ImagesStorage, "Images", "SELECT COUNT(*) FROM Images WHERE ProcessResultGUID = @guid;", new SQLiteParameter("@guid", guid)).Rows[0][0]) > 0;
                if (onlyImages && !hasImages)
                {
                    continue;
                }
                (hasImages ? withImages : withoutImages).ExportResult(id);
                if (!File.Exists(Path.Combine(folderDestination, string.Format("{0:D8}.xml", id))))
                {
                    continue;
                }
                Execute(ImagesStorage, "DELETE FROM Images WHERE ProcessResultGUID = @guid;", new SQLiteParameter("@guid", guid));
                if (!onlyImages)
                {
                    Execute(ResultsStorage, "DELETE FROM ProcessResults WHERE Id = @id;", new SQLiteParameter("@id", id));
                }
            }
            RefreshDataToShow();
        }

        /// <summary>
        /// Gives the space of deleted rows back to the file system.
        /// </summary>
        public void VacuumResultsDatabases()
        {
            Execute(ResultsStorage, "VACUUM;");
            Execute(ImagesStorage, "VACUUM;");
        }

        /// <summary>
        /// Saves the result's stored images as PNG files in the folder: the captured image and
        /// the captured image with the processing overlay drawn on it.
        /// </summary>
        public void ExportProcessResultImages(string guid, string folder)
        {
            Bitmap[] images = GetStoredImagesByResultGUID(guid);
            if (images == null)
            {
                return;
            }
            using Bitmap captured = images[0];
            using Bitmap overlay = images[1];
            // The caller ends the folder with a backslash, which is no separator off Windows.
            folder = folder.TrimEnd('\\', '/');
            Directory.CreateDirectory(folder);
            images[0].Save(Path.Combine(folder, guid + "_Captured.png"), ImageFormat.Png);
            using (Bitmap processed = (Bitmap)images[0].Clone())
            {
                using (Graphics g = Graphics.FromImage(processed))
                {
                    g.DrawImage(images[1], 0, 0, processed.Width, processed.Height);
                }
                processed.Save(Path.Combine(folder, guid + "_Processed.png"), ImageFormat.Png);
            }
        }

        /// <summary>
        /// Runs a query with parameters on one of the storages.
        /// </summary>
        internal static DataTable ReadTable(IStorage storage, string tableName, string query, params SQLiteParameter[] parameters)
        {
            SQLiteConnection connection = (SQLiteConnection)storage.Connect();
            try
            {
                using (SQLiteCommand command = new SQLiteCommand(query, connection))
                {
                    command.Parameters.AddRange(parameters);
                    DataTable table = new DataTable(tableName);
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        table.Load(reader);
                    }
                    return table;
                }
            }
            finally
            {
                storage.Disconnect(connection);
            }
        }

        /// <summary>
        /// Runs a statement with parameters on one of the storages; returns the rows it changed.
        /// </summary>
        internal static int Execute(IStorage storage, string statement, params SQLiteParameter[] parameters)
        {
            SQLiteConnection connection = (SQLiteConnection)storage.Connect();
            try
            {
                using (SQLiteCommand command = new SQLiteCommand(statement, connection))
                {
                    command.Parameters.AddRange(parameters);
                    return command.ExecuteNonQuery();
                }
            }
            finally
            {
                storage.Disconnect(connection);
            }
        }
    }
}
