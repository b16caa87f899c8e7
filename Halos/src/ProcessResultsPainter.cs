/*
 * Renders two overlays that sit on top of the scaled image: the numbered halo outlines of a
 * result, and the raw candidate contours as polylines. Both public methods create a bitmap the
 * size of the context's scaled image and move the drawing origin to its centre, so all stored
 * coordinates are relative to the image centre. Each label is placed at the bounding-box centre of
 * its outline. The caller owns the pens and brushes passed in, and it also owns the returned
 * image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Halos
{
    public class ProcessResultsPainter
    {
        public static Image GetResultsOverlay(HalosContext _context, Pen pen, Brush brushAuto, Brush brushManual, Color numberColor)
        {
            // A 32bpp ARGB bitmap starts fully transparent, so only the painted halos cover the
            // image beneath it.
            Bitmap img = new Bitmap(_context.ScaledImage.Width, _context.ScaledImage.Height, PixelFormat.Format32bppArgb);
            using (Graphics graphics = Graphics.FromImage(img))
            {
                // Moves the origin to the centre: on a 768×576 scaled image, path point (0,0)
                // lands on pixel (384,288).
                graphics.TranslateTransform((Single)_context.ScaledImage.Width / 2, (Single)_context.ScaledImage.Height / 2);
                PaintResults(_context.ResultsToPaint, graphics, pen, brushAuto, brushManual, numberColor);
            }
            // Copying the source resolution keeps the overlay at the same physical size as the
            // scaled image when both are drawn.
            img.SetResolution(_context.ScaledImage.HorizontalResolution, _context.ScaledImage.VerticalResolution);
            return img;
        }

        #region Protected Methods

        /// <summary>
        /// Draws automatic outlines with the caller's pen and manual ones with an orange pen, fills
        /// each with its brush, then writes its 1-based index centred on it. Each list is numbered
        /// on its own, so both lists can show a 1. Does nothing when results is null.
        /// </summary>
        private static void PaintResults(ProcessResults results, Graphics graphics, Pen pen, Brush brushAuto, Brush brushManual, Color numberColor)
        {
            if (results != null)
            {
                Font font = new Font("Arial", 14.0F, FontStyle.Regular);
                Brush brushNum = new SolidBrush(numberColor);

                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;


                if (results.PathsAutoGen != null)
                {
                    for (int pathIndex = 0; pathIndex < results.PathsAutoGen.Length; pathIndex++)
                    {
                        GraphicsPath path = results.PathsAutoGen[pathIndex];
                        if (path != null)
                        {
                            graphics.DrawPath(pen, path);
                            graphics.FillPath(brushAuto, path);
                            // The label is drawn after the fill so the fill cannot cover it.
                            graphics.DrawString((pathIndex + 1).ToString(), font, brushNum, GetCenterOfPath(path), stringFormat);
                        }
                    }
                }


                if (results.PathsManualGen != null)
                {
                    for (int pathIndex = 0; pathIndex < results.PathsManualGen.Length; pathIndex++)
                    {
                        GraphicsPath path = results.PathsManualGen[pathIndex];
                        if (path != null)
                        {
                            graphics.DrawPath(Pens.Orange, path);
                            graphics.FillPath(brushManual, path);
                            graphics.DrawString((pathIndex + 1).ToString(), font, brushNum, GetCenterOfPath(path), stringFormat);
                        }
                    }
                }

                // Only the objects created here are disposed; the pens and brushes passed in stay
                // with the caller.
                stringFormat.Dispose();
                brushNum.Dispose();
                font.Dispose();
            }
        }

        public static Image GetCandidateContoursOverlay(HalosContext _context, Pen pen, float DpiX, float DpiY)
        {
            // Integer division happens before rounding, so an odd width of 767 gives 383, not
            // 383.5. This centre can sit half a pixel away from the float centre used by the
            // results overlay.
            Point scaledImageCenter = new Point((int)Math.Round((double)(_context.ScaledImage.Width / 2)), (int)Math.Round((double)(_context.ScaledImage.Height / 2)));

            Bitmap img = new Bitmap(_context.ScaledImage.Width, _context.ScaledImage.Height);
            // Unlike the results overlay, this one takes its resolution from the caller's values
            // rather than from the scaled image.
            img.SetResolution(DpiX, DpiY);

            using (Graphics graphics = Graphics.FromImage(img))
            {
                PaintCandidateContours(_context.CandidateContours, graphics, pen, scaledImageCenter);
            }
            return img;
        }

        /// <summary>
        /// Draws each contour as an open polyline after truncating its coordinates to whole pixels.
        /// Contours with fewer than two points are skipped, since DrawLines needs at least two.
        /// </summary>
        private static void PaintCandidateContours(List<List<PointF>> candidates, Graphics graphics, Pen pen, Point center)
        {
            graphics.TranslateTransform(center.X, center.Y);

            foreach (List<PointF> contourPoints in candidates)
            {
                List<Point> points = new List<Point>();
                foreach (PointF point in contourPoints)
                    points.Add(new Point((int)point.X, (int)point.Y));

                if (points.Count > 1)
                    graphics.DrawLines(pen, points.ToArray());
            }
        }

        /// <summary>
        /// Returns the centre of the path's bounding box, not its centroid: points spanning x from
        /// 10 to 30 and y from -5 to 15 give (20, 5). The ±9999 start values are replaced by any
        /// coordinate that lies within them.
        /// </summary>
        private static PointF GetCenterOfPath(GraphicsPath path)
        {
            PointF yMin = new PointF(0, 9999);
            PointF xMax = new PointF();
            PointF yMax = new PointF(0, -9999);
            xMax = new PointF(-9999, 0);
            PointF xMin = new PointF(9999, 0);
            PointF center = new PointF(0, 0);
            foreach (PointF pointF in path.PathPoints)
            {
                if (xMin.X > pointF.X)
                    xMin.X = pointF.X;

                if (xMax.X < pointF.X)
                    xMax.X = pointF.X;

                if (yMax.Y < pointF.Y)
                    yMax.Y = pointF.Y;

                if (yMin.Y > pointF.Y)
                    yMin.Y = pointF.Y;
            }

            center.X = (Single)(xMin.X + (0.5 * (xMax.X - xMin.X)));
            center.Y = (Single)(yMin.Y + (0.5 * (yMax.Y - yMin.Y)));

            return center;
        }

        #endregion Protected Methods



    }

}
