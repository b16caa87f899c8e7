using Halos.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace Halos.PrintingForms
{
    /// <summary>
    /// Puts the rows of a DataTable, or of the table's query (StrValue with its replacements)
    /// run on a storage, into a DrawableTable as texts, using the SpecialFormats of its columns.
    /// </summary>
    public class DrawableTableFiller
    {
        private readonly DrawableTable _drawable;
        private readonly DataTable _dataTable;
        private readonly IStorage _storage;

        public double BottomPadding { get; set; }

        public DrawableTableFiller(DrawableTable drawable, DataTable dataTable)
        {
            _drawable = drawable;
            _dataTable = dataTable;
        }

        public DrawableTableFiller(DrawableTable drawable, IStorage storage)
        {
            _drawable = drawable;
            _storage = storage;
        }

        public void fill()
        {
            _drawable.BottomPadding = BottomPadding;
            DataTable table = Read(_dataTable, _storage, _drawable.StrValue, _drawable.Replacements);
            if (table == null)
            {
                return;
            }
            _drawable.Headers = new string[table.Columns.Count];
            for (int i = 0; i < table.Columns.Count; i++)
            {
                _drawable.Headers[i] = table.Columns[i].Caption;
            }
            _drawable.Rows.Clear();
            foreach (DataRow row in table.Rows)
            {
                string[] cells = new string[table.Columns.Count];
                for (int i = 0; i < cells.Length; i++)
                {
                    cells[i] = Format(table.Columns[i].ColumnName, row[i]);
                }
                _drawable.Rows.Add(cells);
            }
        }

        /// <summary>
        /// The given table, else the query (with the replacements) run on the storage; null when
        /// there is neither or the query fails (a select list the report left empty, fields not
        /// ticked, gives nothing to print).
        /// </summary>
        internal static DataTable Read(DataTable table, IStorage storage, string query, Dictionary<string, string> replacements)
        {
            if (table != null || storage == null || string.IsNullOrWhiteSpace(query))
            {
                return table;
            }
            try
            {
                return storage.ReadTable("table", DrawableText.Replace(query, replacements));
            }
            catch (DbException)
            {
                return null;
            }
        }

        /// <summary>
        /// A value of a column listed in SpecialFormats (name after the replacements, e.g.
        /// {ht_D01}) is read as that type (double, int, datetime) and written with that format;
        /// anything else as its text.
        /// </summary>
        private string Format(string column, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            if (_drawable.SpecialFormats != null)
            {
                foreach (DataRow format in _drawable.SpecialFormats.Rows)
                {
                    if (!string.Equals(DrawableText.Replace((string)format["name"], _drawable.Replacements), column, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                    switch (((string)format["type"]).ToLower())
                    {
                        case "double":
                        case "real":
                        case "float":
                            double number;
                            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                            {
                                return number.ToString((string)format["format"]);
                            }
                            break;
                        case "int":
                        case "integer":
                            long integer;
                            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
                            {
                                return integer.ToString((string)format["format"]);
                            }
                            break;
                        case "datetime":
                            DateTime date;
                            if (value is DateTime)
                            {
                                return ((DateTime)value).ToString((string)format["format"]);
                            }
                            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                            {
                                return date.ToString((string)format["format"]);
                            }
                            break;
                    }
                }
            }
            return value.ToString();
        }
    }
}
