using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using Halos;
using Halos.Data;

namespace FenriLor
{
    /// <summary>
    /// Stores custom views in the views database: a Views row and one Columns row per column.
    /// Custom views get the ids after the built-in views 0 to 4.
    /// </summary>
    public static class ManageCustomViews
    {
        internal const int LastBuiltInView = 4;

        public static void CreateCustomView(CustomView cv, IStorage viewsStorage)
        {
            long id = Math.Max(viewsStorage.getNextId("Views"), LastBuiltInView + 1);
            // CustomView doubles the quotes of its DataSource for a quoted SQL literal; the value
            // goes in as a parameter here, so it is stored undoubled.
            HalosContext.Execute(viewsStorage, "INSERT INTO Views (Id, Name, Description, DataSource) VALUES (@id, @name, @name, @dataSource);",
                new SQLiteParameter("@id", id), new SQLiteParameter("@name", cv.ViewName), new SQLiteParameter("@dataSource", cv.DataSource.Replace("''", "'")));
            foreach (Column column in cv.List)
            {
                // The column keeps the width and, while its header was not renamed, the resource
                // key of the column it was taken from.
                DataTable original = HalosContext.ReadTable(viewsStorage, "Columns", "SELECT Width, IdResources FROM Columns WHERE Id = @id;", new SQLiteParameter("@id", column.OriginalId));
                object width = original.Rows.Count > 0 ? original.Rows[0]["Width"] : DBNull.Value;
                object idResources = original.Rows.Count > 0 && column.HeaderText == column.ResourcesHeaderText ? original.Rows[0]["IdResources"] : DBNull.Value;
                HalosContext.Execute(viewsStorage,
                    "INSERT INTO Columns (View, Width, HeaderText, FieldOnSource, Type, Format, Visible, Position, IdResources) VALUES (@view, @width, @header, @field, @type, @format, @visible, @position, @idResources);",
                    new SQLiteParameter("@view", id), new SQLiteParameter("@width", width), new SQLiteParameter("@header", column.HeaderText),
                    new SQLiteParameter("@field", column.FieldOnSource), new SQLiteParameter("@type", column.Type), new SQLiteParameter("@format", column.Format),
                    new SQLiteParameter("@visible", column.Visible ? "YES" : "NO"), new SQLiteParameter("@position", column.Position),
                    new SQLiteParameter("@idResources", idResources));
            }
        }

        /// <summary>
        /// Deletes the custom view and its columns. Returns null when done, otherwise the reason.
        /// </summary>
        public static string DeleteCustomView(string name, IStorage viewsStorage)
        {
            try
            {
                DataTable views = HalosContext.ReadTable(viewsStorage, "Views", "SELECT Id FROM Views WHERE Name = @name AND Id > @last;",
                    new SQLiteParameter("@name", name), new SQLiteParameter("@last", LastBuiltInView));
                if (views.Rows.Count == 0)
                {
                    return global::Halos.Properties.Resources.CustomViewsUndefinedError;
                }
                foreach (DataRow view in views.Rows)
                {
                    HalosContext.Execute(viewsStorage, "DELETE FROM Columns WHERE View = @id;", new SQLiteParameter("@id", view["Id"]));
                    HalosContext.Execute(viewsStorage, "DELETE FROM Views WHERE Id = @id;", new SQLiteParameter("@id", view["Id"]));
                }
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// The stored custom views, each with its columns in order. A column's original header
        /// and id are those of the same field in view 0, the list the columns are picked from.
        /// </summary>
        internal static List<CustomView> ReadCustomViews(IStorage viewsStorage)
        {
            List<CustomView> result = new List<CustomView>();
            DataTable views = HalosContext.ReadTable(viewsStorage, "Views", "SELECT Id, Name, DataSource FROM Views WHERE Id > @last ORDER BY Id;", new SQLiteParameter("@last", LastBuiltInView));
            foreach (DataRow view in views.Rows)
            {
                List<Column> columns = new List<Column>();
                DataTable rows = HalosContext.ReadTable(viewsStorage, "Columns",
                    "SELECT c.*, o.Id AS OriginalId, o.HeaderText AS OriginalHeaderText, o.IdResources AS OriginalIdResources FROM Columns c " +
                    "LEFT JOIN Columns o ON o.View = 0 AND o.FieldOnSource = c.FieldOnSource WHERE c.View = @view ORDER BY c.Position;",
                    new SQLiteParameter("@view", view["Id"]));
                foreach (DataRow row in rows.Rows)
                {
                    columns.Add(new Column
                    {
                        Id = Convert.ToInt64(row["Id"]),
                        OriginalId = row.IsNull("OriginalId") ? 0 : Convert.ToInt64(row["OriginalId"]),
                        View = Convert.ToInt64(row["View"]),
                        OriginalHeaderText = row["OriginalHeaderText"].ToString(),
                        HeaderText = row["HeaderText"].ToString(),
                        ResourcesHeaderText = row.IsNull("OriginalIdResources") ? null : global::Halos.Properties.Resources.ResourceManager.GetString(row["OriginalIdResources"].ToString()),
                        FieldOnSource = row["FieldOnSource"].ToString(),
                        Type = row["Type"].ToString(),
                        Format = row["Format"].ToString(),
                        Visible = row["Visible"].ToString().ToUpper().Contains("YES"),
                        Position = row.IsNull("Position") ? 0 : Convert.ToInt64(row["Position"])
                    });
                }
                result.Add(new CustomView(view["Name"].ToString(), columns, view["DataSource"].ToString()));
            }
            return result;
        }
    }
}
