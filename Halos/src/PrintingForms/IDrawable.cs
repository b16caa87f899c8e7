/*
 * Printable element contract: placement, offset, Relative flag, text replacements, padding, last
 * drawn Y, printed flag, and Draw onto Graphics.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Halos.PrintingForms
{
    public interface IDrawable
    {
        bool AlreadyPrinted { get; set; }

        double BottomPadding { get; set; }

        PointF InsertPoint { get; set; }

        double LastDrawnY { get; set; }
        PointF Offset { get; set; }
        bool Relative { get; set; }

        Dictionary<string, string> Replacements { get; set; }

        bool Draw(Graphics graphics);
    }
}
