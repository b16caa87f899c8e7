using Halos.Data;
using System.Collections.Generic;
using System.Data;

namespace Halos.PrintingForms
{
    /// <summary>
    /// Turns the first row of a DataTable, or of the drawable's Data query (with its
    /// replacements) run on a storage, into name / value pairs: column caption and value.
    /// </summary>
    public class DrawablePropertiesFiller
    {
        private readonly DrawableProperties _drawable;
        private readonly DataTable _dataTable;
        private readonly IStorage _storage;

        public DrawablePropertiesFiller(DrawableProperties drawable, DataTable dataTable)
        {
            _drawable = drawable;
            _dataTable = dataTable;
        }

        public DrawablePropertiesFiller(DrawableProperties drawable, IStorage storage)
        {
            _drawable = drawable;
            _storage = storage;
        }

        public void fill()
        {
            DataTable table = DrawableTableFiller.Read(_dataTable, _storage, _drawable.Data, _drawable.Replacements);
            _drawable.Properties.Clear();
            if (table == null || table.Rows.Count == 0)
            {
                return;
            }
            foreach (DataColumn column in table.Columns)
            {
                _drawable.Properties.Add(new KeyValuePair<string, string>(column.Caption, table.Rows[0][column].ToString()));
            }
        }
    }
}
