using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;

namespace Halos.PrintingForms
{
    /// <summary>
    /// A text written inside a box of Width x Height (millimetres) at InsertPoint + Offset, and
    /// below the previous drawable when Relative. StrValue holds the template value (in storage
    /// mode an SQL query whose scalar becomes TextToPrint); Replacements are applied to both.
    /// </summary>
    public class DrawableText : IDrawable
    {
        private const float Resolution = 300f;
        private const float PixelsPerMillimetre = Resolution / 25.4f;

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
        /// of the page.
        /// </summary>
        public bool Draw(Graphics graphics)
        {
            PointF locationToDraw = new PointF(Offset.X + InsertPoint.X,
                Offset.Y + (Relative ? (float)LastDrawnY : 0) + InsertPoint.Y);
            if (locationToDraw.Y + (float)Height + (float)BottomPadding > PageBottom(graphics))
            {
                return false;
            }
            RectangleF box = new RectangleF(locationToDraw.X + (float)HorzPadding, locationToDraw.Y,
                (float)(Width - 2 * HorzPadding), (float)Height);
            DrawString(graphics, Replace(TextToPrint, Replacements), MyFontFamily, MyFontSize, FontStyle.Regular, MyFontColor, box, Alignments);
            AlreadyPrinted = true;
            LastDrawnY = locationToDraw.Y + Height;
            return true;
        }

        /// <summary>
        /// Bottom of the visible clip in page units (millimetres); no limit when the graphics
        /// cannot tell it (libgdiplus gives an empty or negative visible clip on printers).
        /// </summary>
        internal static float PageBottom(Graphics graphics)
        {
            RectangleF visible = graphics.VisibleClipBounds;
            return visible.Width > 0 && visible.Height > 0 ? visible.Bottom : float.MaxValue;
        }

        /// <summary>
        /// Writes text in a box given in millimetres, font size in millimetres. The text is laid
        /// out in pixels on a 300 dpi picture that is then drawn into the box: libgdiplus (Mono)
        /// places text wrongly, or not at all, on graphics measured in millimetres.
        /// </summary>
        internal static void DrawString(Graphics graphics, string text, string fontFamily, float fontSize, FontStyle style, Color color, RectangleF box, StringFormat format)
        {
            int width = (int)Math.Ceiling(box.Width * PixelsPerMillimetre);
            int height = (int)Math.Ceiling(box.Height * PixelsPerMillimetre);
            if (string.IsNullOrEmpty(text) || width <= 0 || height <= 0)
            {
                return;
            }
            using (Bitmap picture = new Bitmap(width, height))
            {
                picture.SetResolution(Resolution, Resolution);
                using (Graphics pictureGraphics = Graphics.FromImage(picture))
                using (Font font = new Font(fontFamily, fontSize * PixelsPerMillimetre, style, GraphicsUnit.Pixel))
                using (Brush brush = new SolidBrush(color))
                {
                    pictureGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                    pictureGraphics.DrawString(text, font, brush, new RectangleF(0, 0, width, height), format ?? StringFormat.GenericDefault);
                }
                graphics.DrawImage(picture, box);
            }
        }

        /// <summary>
        /// Size in millimetres the text takes on one line.
        /// </summary>
        internal static SizeF MeasureString(string text, string fontFamily, float fontSize, FontStyle style)
        {
            using (Bitmap picture = new Bitmap(1, 1))
            using (Graphics pictureGraphics = Graphics.FromImage(picture))
            using (Font font = new Font(fontFamily, fontSize * PixelsPerMillimetre, style, GraphicsUnit.Pixel))
            {
                SizeF size = pictureGraphics.MeasureString(text ?? string.Empty, font);
                return new SizeF(size.Width / PixelsPerMillimetre, size.Height / PixelsPerMillimetre);
            }
        }
    }
}
