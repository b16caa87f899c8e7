/*
 * Holds one pharmacopoeia assay: a definition of reference and unknown samples, two regression
 * coefficients, a correlation, result tables and the point arrays. It also provides static helpers
 * for a mean, a sample standard deviation and counts of invalid diameters, and it draws the fitted
 * line on a Graphics surface. The counting methods walk the definition's Samples or Unknown lists
 * down to each plate's InvalidDiameters collection. PaintFittingLine derives axis bounds from the
 * points and stores them in static fields. It then draws axes, ticks, points and the line through
 * TransformPoint, which maps data units to pixels inside fixed margins with y flipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Halos.PrintingForms;
using System.Drawing;

namespace Halos.Pharmacopoeia
{
    public class Pharmacopoeia:ICloneable 
    {
        #region Fields

        private Bitmap _graphicsResults;

        private PharmacopoeiaDefinition _definition;
        /// <summary>
        /// Starts as two zeros, so an instance that never had Beta set carries a flat line at zero.
        /// </summary>
        private double[] _beta = new double[2];
        private double _correctionPoint;
        private double _correlation;
        private DataTable _standardTable;
        private DataTable _unknownTable;
        private DataTable _unknownResultsTable;
        private double[] _x;
        private double[] _y;

        /// <summary>
        /// Written by every PaintFittingLine call that gets past the null check. It is shared by
        /// all instances and callers, so each paint overwrites the bounds of the one before.
        /// </summary>
        public static double axis_minX;

        /// <summary>
        /// Kept private like axis_maxY; only the minimum bounds are public.
        /// </summary>
        private static double axis_maxX;

        public static double axis_minY;

        private static double axis_maxY;

        #endregion Fields

        #region Properties

        public Bitmap GraphicsResults
        {
            get { return _graphicsResults; }
            set { _graphicsResults = value; }
        }


        public PharmacopoeiaDefinition Definition
        {
            get
            {
                // Definition never returns null. Assigning null makes the next read create a fresh
                // default definition.
                if (_definition == null)
                { _definition = new PharmacopoeiaDefinition(); }
                return _definition;
            }
            set { _definition = value; }
        }


        public double CorrectionPoint
        {
            get { return _correctionPoint; }
            set { _correctionPoint = value; }
        }


        public double[] Beta
        {
            get { return _beta; }
            // The setter does not check the length; PaintFittingLine reads indices 0 and 1 of the
            // array it is given.
            set { _beta = value; }
        }

       
        public double Correlation
        {
            get { return _correlation; }
            set { _correlation = value; }
        }


        public DataTable StandardTable
        {
            get { return _standardTable; }
            set { _standardTable = value; }
        }


        public DataTable UnknownTable
        {
            get { return _unknownTable; }
            set { _unknownTable = value; }
        }


        public DataTable UnknownResultsTable
        {
            get { return _unknownResultsTable; }
            set { _unknownResultsTable = value; }
        }

        public double[] X
        {
            get { return _x; }
            set { _x = value; }
        }
        public double[] Y
        {
            get { return _y; }
            set { _y = value; }
        }


        #endregion Properties

        #region Methods

        public object Clone()
        {
            // Only Definition is carried over, through its own Clone. The copy gets two zero
            // coefficients, zero correction point and correlation, and null tables, arrays and
            // bitmap.
            return new Pharmacopoeia()
            {
                Definition = (PharmacopoeiaDefinition)this.Definition.Clone()
            };
        }


        // Compute the standard deviation.
        public static double SD(List<double> values, double mean)
        {
            // Sample standard deviation, dividing by n - 1. For values {1, 3}, mean 2: sqrt((1 +
            // 1) / 1) = 1.41. An empty list gives 0. A single value divides 0 by 0 and returns
            // NaN.
            double s = 0;
            int count = 0;
            foreach (double value in values)
            {
                count++;
                // The supplied mean is used as given and never recomputed. Passing a mean other
                // than the true one enlarges the result: {1, 3} with mean 0 gives sqrt(10) ≈ 3.16.
                s += Math.Pow(value - mean, 2);
            }
            if (count <= 0) { return 0.0d; }
            s = Math.Sqrt(s / (count - 1));
            // Return the result
            return s;
        }
        /// <summary>
        /// An empty list returns 0 rather than NaN.
        /// </summary>
        public static double Mean(List<double> values)
        {
            double mean = 0;
            int count = 0;
            foreach (double value in values)
            {
                count++;
                mean += value;
            }
            if (count > 0)
            {
                mean = mean / count;
            }
            // Return the result
            return mean;
        }

        /// <summary>
        /// Counts invalid diameters only over samples with IsReference false. With the default
        /// definition that is S1, S2, S4 and S5, and S3 is excluded.
        /// </summary>
        public int ComputeGlobalStandardsInvalidDiameters()
        {
            int n = 0;
            foreach (Sample sample in Definition.Samples)
            {
                if (!sample.IsReference)
                {
                    n += this.ComputeSampleInvalidDiameters(sample);
                }
            }
            return n;
        }

        /// <summary>
        /// Unlike the standards count, no sample is skipped. Two unknowns whose plates hold 1 and 2
        /// invalid diameters give 3.
        /// </summary>
        public int ComputeGlobalUnknownInvalidDiameters()
        {
            int n = 0;
            foreach (Sample sample in Definition.Unknown)
            {
                n += ComputeSampleInvalidDiameters(sample);
            }
            return n;
        }

        /// <summary>
        /// Plates must not be null; a sample whose Plates were never set throws here.
        /// </summary>
        public int ComputeSampleInvalidDiameters(Sample sample)
        {
            int n = 0;
            // A null entry inside Plates also throws, since each plate's InvalidDiameters is read
            // directly.
            for (int j = 0; j < sample.Plates.Length; j++)
            {
                n += sample.Plates[j].InvalidDiameters.Count;
            }
            return n;
        }

        /// <summary>
        /// Plots the points and the line y = beta[0] + beta[1] * x with an ln(C) axis on top and a
        /// C axis at the bottom. Returns the pixels per unit as {x, y}, or null when x or y is null
        /// or any drawing step throws. Also overwrites the static axis bounds shared by all
        /// instances.
        /// </summary>
        public static double[] PaintFittingLine(Graphics g, Rectangle area, double[] x, double[] y, double[] beta)
        {
            // The font is created before the try so the finally block disposes it on every path,
            // including the early null return.
            Font axisFont = new Font(FontFamily.GenericSansSerif, 10.5F);

            double ypixelPerUnit = 0;
            double xpixelPerUnit = 0;
            try
            {
                if (x == null || y == null)
                {
                    return null;
                }
                // The extremes start at the opposite ends of the double range, so the first
                // element always replaces them.
                double xMax = double.MinValue;
                double yMax = double.MinValue;
                double xMin = double.MaxValue;
                double yMin = double.MaxValue;
                for (int i = 0; i < x.Length; i++)
                {
                    if (x[i] > xMax) { xMax = x[i]; }
                    if (x[i] < xMin) { xMin = x[i]; }
                }
                for (int i = 0; i < y.Length; i++)
                {
                    if (y[i] > yMax) { yMax = y[i]; }
                    if (y[i] < yMin) { yMin = y[i]; }
                }

                // X is padded by 0.2 on each side. Y is widened to whole units: yMin 12.3 and yMax
                // 18.7 give an axis from 11 to 20.
                axis_minX = xMin - 0.2;
                axis_maxX = xMax + 0.2;
                axis_minY = (int)Math.Floor(yMin - 1);
                axis_maxY = (int)Math.Ceiling(yMax + 1);

                // Margins in pixels: 40 on the left and right, 15 at the top and bottom.
                Point offset = new Point(40, 15);
                int newWidth = area.Width - 2 * offset.X;
                int newHeight = area.Height - 2 * offset.Y;
                // Usable area excludes 40 px left and right and 15 px top and bottom. With a
                // single distinct x, the x range is still 0.4, so there is no division by zero.
                ypixelPerUnit = newHeight / (axis_maxY - axis_minY);
                xpixelPerUnit = newWidth / (axis_maxX - axis_minX);

                using (System.Drawing.Pen blackPen = new System.Drawing.Pen(System.Drawing.Brushes.Black))
                {
                    Point[] ticks = new Point[2];
                    // These three lines use a scale of 1, so their coordinates are already pixels
                    // within the usable area. They draw the bottom edge, the top edge and then the
                    // left edge.
                    g.DrawLine(
                        blackPen,
                        TransformPoint(new PointF(0, 0), g, area, offset, 1, 1),
                        TransformPoint(new PointF(newWidth, 0), g, area, offset, 1, 1)
                        );
                    g.DrawLine(
                        blackPen,
                        TransformPoint(new PointF(0, newHeight), g, area, offset, 1, 1),
                        TransformPoint(new PointF(newWidth, newHeight), g, area, offset, 1, 1)
                        );
                    g.DrawLine(
                        blackPen,
                        TransformPoint(new PointF(0, 0), g, area, offset, 1, 1),
                        TransformPoint(new PointF(0, newHeight), g, area, offset, 1, 1)
                        );
                    // One tick per whole unit of y. The tick's x of -3 / xpixelPerUnit converts 3
                    // pixels back to data units, so it sticks 3 px out to the left. An axis from
                    // 11 to 20 gives ten ticks labelled 11.00 to 20.00.
                    for (int i = (int)(axis_minY); i <= axis_maxY; i++)
                    {
                        ticks[0] = TransformPoint(new PointF(0, (float)(i - axis_minY)), g, area, offset, xpixelPerUnit, ypixelPerUnit);
                        ticks[1] = TransformPoint(new PointF((float)(-3 / xpixelPerUnit), (float)(i - axis_minY)), g, area, offset, xpixelPerUnit, ypixelPerUnit);
                        g.DrawLine(
                            blackPen,
                            ticks[0],
                            ticks[1]
                            );
                        g.DrawString(i.ToString("0.00"), axisFont, Brushes.Black, new PointF(ticks[0].X - 40, ticks[0].Y - 10));
                    }
                    // Ticks every 0.2 in ln(C), stepping i by 2 in tenths. The lower ln(C) axis
                    // labels the same positions with exp, for example i = 10 is labelled 2.72.
                    for (int i = (int)(2 * Math.Ceiling(5 * axis_minX)); i <= 10 * axis_maxX; i = i + 2)
                    {
                        // With axis_minX 1.05, 5 * 1.05 = 5.25, the ceiling is 6, and the loop
                        // starts at i = 12, the first tick at 1.2. Ticks on the top edge point 3
                        // px down into the plot and are labelled with the raw ln(C) value.
                        ticks[0] = TransformPoint(new PointF((float)(i / 10.0 - axis_minX), (float)(axis_maxY - axis_minY)), g, area, offset, xpixelPerUnit, ypixelPerUnit);
                        ticks[1] = TransformPoint(new PointF((float)(i / 10.0 - axis_minX), (float)(axis_maxY - axis_minY - 3 / ypixelPerUnit)), g, area, offset, xpixelPerUnit, ypixelPerUnit);
                        g.DrawLine(
                            blackPen,
                            ticks[0],
                            ticks[1]
                            );
                        g.DrawString((i / 10.0).ToString("0.00"), axisFont, Brushes.Black, new PointF(ticks[0].X, ticks[0].Y - 15));

                    }
                    // The ln(C) label is placed at the top right corner of the plot.
                    ticks[0] = TransformPoint(new PointF((float)(axis_maxX - axis_minX), (float)(axis_maxY - axis_minY)), g, area, offset, xpixelPerUnit, ypixelPerUnit);
                    g.DrawString("ln(C)", axisFont, Brushes.Black, new PointF(ticks[0].X, ticks[0].Y + 0));

                    for (int i = (int)(2 * Math.Ceiling(5 * axis_minX)); i <= 10 * axis_maxX; i = i + 2)
                    {
                        // Same x positions as the top axis, but on the bottom edge with ticks
                        // pointing 3 px downward.
                        ticks[0] = TransformPoint(new PointF((float)(i / 10.0 - axis_minX), 0), g, area, offset, xpixelPerUnit, ypixelPerUnit);
                        ticks[1] = TransformPoint(new PointF((float)(i / 10.0 - axis_minX), (float)(-3 / ypixelPerUnit)), g, area, offset, xpixelPerUnit, ypixelPerUnit);
                        g.DrawLine(
                            blackPen,
                            ticks[0],
                            ticks[1]
                            );
                        g.DrawString(Math.Exp(i / 10.0).ToString("0.00"), axisFont, Brushes.Black, new PointF(ticks[0].X, ticks[0].Y));

                    }
                    // The C label is placed at the bottom right corner, 15 px above the edge.
                    ticks[0] = TransformPoint(new PointF((float)(axis_maxX - axis_minX), 0), g, area, offset, xpixelPerUnit, ypixelPerUnit);
                    g.DrawString("C", axisFont, Brushes.Black, new PointF(ticks[0].X, ticks[0].Y - 15));
                }

                using (System.Drawing.Pen bluePen = new System.Drawing.Pen(System.Drawing.Brushes.Blue))
                {
                    // y is read at every index of x, so y needs at least x.Length entries. A
                    // shorter y throws, and the catch makes the whole call return null.
                    for (int i = 0; i < x.Length; i++)
                    {
                        // p1 is the point's foot on the bottom edge. Its exp value is written just
                        // above, so each measured concentration is labelled along the C axis.
                        Point p1 = TransformPoint(new PointF((float)(x[i] - axis_minX), 0), g, area, offset, xpixelPerUnit, ypixelPerUnit);
                        DrawPoint(new PointF((float)(x[i] - axis_minX), (float)(y[i] - axis_minY)), g, area, offset, xpixelPerUnit, ypixelPerUnit, bluePen, Brushes.Blue, 3);

                        g.DrawString(Math.Exp(x[i]).ToString("0.00"), axisFont, Brushes.Black, new PointF(p1.X, p1.Y - 15));

                    }
                }
                using (System.Drawing.Pen blackPen = new System.Drawing.Pen(System.Drawing.Brushes.Black))
                {
                    blackPen.Width = 1.2F;
                    // The fitted line spans only the data's x range, not the padded axis.
                    Point start = TransformPoint(new PointF((float)(xMin - axis_minX), (float)(beta[0] + xMin * beta[1] - axis_minY)), g, area, offset, xpixelPerUnit, ypixelPerUnit);
                    Point end = TransformPoint(new PointF((float)(xMax - axis_minX), (float)(beta[0] + xMax * beta[1] - axis_minY)), g, area, offset, xpixelPerUnit, ypixelPerUnit);
                    g.DrawLine(
                        blackPen,
                        start,
                        end
                        );
                }

                // These are the same pixel-per-unit scales used for every tick, point and line
                // above.
                return new double[] { xpixelPerUnit, ypixelPerUnit };
            }
            catch
            {
                // Anything drawn before the exception stays on g; the caller only sees null.
                return null;
            }
            finally
            {
                axisFont.Dispose();
            }

        }
        /// <summary>
        /// Flips y so that larger values sit higher, then shifts by the margin offset. Values are
        /// rounded to whole pixels.
        /// </summary>
        private static Point TransformPoint(PointF point, Graphics g, Rectangle area, Point offset, double xPixelPerUnit, double yPixelPerUnit)
        {
            // Only area.Height is used, so coordinates are relative to g's origin rather than to
            // area's top-left corner. For example, point (1, 2) with scales 100 and 50, height 400
            // and offset (40, 15) maps to x = 100 + 40 = 140 and y = 400 - 100 - 15 = 285.
            int x = (int)Math.Round(point.X * xPixelPerUnit, 0);
            int y = (int)Math.Round((area.Height - point.Y * yPixelPerUnit), 0);
            x += offset.X;
            y -= offset.Y;
            return new Point(x, y);
        }
        public static void DrawPoint(PointF point, Graphics g, Rectangle area, Point offset, double xPixelPerUnit, double yPixelPerUnit, Pen pen, Brush b, int size)
        {
            // p is the point itself; px is its projection onto the x axis (y = 0) and py its
            // projection onto the y axis (x = 0).
            Point p = TransformPoint(point, g, area, offset, xPixelPerUnit, yPixelPerUnit);
            Point px = TransformPoint(new PointF(point.X, 0), g, area, offset, xPixelPerUnit, yPixelPerUnit);
            Point py = TransformPoint(new PointF(0, point.Y), g, area, offset, xPixelPerUnit, yPixelPerUnit);
            // A diamond with half-width size, listed as left, bottom, right and top vertices. With
            // size 3 it spans 6 px each way.
            Point[] pts = new Point[] {
				new Point(p.X - size,p.Y),
				new Point(p.X,p.Y + size),
				new Point(p.X + size,p.Y),
				new Point(p.X,p.Y - size)
			};
            // The diamond is filled with the brush through a region built from the path; the pen
            // draws no outline.
            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                path.AddPolygon(pts);
                using (Region region = new Region(path))
                {
                    g.FillRegion(b, region);
                }
            }
            // This changes the caller's pen DashStyle permanently.
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            // Dotted guide lines run from each axis to the point.
            g.DrawLine(pen, px, p);
            g.DrawLine(pen, py, p);
        }

        #endregion Methods

        /// <summary>
        /// Nothing is set here: fields keep their initializers, and Definition is created on first
        /// read.
        /// </summary>
        public Pharmacopoeia()
        {
        }
    }
}
