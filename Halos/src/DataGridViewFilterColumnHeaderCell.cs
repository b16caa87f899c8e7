namespace Halos
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Column header with a drop-down button. The button opens the filter dialog that suits the
    /// column's value type (text, number or date); the chosen filter is kept in the bound
    /// DataColumn's "filter" extended property and FilterChanged tells the grid to apply it. A
    /// click elsewhere on the header sorts the column.
    /// </summary>
    public class DataGridViewFilterColumnHeaderCell : DataGridViewColumnHeaderCell
    {
        private const int ButtonWidth = 16;

        public DataGridViewFilterColumnHeaderCell(DataGridViewColumnHeaderCell oldHeaderCell)
        {
            ContextMenuStrip = oldHeaderCell.ContextMenuStrip;
            ErrorText = oldHeaderCell.ErrorText;
            Tag = oldHeaderCell.Tag;
            ToolTipText = oldHeaderCell.ToolTipText;
            Value = oldHeaderCell.Value;
            ValueType = oldHeaderCell.ValueType;
            if (oldHeaderCell.HasStyle)
            {
                Style = oldHeaderCell.Style;
            }
        }

        public event Action<string> FilterChanged;

        public bool FilteringEnabled { get; set; }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);
            // The header is painted before it can be clicked: clicks are taken from here on, and
            // the sorting is done by this cell, so the grid must not sort on the same click.
            HookedGrids.GetValue(DataGridView, grid =>
            {
                grid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
                return new object();
            });
            if (OwningColumn.SortMode != DataGridViewColumnSortMode.Programmatic)
            {
                OwningColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            if (FilteringEnabled && cellBounds.Width > ButtonWidth)
            {
                Rectangle button = ButtonBounds(cellBounds);
                ControlPaint.DrawComboButton(graphics, button, ButtonState.Flat);
                // A column that is being filtered gets its button underlined.
                if (!string.IsNullOrEmpty(CurrentFilter(BoundColumn())))
                {
                    graphics.FillRectangle(Brushes.Blue, button.X, button.Bottom - 2, button.Width, 2);
                }
            }
        }

        private static readonly ConditionalWeakTable<DataGridView, object> HookedGrids = new ConditionalWeakTable<DataGridView, object>();

        /// <summary>
        /// A click on the drop-down button opens the filter dialog, a click elsewhere on the
        /// header sorts; the event's X is relative to the header cell.
        /// </summary>
        private static void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            DataGridViewFilterColumnHeaderCell cell = grid.Columns[e.ColumnIndex].HeaderCell as DataGridViewFilterColumnHeaderCell;
            if (cell == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            if (cell.FilteringEnabled && e.X >= grid.Columns[e.ColumnIndex].Width - ButtonWidth - 2)
            {
                cell.ShowFilterDialog();
            }
            else
            {
                cell.ListSortDirectionToggle();
            }
        }

        private void ListSortDirectionToggle()
        {
            System.ComponentModel.ListSortDirection direction =
                DataGridView.SortedColumn == OwningColumn && DataGridView.SortOrder == SortOrder.Ascending
                    ? System.ComponentModel.ListSortDirection.Descending
                    : System.ComponentModel.ListSortDirection.Ascending;
            DataGridView.Sort(OwningColumn, direction);
        }

        private void ShowFilterDialog()
        {
            DataColumn column = BoundColumn();
            if (column == null)
            {
                return;
            }
            Type type = Nullable.GetUnderlyingType(column.DataType) ?? column.DataType;
            string initialFilter = CurrentFilter(column) ?? string.Empty;
            string format = OwningColumn.DefaultCellStyle.Format;
            Form dialog;
            Func<string> columnFilter;
            if (type == typeof(DateTime))
            {
                DateTimeColumnFilterDialog dateDialog = new DateTimeColumnFilterDialog(column.Table, column.ColumnName, type, initialFilter, format, CultureInfo.CurrentCulture);
                dialog = dateDialog;
                columnFilter = () => dateDialog.ColumnFilter;
            }
            else if (Type.GetTypeCode(type) >= TypeCode.SByte && Type.GetTypeCode(type) <= TypeCode.Decimal)
            {
                NumberColumnFilterDialog numberDialog = new NumberColumnFilterDialog(column.Table, column.ColumnName, type, initialFilter, format, CultureInfo.CurrentCulture);
                dialog = numberDialog;
                columnFilter = () => numberDialog.ColumnFilter;
            }
            else
            {
                StringColumnFilterDialog stringDialog = new StringColumnFilterDialog(column.Table, column.ColumnName, type, initialFilter, format, CultureInfo.CurrentCulture);
                dialog = stringDialog;
                columnFilter = () => stringDialog.ColumnFilter;
            }
            using (dialog)
            {
                if (dialog.ShowDialog(DataGridView.FindForm()) != DialogResult.OK)
                {
                    return;
                }
                column.ExtendedProperties["filter"] = columnFilter();
            }
            DataGridView.InvalidateCell(this);
            FilterChanged?.Invoke(OwningColumn.Name);
        }

        private DataColumn BoundColumn()
        {
            DataTable table = DataGridView?.DataSource as DataTable;
            if (table == null || OwningColumn == null || !table.Columns.Contains(OwningColumn.DataPropertyName))
            {
                return null;
            }
            return table.Columns[OwningColumn.DataPropertyName];
        }

        private static string CurrentFilter(DataColumn column)
        {
            return column?.ExtendedProperties["filter"] as string;
        }

        private static Rectangle ButtonBounds(Rectangle cellBounds)
        {
            int height = Math.Min(ButtonWidth, cellBounds.Height - 4);
            return new Rectangle(cellBounds.Right - ButtonWidth - 2, cellBounds.Top + (cellBounds.Height - height) / 2, ButtonWidth, height);
        }
    }
}
