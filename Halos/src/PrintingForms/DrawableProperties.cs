using System.Collections.Generic;
using System.Drawing;

namespace Halos.PrintingForms
{
    /// <summary>
    /// A list of name / value pairs, one per line of PropertyHeight: the name in a cell of
    /// PropertyNameWidth, the value in a cell of PropertyValueWidth beside it. Data is what the
    /// filler reads the pairs from (in storage mode an SQL query; each column is one pair).
    /// </summary>
    public class DrawableProperties : IDrawable
    {
        public string Data { get; set; }

        public float PropertyHeight { get; set; } = 5;

        public StringFormat PropertyNameAlignments { get; set; } = new StringFormat();
        public Color PropertyNameFillColor { get; set; } = Color.White;
        public Color PropertyNameFontColor { get; set; } = Color.Black;
        public string PropertyNameFontFamily { get; set; } = "Verdana";
        public float PropertyNameFontSize { get; set; } = 2;
        public float PropertyNameWidth { get; set; } = 40;

        public StringFormat PropertyValueAlignments { get; set; } = new StringFormat();
        public Color PropertyValueFillColor { get; set; } = Color.White;
        public Color PropertyValueFontColor { get; set; } = Color.Black;
        public string PropertyValueFontFamily { get; set; } = "Verdana";
        public float PropertyValueFontSize { get; set; } = 2;
        public float PropertyValueWidth { get; set; } = 80;

        /// <summary>
        /// The pairs as printed, set by the filler.
        /// </summary>
        public List<KeyValuePair<string, string>> Properties { get; } = new List<KeyValuePair<string, string>>();

        public bool AlreadyPrinted { get; set; }
        public double BottomPadding { get; set; }
        public PointF InsertPoint { get; set; }
        public double LastDrawnY { get; set; }
        public PointF Offset { get; set; }
        public bool Relative { get; set; }
        public Dictionary<string, string> Replacements { get; set; }

        /// <summary>
        /// Draws all the pairs, or nothing (false) when they do not fit above the bottom.
        /// </summary>
        public bool Draw(Graphics graphics)
        {
            float x = Offset.X + InsertPoint.X;
            float y = Offset.Y + (Relative ? (float)LastDrawnY : 0) + InsertPoint.Y;
            if (y + Properties.Count * PropertyHeight + BottomPadding > DrawableText.PageBottom(graphics))
            {
                return false;
            }
            foreach (KeyValuePair<string, string> property in Properties)
            {
                DrawCell(graphics, property.Key, new RectangleF(x, y, PropertyNameWidth, PropertyHeight), PropertyNameFontFamily, PropertyNameFontSize, FontStyle.Bold, PropertyNameFontColor, PropertyNameFillColor, PropertyNameAlignments);
                DrawCell(graphics, property.Value, new RectangleF(x + PropertyNameWidth, y, PropertyValueWidth, PropertyHeight), PropertyValueFontFamily, PropertyValueFontSize, FontStyle.Regular, PropertyValueFontColor, PropertyValueFillColor, PropertyValueAlignments);
                y += PropertyHeight;
            }
            LastDrawnY = y;
            AlreadyPrinted = true;
            return true;
        }

        private static void DrawCell(Graphics graphics, string text, RectangleF cell, string fontFamily, float fontSize, FontStyle style, Color fontColor, Color fillColor, StringFormat format)
        {
            using (Brush fill = new SolidBrush(fillColor))
            {
                graphics.FillRectangle(fill, cell);
            }
            DrawableText.DrawString(graphics, text, fontFamily, fontSize, style, fontColor, new RectangleF(cell.X + 0.5f, cell.Y, cell.Width - 1, cell.Height), format);
        }
    }
}
