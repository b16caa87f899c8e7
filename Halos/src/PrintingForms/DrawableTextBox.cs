using System.Drawing;
namespace Halos.PrintingForms {
    /// <summary>
    /// This class implements a IDrawable interface to draw a rectangle
    /// with some text into it. It works as a wrapper to the 
    /// DrwableText implementation. 
    /// </summary>
    public class DrawableTextBox : IDrawable {
        /// <summary>
        /// Holds a reference to the Text.
        /// </summary>
        public DrawableText Text { get; set; }
        /// <summary>
        /// The column number of this given text box.
        /// </summary>
        public int Column { get; set; } = -1;
        /// <summary>
        /// The row number of this given text box.
        /// </summary>
        public int Row { get; set; } = -1;
        /// <summary>
        /// Holds the name of this textbox.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The width of the rectangle.
        /// </summary>
        public double Width {
            // Size, text and font settings live only in Text. These accessors throw if Text has
            // been set to null.
            get { return Text.Width; }
            set { Text.Width = value; }
        }
        /// <summary>
        /// The height of the rectangle.
        /// </summary>
        public double Height {
            get { return Text.Height; }
            set { Text.Height = value; }
        }
        /// <summary>
        /// Gets or sets the value of this drawable text object.
        /// </summary> 
        public string StrValue {
            get { return Text.StrValue; }
            set { Text.StrValue = value; }
        }
        /// <summary>
        /// Gets or sets the font family used to draw this text.
        /// </summary>
        public string MyFontFamily {
            get { return Text.MyFontFamily; }
            set { Text.MyFontFamily = value; }
        }
        /// <summary>
        /// The default is white with alpha 0, so it is transparent.
        /// </summary>
        public Color FillColor { get; set; } = Color.FromArgb(0, 0xff, 0xff, 0xff);
        /// <summary>
        /// Gets or sets the font size used to draw this text.
        /// </summary>
        public float MyFontSize {
            get { return Text.MyFontSize; }
            set { Text.MyFontSize = value; }
        }
        /// <summary>
        /// Gets or sets the font color used to draw this text.
        /// </summary>
        public Color MyFontColor {
            get { return Text.MyFontColor; }
            set { Text.MyFontColor = value; }
        }
        /// <summary>
        /// Gets or sets the paddings of this text object.
        /// </summary>
        public double HorzPadding {
            get { return Text.HorzPadding; }
            set { Text.HorzPadding = value; }
        }
        /// <summary>
        /// Gets or sets the alignments for this Text object.
        /// </summary>
        public StringFormat Alignments {
            get { return Text.Alignments; }
            set { Text.Alignments = value; }
        }
        /// <summary>
        /// Gets or sets the StringFormat for this Text.
        /// </summary>
        public StringFormat MyStringFormat {
            get { return Text.MyStringFormat; }
            set { Text.MyStringFormat = value; }
        }
        /// <summary>
        /// Gets or sets the the Strings to Print for this Drawable.
        /// Might contain <> marked strings that need replacements.
        /// </summary>
        public string TextToPrint {
            get { return Text.TextToPrint; }
            set { Text.TextToPrint = value; }
        }
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DrawableTextBox() {
            // Both constructors create Text, so the forwarding properties work right after
            // construction.
            Text = new DrawableText();
        }
        /// <summary>
        /// Text constructor.
        /// </summary>
        /// <param name="value">Default value</param>
        /// <param name="myFontFamily">Default Font</param>
        /// <param name="myFontSize">Size of the Font</param>
        /// <param name="width">Max width of the text</param>
        /// <param name="height">Max height of the text</param>
        /// <param name="InsertPoint">Insertion point for the text</param>
        /// <param name="stringFormat">String Format options for the text</param>
        public DrawableTextBox(
            string value,
            string myFontFamily,
            float myFontSize,
            double width,
            double height,
            PointF InsertPoint,
            StringFormat stringFormat) {
            // This copy of the insertion point drives positioning in Draw, while Text gets the
            // same point only as its starting value.
            this.InsertPoint = InsertPoint;
            Text = new DrawableText(value, myFontFamily, myFontSize, width, height, InsertPoint, stringFormat);
        }
        /// <summary>
        /// Renders a string of the object.
        /// </summary>
        /// <returns>Printable object's content.</returns>
        public override string ToString() {
            return string.Format("Drawable={0} AlreadyPrinted={1}; BottomPadding={2}; InsertPoint={3}; LastDrawnY={4}; Offset={5}; Relative={6}",
                GetType().Name,
                AlreadyPrinted,
                BottomPadding,
                InsertPoint,
                LastDrawnY,
                Offset,
                Relative
                );
        }
        #region IDrawable
        /// <summary>
        /// Is this drawable already printed.
        /// </summary>
        public bool AlreadyPrinted { get; set; }
        /// <summary>
        /// Empty space under this Drawable.
        /// </summary>
        public double BottomPadding { get; set; }
        /// <summary>
        /// Insertion point for this drawable.
        /// </summary>
        public PointF InsertPoint { get; set; }
        /// <summary>
        /// Where on Y axis was the last Drawn Text.
        /// </summary>
        public double LastDrawnY { get; set; }
        /// <summary>
        /// Offset of the print from InsertPoint.
        /// </summary>
        public PointF Offset {
            // Offset is stored in Text, so setting it here also changes the inner text's Offset.
            get { return Text.Offset; }
            set {
                Text.Offset = value;
            }
        }
        /// <summary>
        /// Is print Relative to previous element.
        /// </summary>
        public bool Relative { get; set; }
        // Props for defaults in <>
        ///<summary> 
        /// Holds the list of replacement or <> marked string properties,
        /// so these can be easily displayed.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> Replacements {
            // The dictionary is shared with Text, not copied, so edits through either object are
            // seen by both.
            get { return Text.Replacements; }
            set {
                Text.Replacements = value;
            }
        }
        /// <summary>
        /// This is the Print method, implemented by an 
        /// Object that implemets the IDrawable interface.
        /// </summary>
        /// <param name="graphics">The graphics handler.</param>
        /// <returns>False if this object doesnt fit</returns>
        public bool Draw(Graphics graphics) {
            // The box's top-left corner is InsertPoint plus Offset, and in relative mode it also
            // adds LastDrawnY. For example, InsertPoint (10, 20), Offset (0, 5) and LastDrawnY 100
            // with Relative set give (10, 125).
            PointF locationToDraw = new PointF(Offset.X + InsertPoint.X,
               Offset.Y + (Relative ? (float)LastDrawnY : 0) + InsertPoint.Y);
            // The fit test counts BottomPadding against the bottom of the visible clip. On a miss
            // nothing is drawn, and AlreadyPrinted and LastDrawnY stay as they were, so the caller
            // can retry on another page. For example, a top of 125, a height of 30 and a padding
            // of 5 need a bottom of at least 160.
            if (locationToDraw.Y + (float)Height + (float)BottomPadding > graphics.VisibleClipBounds.Bottom) {
                return false;
            }
            // The fill is skipped only when the colour's ARGB value equals opaque white. The
            // default FillColor has alpha 0, so its ToArgb differs from Color.White and it is
            // still filled, with a fully transparent brush.
            if (FillColor.ToArgb() != Color.White.ToArgb()) {
                using (Brush brush = new SolidBrush(FillColor)) {
                    graphics.FillRectangle(brush, locationToDraw.X, locationToDraw.Y, (float)Width, (float)Height);
                }
            }
            // The frame always uses this fixed colour and a 0.2 pen width, whatever FillColor or
            // MyFontColor hold.
            using (SolidBrush pbrush = new SolidBrush(Color.FromArgb(unchecked((int)0xFF009BA5)))) {
                using (Pen pen = new Pen(pbrush, 0.2F)) {
                    graphics.DrawRectangle(pen, locationToDraw.X, locationToDraw.Y, (float)Width, (float)Height);
                }
            }
            // The inner text receives the absolute corner computed here. This replaces the
            // InsertPoint it was built with, so the text follows the box on every draw.
            Text.InsertPoint = locationToDraw;
            Text.Draw(graphics);
            AlreadyPrinted = true;
            // LastDrawnY becomes the box's bottom edge without BottomPadding, so a following
            // relative item starts right under the frame. For example, 125 + 30 = 155.
            LastDrawnY = (float)locationToDraw.Y + Height;
            return true;
        }
        #endregion IDrawable
    }
}
