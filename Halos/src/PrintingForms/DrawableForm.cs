/*
 * Groups three drawables, a header, contents and a footer, and draws them in that order on one
 * Graphics. Before each part draws, it receives this form's Offset and Replacements. ReportPrinter
 * uses lists of these forms and reads Header, Contents and Footer from them directly.
 */
using Halos.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

namespace Halos.PrintingForms
{
    /// <summary>
    /// Is composed of three IDrawable Composite, for submission of forms with header and footer.
    /// </summary>
    public class DrawableForm : IDrawable
    {
        #region Properties

        #region IDrawable

        public IDrawable Contents { get; set; }

        public IDrawable Footer { get; set; }

        public IDrawable Header { get; set; }

        public bool AlreadyPrinted { get; set; }
        public double BottomPadding { get; set; }

        public PointF InsertPoint { get; set; }

        public double LastDrawnY { get; set; }

        public PointF Offset { get; set; }

        public bool Relative { get; set; }

        /// <summary>
        /// ReportPrinter compares the first form's Orientation to landscape without regard to case
        /// to set page orientation. Any other value prints in portrait.
        /// </summary>
        public string Orientation { get; set; } = "landscape";

        public Dictionary<string, string> Replacements { get; set; }

        #endregion IDrawable

        #endregion Properties

        #region Constructors

        #endregion Constructors

        #region Methods

        #region IDrawable

        /// <summary>
        /// Drawing stops at the first part whose Draw returns false, and the method then returns
        /// false without drawing the later parts. Null parts are skipped, and a true result means
        /// every non-null part was drawn. ReportPrinter's page handler draws the parts itself
        /// rather than calling this method.
        /// </summary>
        public bool Draw(Graphics graphics)
        {
            if (Header != null)
            {
                // Offset and Replacements are overwritten on the part at every call, so values set
                // directly on a part are replaced by the form's values.
                Header.Offset = Offset; Header.Replacements = Replacements;
                if (!Header.Draw(graphics))
                { return false; }
            }

            if (Contents != null)
            {
                Contents.Offset = Offset; Contents.Replacements = Replacements;
                if (!Contents.Draw(graphics))
                { return false; }
            }

            if (Footer != null)
            {
                Footer.Offset = Offset; Footer.Replacements = Replacements;
                if (!Footer.Draw(graphics))
                { return false; }
            }
            return true;
        }

        #endregion IDrawable

        #endregion Methods

    }



}
