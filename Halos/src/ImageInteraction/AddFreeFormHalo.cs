/*
 * Lets the user draw a freehand halo outline while the context is in AddFreeFormHalo mode, as one
 * link of a receiver chain. A left press starts a new point list, and each move appends the cursor
 * and rebuilds a preview in ResultsToPaint from a clone of Results. Release adds the last point,
 * then writes the closed outline and its area-equivalent diameter into the slot chosen by the
 * bounding-box centre's angle. The result is committed when the box diagonal exceeds 5 pixels.
 * Points, centre and diagonal persist in fields between events, and every event is forwarded
 * onward.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Halos.ImageInteraction {
  public class AddFreeFormHalo : IImageInteractionReceiver {
    private IImageInteractionReceiver _next;

    private PointF? initialPoint;
    private double pxlDiameter;
    private double angle;
    private int index = -1;
    private PointF center;
    /// <summary>
    /// Points in image-centre coordinates with Y downward, passed to GraphicsPath as they are;
    /// replaced on each left press.
    /// </summary>
    private List<PointF> points;

    public void SetNextReceiver(IImageInteractionReceiver next) {
      _next = next;
    }

    private double PxlDiameter {
      get { return pxlDiameter; }
      set { pxlDiameter = value; }
    }

    public void EventRaised(ImageInteraction value, HalosContext Context) {
      Console.WriteLine("AddFreeFormHalo.EventRaised");
      PointF imageCenterOrigin = new PointF(value.MousePosition.X - Context.ScaledImage.Width / 2, value.MousePosition.Y - Context.ScaledImage.Height / 2);

      if (Context.Results != null & Context.InteractionMode == HalosContext.InteractionModeEnum.AddFreeFormHalo) {
        switch (value.EventType) {
          case ImageInteraction.MouseEventType.MouseDown:

            Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();
            if (value.LeftButton) {
              initialPoint = new PointF(imageCenterOrigin.X, imageCenterOrigin.Y);
              points= new List<PointF>();
              points.Add(initialPoint.Value);
            }
            break;

          case ImageInteraction.MouseEventType.MouseMove:

            if (initialPoint.HasValue) {
              // Every move adds a point, so the outline's detail follows the mouse event rate.
              points.Add(imageCenterOrigin);
              CalculateCenterOfBoxing();
              angle = CalculateAngleFromOrigin(center);

              angle = (angle - Context.CurrentRecipe.ValidContoursSettings.FirstHaloOrientation) % 360;

              if (angle < 0)
                angle += 360;

              if (angle > 360)
                angle -= 360;

              // Same sector mapping as in AddCircularHalo.
              index = GetIndexFromAngle(angle, Context.Results.Diameters.Length);

              Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();

              if (Context.ResultsToPaint.PathsManualGen.Length > index) {
                var listTypes = new List<byte>();

              float f = (Context.CurrentCalibration.mmNominalImageHeight * (Context.CurrentCalibration.MmNominalDistance - Context.CurrentCalibration.MmOffsetZ)) / Context.CurrentCalibration.MmNominalDistance;

                float imageFactor = Context.ScaledImage.Height / f;

                for (int i = 0; i < points.Count; i++) {
                  if (i == 0)
                    listTypes.Add((byte)PathPointType.Start);
                  else if (i == points.Count - 1)
                    listTypes.Add(129);
                  else
                    listTypes.Add((byte)PathPointType.Line);
                }

                Context.ResultsToPaint.PathsManualGen[index] = new GraphicsPath(points.ToArray(), listTypes.ToArray());
                // While dragging, the preview diameter is the bounding-box diagonal; only release
                // switches to the area-based value. For example, a 10 by 10 square previews from
                // 14.14 pixels but is stored from 11.28.
                Context.ResultsToPaint.Diameters[index] = (float)(PxlDiameter / imageFactor);
              }
            }

            break;

          case ImageInteraction.MouseEventType.MouseUp: {
            if (value.LeftButton && initialPoint.HasValue) {
              points.Add(imageCenterOrigin);
              CalculateCenterOfBoxing();
              angle = CalculateAngleFromOrigin(center);

              angle = (angle - Context.CurrentRecipe.ValidContoursSettings.FirstHaloOrientation) % 360;

              if (angle < 0)
                angle += 360;

              if (angle > 360)
                angle -= 360;

              index = GetIndexFromAngle(angle, Context.Results.Diameters.Length);

              Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();

              if (Context.ResultsToPaint.PathsManualGen.Length > index) {
                var listTypes = new List<byte>();

                float f = (Context.CurrentCalibration.mmNominalImageHeight * (Context.CurrentCalibration.MmNominalDistance - Context.CurrentCalibration.MmOffsetZ)) / Context.CurrentCalibration.MmNominalDistance;

                float imageFactor = Context.ScaledImage.Height / f;

                for (int i = 0; i < points.Count; i++) {
                  if (i == 0)
                    listTypes.Add((byte)PathPointType.Start);
                  else if (i == points.Count - 1)
                    listTypes.Add(129);
                  else
                    listTypes.Add((byte)PathPointType.Line);
                }

                Context.ResultsToPaint.PathsManualGen[index] = new GraphicsPath(points.ToArray(), listTypes.ToArray());
                Context.ResultsToPaint.Diameters[index] = (float)(GetEquivalentDiameter(points, center) / imageFactor);

                // The drawn outline replaces any automatic path in that slot.
                Context.ResultsToPaint.PathsAutoGen[index] = null;
              }

              // This test sits outside the slot Length check, so a large drag commits the cloned
              // results even when no slot was updated.
              if (PxlDiameter > 5)
              {
                Context.Results = (ProcessResults)Context.ResultsToPaint.Clone();
                Context.Results.InteractiveChanges = true;
              }
              else
              {
                Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();
              }
            }
            // Cleared on any release; points stays until the next left press.
            initialPoint = null;
            break;
          }
        }
      }

      if (_next != null)
        _next.EventRaised(value, Context);
    }

    /// <summary>
    /// Returns the diameter of the circle whose area equals that of the closed polygon, using the
    /// shoelace sum; the wrap-around index joins the last point to the first. Subtracting center is
    /// a translation, so the area does not depend on it. For a 10 by 10 square, area 100 gives 2 *
    /// sqrt(100 / π) ≈ 11.28.
    /// </summary>
    private static double GetEquivalentDiameter(List<PointF> points, PointF center)
    {
      // ToArray copies the PointF structs, so the in-place shift leaves the caller's list
      // unchanged.
      PointF[] listpoints = points.ToArray();

      for (int i = 0; i < points.Count; i++)
      {
        listpoints[i].X -= center.X;
        listpoints[i].Y -= center.Y;
      }
      
      double ia = 0;
      double AI1 = 0;
      double AI2 = 0;

      for (int i = 0; i < points.Count; i++)
      {
        AI1 += listpoints[i].X * listpoints[(i + 1) % points.Count].Y; //first part of "Shoelace Algorithm"
        AI2 += listpoints[(i + 1) % points.Count].X * listpoints[i].Y; //second part of "Shoelace Algorithm"
      }

      // Fewer than three distinct points enclose no area and yield 0.
      ia = Math.Abs(0.5 * (AI1 - AI2));
      ia = 2 * Math.Sqrt(ia / Math.PI);

      return ia;
    }

    /// <summary>
    /// NaN marks each bound as unset, so the first point initialises all four; an empty list would
    /// leave them NaN. The centre is the box midpoint with Y negated to grow upward, and
    /// PxlDiameter is the box diagonal.
    /// </summary>
    private void CalculateCenterOfBoxing() {
      float minX = float.NaN;
      float maxX = float.NaN;
      float minY = float.NaN;
      float maxY = float.NaN;

      foreach (PointF point in points) {
        if (float.IsNaN(minX)) {
          minX = point.X;
        }

        if (float.IsNaN(maxX)) {
          maxX = point.X;
        }

        if (float.IsNaN(minY)) {
          minY = point.Y;
        }

        if (float.IsNaN(maxY)) {
          maxY = point.Y;
        }

        if (point.X < minX) {
          minX = point.X;
        }

        if (point.X > maxX) {
          maxX = point.X;
        }

        if (point.Y < minY) {
          minY = point.Y;
        }

        if (point.Y > maxY) {
          maxY = point.Y;
        }
      }

      float dX = maxX - minX;
      float dY = maxY - minY;

      PxlDiameter = Math.Sqrt(dX * dX + dY * dY);
      float x = minX + dX / 2;
      float y = ((-1) * (minY + dY / 2));

      center = new PointF(x, y);
    }

    private double CalculateAngleFromOrigin(PointF p) {
      return Math.Atan2(p.Y, p.X) * 180 / Math.PI;
    }

    private int GetIndexFromAngle(double angle, int count) {
      //Sectores de 12º
      int alpha = 360 / count;

      double a = 360 - angle;

      //corrijo con medio indice
      a += alpha / 2;

      if (a > 360)
        a -= 360;

      return (int)Math.Truncate((a / (alpha)));
    }
  }
}
