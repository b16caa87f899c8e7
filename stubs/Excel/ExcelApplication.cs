// Stand-in for the Microsoft Excel COM server (Excel.Application, progid "Excel.Application",
// CLSID 00024500-0000-0000-C000-000000000046) as the program reaches it through
// Microsoft.Office.Interop.Excel: Application, Workbooks, Workbook, Worksheet and
// XlSaveAsAccessMode, plus managed implementations of the project's own Range and Sheets
// declarations (Halos/src/Microsoft/Office/Interop/Excel/InteropExcelnterfaces.cs).
// Cells live in memory; Workbook.SaveAs writes them as an Office Open XML workbook (.xlsx).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public class Workbooks
    {
        /// <summary>
        /// A new workbook with one empty sheet, as Excel starts one.
        /// </summary>
        public Workbook Add(object Template = null)
        {
            Workbook workbook = new Workbook();
            workbook.Worksheets.Add();
            return workbook;
        }
    }

    public class Workbook
    {
        private readonly SheetCollection _sheets = new SheetCollection();

        public Sheets Worksheets
        {
            get { return _sheets; }
        }

        /// <summary>
        /// Writes every sheet, in order, to an .xlsx file.
        /// </summary>
        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange,
            object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            List<Worksheet> sheets = _sheets.Items;
            using (FileStream file = new FileStream((string)Filename, FileMode.Create))
            using (ZipArchive zip = new ZipArchive(file, ZipArchiveMode.Create))
            {
                StringBuilder types = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                    + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>");
                StringBuilder book = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" "
                    + "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets>");
                StringBuilder bookRels = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">");
                for (int i = 1; i <= sheets.Count; i++)
                {
                    types.Append("<Override PartName=\"/xl/worksheets/sheet" + i + ".xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>");
                    book.Append("<sheet name=\"" + SecurityElement.Escape(sheets[i - 1].Name) + "\" sheetId=\"" + i + "\" r:id=\"rId" + i + "\"/>");
                    bookRels.Append("<Relationship Id=\"rId" + i + "\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet" + i + ".xml\"/>");
                    Write(zip, "xl/worksheets/sheet" + i + ".xml", sheets[i - 1].ToXml());
                }
                Write(zip, "[Content_Types].xml", types.Append("</Types>").ToString());
                Write(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Write(zip, "xl/workbook.xml", book.Append("</sheets></workbook>").ToString());
                Write(zip, "xl/_rels/workbook.xml.rels", bookRels.Append("</Relationships>").ToString());
            }
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            _sheets.Items.Clear();
        }

        private static void Write(ZipArchive zip, string name, string content)
        {
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                writer.Write(content);
            }
        }
    }

    public class Worksheet
    {
        internal readonly SortedDictionary<int, SortedDictionary<int, object>> Rows = new SortedDictionary<int, SortedDictionary<int, object>>();

        internal Worksheet(string name)
        {
            Name = name;
            Cells = new SheetRange(this, 1, 1, 1048576, 16384);
        }

        public string Name { get; set; }

        /// <summary>
        /// All cells of the sheet; Cells[row, column] is one cell.
        /// </summary>
        public Range Cells { get; }

        /// <summary>
        /// Range[first, last] is the block between two cells.
        /// </summary>
        public Range Range
        {
            get { return Cells; }
        }

        internal void SetCell(int row, int column, object value)
        {
            if (!Rows.TryGetValue(row, out SortedDictionary<int, object> cells))
            {
                Rows[row] = cells = new SortedDictionary<int, object>();
            }
            cells[column] = value;
        }

        internal object GetCell(int row, int column)
        {
            return Rows.TryGetValue(row, out SortedDictionary<int, object> cells) && cells.TryGetValue(column, out object value) ? value : null;
        }

        /// <summary>
        /// Numbers and booleans as values, everything else as inline text; empty cells left out.
        /// </summary>
        internal string ToXml()
        {
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            foreach (KeyValuePair<int, SortedDictionary<int, object>> row in Rows)
            {
                xml.Append("<row r=\"" + row.Key + "\">");
                foreach (KeyValuePair<int, object> cell in row.Value)
                {
                    object value = cell.Value;
                    if (value == null || value is DBNull || value == Type.Missing)
                    {
                        continue;
                    }
                    string reference = ColumnName(cell.Key) + row.Key;
                    if (value is bool)
                    {
                        xml.Append("<c r=\"" + reference + "\" t=\"b\"><v>" + ((bool)value ? "1" : "0") + "</v></c>");
                    }
                    else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                        || value is long || value is ulong || value is float || value is double || value is decimal)
                    {
                        xml.Append("<c r=\"" + reference + "\"><v>" + Convert.ToString(value, CultureInfo.InvariantCulture) + "</v></c>");
                    }
                    else
                    {
                        xml.Append("<c r=\"" + reference + "\" t=\"inlineStr\"><is><t xml:space=\"preserve\">"
                            + SecurityElement.Escape(Convert.ToString(value, CultureInfo.CurrentCulture)) + "</t></is></c>");
                    }
                }
                xml.Append("</row>");
            }
            return xml.Append("</sheetData></worksheet>").ToString();
        }

        private static string ColumnName(int column)
        {
            string name = string.Empty;
            for (; column > 0; column = (column - 1) / 26)
            {
                name = (char)('A' + (column - 1) % 26) + name;
            }
            return name;
        }
    }

    /// <summary>
    /// The sheets of a workbook; Add puts a new sheet first, as Excel does before the active one.
    /// </summary>
    internal class SheetCollection : Sheets
    {
        internal readonly List<Worksheet> Items = new List<Worksheet>();
        private int _created;

        public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            Worksheet sheet = new Worksheet("Sheet" + ++_created);
            Items.Insert(0, sheet);
            return sheet;
        }

        public dynamic this[object Index]
        {
            get { return Index is string ? Items.First(s => s.Name == (string)Index) : Items[Convert.ToInt32(Index) - 1]; }
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    /// <summary>
    /// A block of cells of one sheet, rows and columns counted from 1.
    /// </summary>
    internal class SheetRange : Range
    {
        private readonly Worksheet _sheet;
        private readonly int _row;
        private readonly int _column;
        private readonly int _rows;
        private readonly int _columns;

        internal SheetRange(Worksheet sheet, int row, int column, int rows, int columns)
        {
            _sheet = sheet;
            _row = row;
            _column = column;
            _rows = rows;
            _columns = columns;
        }

        public Range Cells
        {
            get { return this; }
        }

        /// <summary>
        /// Two cells give the block between them; a row and a column give that cell, counted
        /// from this block's first cell.
        /// </summary>
        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get
            {
                SheetRange first = RowIndex as SheetRange;
                SheetRange last = ColumnIndex as SheetRange;
                if (first != null && last != null)
                {
                    int row = Math.Min(first._row, last._row);
                    int column = Math.Min(first._column, last._column);
                    return new SheetRange(_sheet, row, column, Math.Max(first._row + first._rows, last._row + last._rows) - row,
                        Math.Max(first._column + first._columns, last._column + last._columns) - column);
                }
                return new SheetRange(_sheet, _row + Convert.ToInt32(RowIndex) - 1, _column + Convert.ToInt32(ColumnIndex) - 1, 1, 1);
            }
            set
            {
                ((SheetRange)this[RowIndex, ColumnIndex]).Value2 = value;
            }
        }

        public void set_Value(object RangeValueDataType, object p1)
        {
            Value2 = p1;
        }

        public object get_Value(object RangeValueDataType)
        {
            return Value2;
        }

        /// <summary>
        /// A two-dimensional array fills the block from its first cell; a single value fills every
        /// cell of the block. Reading gives the value of a single cell, or a 1-based array.
        /// </summary>
        public object Value2
        {
            get
            {
                if (_rows == 1 && _columns == 1)
                {
                    return _sheet.GetCell(_row, _column);
                }
                object[,] values = (object[,])Array.CreateInstance(typeof(object), new[] { _rows, _columns }, new[] { 1, 1 });
                for (int r = 0; r < _rows; r++)
                {
                    for (int c = 0; c < _columns; c++)
                    {
                        values[r + 1, c + 1] = _sheet.GetCell(_row + r, _column + c);
                    }
                }
                return values;
            }
            set
            {
                Array array = value as Array;
                if (array != null && array.Rank == 2)
                {
                    for (int r = 0; r < Math.Min(_rows, array.GetLength(0)); r++)
                    {
                        for (int c = 0; c < Math.Min(_columns, array.GetLength(1)); c++)
                        {
                            _sheet.SetCell(_row + r, _column + c, array.GetValue(array.GetLowerBound(0) + r, array.GetLowerBound(1) + c));
                        }
                    }
                    return;
                }
                for (int r = 0; r < _rows; r++)
                {
                    for (int c = 0; c < _columns; c++)
                    {
                        _sheet.SetCell(_row + r, _column + c, value);
                    }
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            for (int r = 0; r < _rows; r++)
            {
                for (int c = 0; c < _columns; c++)
                {
                    yield return new SheetRange(_sheet, _row + r, _column + c, 1, 1);
                }
            }
        }
    }
}
