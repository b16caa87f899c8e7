using System.Collections.Generic;
using System.Drawing;

namespace Halos.PrintingForms
{
    /// <summary>
    /// An ordered group of drawables (header, contents or foot of a form). Drawing resumes with
    /// the first child not yet printed, so a form can be continued on the next page.
    /// </summary>
    public class DrawableComposite : IDrawable
    {
        public LinkedList<IDrawable> contents { get; } = new LinkedList<IDrawable>();

        public bool AlreadyPrinted { get; set; }

        public double BottomPadding { get; set; }

        public PointF InsertPoint { get; set; }

        public double LastDrawnY { get; set; }

        public PointF Offset { get; set; }

        public bool Relative { get; set; }

        public Dictionary<string, string> Replacements { get; set; }

        public void AddObject(IDrawable drawObject)
        {
            contents.AddLast(drawObject);
        }

        /// <summary>
        /// Draws the children in order, each relative one under the previous one; false as soon as
        /// one does not fit (the rest waits for the next page).
        /// </summary>
        public bool Draw(Graphics graphics)
        {
            foreach (IDrawable drawable in contents)
            {
                if (drawable.AlreadyPrinted)
                {
                    continue;
                }
                drawable.Offset = Offset;
                if (Replacements != null)
                {
                    drawable.Replacements = Replacements;
                }
                drawable.LastDrawnY = LastDrawnY;
                if (!drawable.Draw(graphics))
                {
                    LastDrawnY = 0;
                    return false;
                }
                LastDrawnY = drawable.LastDrawnY;
            }
            AlreadyPrinted = true;
            return true;
        }
    }
}
