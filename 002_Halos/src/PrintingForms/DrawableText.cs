using System.Collections.Generic;
using System.Drawing;

namespace Halos.PrintingForms
{
    /// <summary>
    /// A text written inside a box of Width x Height (millimetres) at InsertPoint + Offset, and
    /// below the previous drawable when Relative. StrValue holds the template value (in storage
    /// mode an SQL query whose scalar becomes TextToPrint); Replacements are applied to both.
    /// </summary>
    public class DrawableText : IDrawable
    {
        private string _strValue;

        public StringFormat Alignments { get; set; }

        public StringFormat MyStringFormat
        {
            get { return Alignments; }
            set { Alignments = value; }
        }

        public Color MyFontColor { get; set; } = Color.Black;

        public string MyFontFamily { get; set; } = "Verdana";

        public float MyFontSize { get; set; } = 2f;

        public double Width { get; set; } = 20;

        public double Height { get; set; } = 10;

        public double HorzPadding { get; set; }

        /// <summary>
        /// The template value with the replacements applied.
        /// </summary>
        public string StrValue
        {
            get { return Replace(_strValue, Replacements); }
            set { _strValue = value; }
        }

        public string TextToPrint { get; set; }

        public bool AlreadyPrinted { get; set; }

        public double BottomPadding { get; set; }

        public PointF InsertPoint { get; set; }

        public double LastDrawnY { get; set; }

        public PointF Offset { get; set; }

        public bool Relative { get; set; }

        public Dictionary<string, string> Replacements { get; set; } = new Dictionary<string, string>();

        public DrawableText()
        {
            Alignments = new StringFormat();
        }

        public DrawableText(string value, string myFontFamily, float myFontSize, double width, double height, PointF insertPoint, StringFormat stringFormat)
        {
            _strValue = value;
            TextToPrint = value;
            MyFontFamily = myFontFamily;
            MyFontSize = myFontSize;
            Width = width;
            Height = height;
            InsertPoint = insertPoint;
            Alignments = stringFormat;
        }

        /// <summary>
        /// Applies every {key} of the dictionary to the text, in dictionary order.
        /// </summary>
        internal static string Replace(string text, Dictionary<string, string> replacements)
        {
            if (text == null || replacements == null)
            {
                return text;
            }
            foreach (KeyValuePair<string, string> replacement in replacements)
            {
                text = text.Replace(replacement.Key, replacement.Value);
            }
            return text;
        }

        /// <summary>
        /// Draws the text; false (nothing drawn) when its box plus BottomPadding passes the bottom
        /// of the visible clip.
        /// </summary>
        public bool Draw(Graphics graphics)
        {
            PointF locationToDraw = new PointF(Offset.X + InsertPoint.X,
                Offset.Y + (Relative ? (float)LastDrawnY : 0) + InsertPoint.Y);
            if (locationToDraw.Y + (float)Height + (float)BottomPadding > graphics.VisibleClipBounds.Bottom)
            {
                return false;
            }
            RectangleF box = new RectangleF(locationToDraw.X + (float)HorzPadding, locationToDraw.Y,
                (float)(Width - 2 * HorzPadding), (float)Height);
            using (Font font = new Font(MyFontFamily, MyFontSize, FontStyle.Regular, GraphicsUnit.Millimeter))
            using (Brush brush = new SolidBrush(MyFontColor))
            {
                graphics.DrawString(Replace(TextToPrint, Replacements) ?? string.Empty, font, brush, box, Alignments ?? StringFormat.GenericDefault);
            }
            AlreadyPrinted = true;
            LastDrawnY = locationToDraw.Y + Height;
            return true;
        }
    }
}
