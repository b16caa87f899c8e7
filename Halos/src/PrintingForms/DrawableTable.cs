using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;

namespace Halos.PrintingForms
{
    /// <summary>
    /// A table of texts: a header row and content rows (filled by DrawableTableFiller), with
    /// columns sharing Width in proportion to their widest text. At most MaxHeight (millimetres)
    /// is drawn per page; the remaining rows are drawn, under a repeated header, on the next call.
    /// </summary>
    public class DrawableTable : IDrawable
    {
        private int _nextRow;

        public double HeaderHeight { get; set; } = 6;
        public string HeaderFontFamily { get; set; } = "Verdana";
        public double HeaderFontSize { get; set; } = 2;
        public Color HeaderFontColor { get; set; } = Color.Black;
        public Color HeaderFillColor { get; set; } = Color.White;
        public StringFormat HeaderRowAlignments { get; set; } = new StringFormat();

        public double ContentHeight { get; set; } = 5;
        public string ContentFontFamily { get; set; } = "Verdana";
        public double ContentFontSize { get; set; } = 2;
        public Color ContentFontColor { get; set; } = Color.Black;
        public Color ContentFillColor { get; set; } = Color.White;
        public StringFormat ContentRowAlignments { get; set; } = new StringFormat();

        /// <summary>
        /// In storage mode the SQL query that gives the rows.
        /// </summary>
        public string StrValue { get; set; }

        public double Width { get; set; } = 100;

        public double MaxHeight { get; set; } = double.MaxValue;

        /// <summary>
        /// Rows name / type / format: how the filler writes a column's values.
        /// </summary>
        public DataTable SpecialFormats { get; set; }

        /// <summary>
        /// Column captions, set by the filler.
        /// </summary>
        public string[] Headers { get; set; } = new string[0];

        /// <summary>
        /// The cells as printed, set by the filler.
        /// </summary>
        public List<string[]> Rows { get; } = new List<string[]>();

        public bool AlreadyPrinted { get; set; }
        public double BottomPadding { get; set; }
        public PointF InsertPoint { get; set; }
        public double LastDrawnY { get; set; }
        public PointF Offset { get; set; }
        public bool Relative { get; set; }
        public Dictionary<string, string> Replacements { get; set; }

        /// <summary>
        /// Draws the header and as many of the rows left as fit; false when rows are left over.
        /// </summary>
        public bool Draw(Graphics graphics)
        {
            if (Headers.Length == 0)
            {
                AlreadyPrinted = true;
                return true;
            }
            float x = Offset.X + InsertPoint.X;
            float y = Offset.Y + (Relative ? (float)LastDrawnY : 0) + InsertPoint.Y;
            float bottom = (float)Math.Min(DrawableText.PageBottom(graphics) - BottomPadding, y + MaxHeight);
            if (y + HeaderHeight + (_nextRow < Rows.Count ? ContentHeight : 0) > bottom)
            {
                return false;
            }
            float[] widths = ColumnWidths();
            DrawRow(graphics, Headers, widths, x, y, (float)HeaderHeight, HeaderFontFamily, (float)HeaderFontSize, FontStyle.Bold, HeaderFontColor, HeaderFillColor, HeaderRowAlignments);
            y += (float)HeaderHeight;
            while (_nextRow < Rows.Count && y + ContentHeight <= bottom)
            {
                DrawRow(graphics, Rows[_nextRow], widths, x, y, (float)ContentHeight, ContentFontFamily, (float)ContentFontSize, FontStyle.Regular, ContentFontColor, ContentFillColor, ContentRowAlignments);
                y += (float)ContentHeight;
                _nextRow++;
            }
            LastDrawnY = y;
            if (_nextRow < Rows.Count)
            {
                return false;
            }
            AlreadyPrinted = true;
            return true;
        }

        private float[] ColumnWidths()
        {
            float[] widths = new float[Headers.Length];
            for (int i = 0; i < Headers.Length; i++)
            {
                widths[i] = DrawableText.MeasureString(Headers[i], HeaderFontFamily, (float)HeaderFontSize, FontStyle.Bold).Width;
                foreach (string[] row in Rows)
                {
                    widths[i] = Math.Max(widths[i], DrawableText.MeasureString(row[i], ContentFontFamily, (float)ContentFontSize, FontStyle.Regular).Width);
                }
                widths[i] += 1;
            }
            float scale = (float)Width / widths.Sum();
            return widths.Select(w => w * scale).ToArray();
        }

        private static void DrawRow(Graphics graphics, string[] cells, float[] widths, float x, float y, float height, string fontFamily, float fontSize, FontStyle style, Color fontColor, Color fillColor, StringFormat format)
        {
            using (Brush fill = new SolidBrush(fillColor))
            using (Pen pen = new Pen(Color.Gray, 0.1f))
            {
                for (int i = 0; i < cells.Length; i++)
                {
                    RectangleF cell = new RectangleF(x, y, widths[i], height);
                    graphics.FillRectangle(fill, cell);
                    graphics.DrawRectangle(pen, cell.X, cell.Y, cell.Width, cell.Height);
                    DrawableText.DrawString(graphics, cells[i], fontFamily, fontSize, style, fontColor, new RectangleF(cell.X + 0.5f, cell.Y, cell.Width - 1, cell.Height), format);
                    x += widths[i];
                }
            }
        }
    }
}
