using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Halos.PrintingForms
{
    /// <summary>
    /// An image drawn Width millimetres wide (height kept in proportion). The picture is the
    /// Bitmap set by the printer (ImageMode / FileName through ImageHandler) or else the file
    /// FilePath, or FileName inside Folder.
    /// </summary>
    public class DrawableBitmap : IDrawable
    {
        public double Width { get; set; } = 50;

        public string FilePath { get; set; }

        public string ImageMode { get; set; } = string.Empty;

        private string _fileName;

        public string Folder { get; set; }

        /// <summary>
        /// The template value with the replacements applied (in storage mode an SQL query whose
        /// result then replaces it).
        /// </summary>
        public string FileName
        {
            get { return DrawableText.Replace(_fileName, Replacements); }
            set { _fileName = value; }
        }

        public Bitmap Bitmap { get; set; }

        public bool AlreadyPrinted { get; set; }
        public double BottomPadding { get; set; }
        public PointF InsertPoint { get; set; }
        public double LastDrawnY { get; set; }
        public PointF Offset { get; set; }
        public bool Relative { get; set; }
        public Dictionary<string, string> Replacements { get; set; }

        /// <summary>
        /// Draws the picture; false when it does not fit above the bottom. No picture: nothing
        /// drawn, true.
        /// </summary>
        public bool Draw(Graphics graphics)
        {
            Image image = Bitmap ?? LoadFile();
            float x = Offset.X + InsertPoint.X;
            float y = Offset.Y + (Relative ? (float)LastDrawnY : 0) + InsertPoint.Y;
            if (image == null)
            {
                LastDrawnY = y;
                AlreadyPrinted = true;
                return true;
            }
            float height = (float)Width * image.Height / image.Width;
            if (y + height + BottomPadding > DrawableText.PageBottom(graphics))
            {
                return false;
            }
            graphics.DrawImage(image, x, y, (float)Width, height);
            LastDrawnY = y + height;
            AlreadyPrinted = true;
            return true;
        }

        private Image LoadFile()
        {
            string path = FilePath;
            if (string.IsNullOrWhiteSpace(path) && !string.IsNullOrWhiteSpace(FileName))
            {
                path = Path.Combine(DrawableText.Replace(Folder, Replacements) ?? string.Empty, FileName);
            }
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                return null;
            }
            using (Image file = Image.FromFile(path))
            {
                Bitmap = new Bitmap(file);
            }
            return Bitmap;
        }
    }
}
