using System;
using System.Data;
using System.Linq;

namespace Halos.Data
{
    /// <summary>
    /// Turns a view's column definitions (rows of the Columns table) into the table the view
    /// shows, and copies query rows into it.
    /// </summary>
    public static class ViewAdapter
    {
        /// <summary>
        /// One column per definition, named after its field and typed after its Type (INTEGER,
        /// REAL, TIMESTAMP, anything else text). Each column gets the caption (the resource named
        /// by IdResources, else HeaderText) and the extended properties the grid reads: "index"
        /// (rank by Position), "visible" (Visible is YES), "filter" (empty), "type" and "format".
        /// </summary>
        public static DataTable GetEmptyTable(DataTable columnsDefinition)
        {
            DataTable table = new DataTable();
            foreach (DataRow definition in columnsDefinition.Rows.Cast<DataRow>().OrderBy(r => r["Position"] is DBNull ? long.MaxValue : Convert.ToInt64(r["Position"])))
            {
                string field = definition["FieldOnSource"].ToString();
                if (table.Columns.Contains(field))
                {
                    continue;
                }
                string type = definition["Type"].ToString().ToUpperInvariant();
                DataColumn column = table.Columns.Add(field, ClrType(type));
                string caption = definition["IdResources"] is DBNull ? null : global::Halos.Properties.Resources.ResourceManager.GetString(definition["IdResources"].ToString());
                column.Caption = string.IsNullOrEmpty(caption) ? definition["HeaderText"].ToString() : caption;
                column.ExtendedProperties["index"] = table.Columns.Count - 1;
                column.ExtendedProperties["visible"] = definition["Visible"].ToString().ToUpperInvariant().Contains("YES");
                column.ExtendedProperties["filter"] = string.Empty;
                column.ExtendedProperties["type"] = type;
                column.ExtendedProperties["format"] = definition["Format"].ToString();
            }
            return table;
        }

        /// <summary>
        /// Fills every column of the target row that the source row also has, converting the
        /// value to the target column's type.
        /// </summary>
        public static DataRow FillLoadRow(DataRow target, DataRow source)
        {
            foreach (DataColumn column in target.Table.Columns)
            {
                if (!source.Table.Columns.Contains(column.ColumnName) || source.IsNull(column.ColumnName))
                {
                    continue;
                }
                object value = source[column.ColumnName];
                target[column] = column.DataType == typeof(object) || column.DataType.IsInstanceOfType(value)
                    ? value
                    : Convert.ChangeType(value, column.DataType, System.Globalization.CultureInfo.InvariantCulture);
            }
            return target;
        }

        private static Type ClrType(string type)
        {
            switch (type)
            {
                case "INTEGER":
                    return typeof(int);
                case "REAL":
                    return typeof(double);
                case "TIMESTAMP":
                    return typeof(DateTime);
                default:
                    return typeof(string);
            }
        }
    }
}
