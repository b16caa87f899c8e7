/*
 * Lets the user drag out a circular halo on the scaled image while the context is in
 * AddCircularHalo mode, as one link of a receiver chain. A press stores the start point, and each
 * move rebuilds a preview in ResultsToPaint from a fresh clone of Results. On release the halo
 * goes into the slot chosen by its angle around the image centre and is committed to Results when
 * the slot exists and the drag exceeds 5 pixels. The start point, centre, diameter and slot
 * persist in fields between events, so they must arrive as press, moves, release. Every event is
 * then forwarded to the next receiver.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Halos.ImageInteraction {
  public class AddCircularHalo : IImageInteractionReceiver {
    private IImageInteractionReceiver _next;

    /// <summary>
    /// Set by a left press and cleared on every release; moves are ignored while it is null.
    /// </summary>
    private PointF? initialPoint;
    private PointF? endPoint;
    private double pxlDiameter;
    private double angle;
    private int index = -1;
    private PointF center;

    public void SetNextReceiver(IImageInteractionReceiver next) {
      _next = next;
    }

    private double PxlDiameter {
      get { return pxlDiameter; }
      set { pxlDiameter = value; }
    }

    public void EventRaised(ImageInteraction value, HalosContext Context) {
      Console.WriteLine("AddCircularHalo.EventRaised");
      // Moves the origin to the image centre; Y still grows downward here and is flipped in
      // CalculateCenterAndDiameter.
      PointF imageCenterOrigin = new PointF(value.MousePosition.X - Context.ScaledImage.Width / 2, value.MousePosition.Y - Context.ScaledImage.Height / 2);

      if (Context.Results != null & Context.InteractionMode == HalosContext.InteractionModeEnum.AddCircularHalo) {
        switch (value.EventType) {
          case ImageInteraction.MouseEventType.MouseDown:

            // Resets the preview on any press, so an uncommitted drag no longer shows.
            Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();
            if (value.LeftButton)
              initialPoint = new PointF(imageCenterOrigin.X, imageCenterOrigin.Y);
            break;

          case ImageInteraction.MouseEventType.MouseMove:

            if (initialPoint.HasValue) {
              endPoint = new PointF(imageCenterOrigin.X, imageCenterOrigin.Y);
              CalculateCenterAndDiameter();
              angle = CalculateAngleFromOrigin(center);

              // C# % keeps the sign, so a negative result is shifted by 360; e.g. a centre angle
              // of -30 with orientation 0 becomes 330.
              angle = (angle - Context.CurrentRecipe.ValidContoursSettings.FirstHaloOrientation) % 360;

              if (angle < 0)
                angle += 360;

              if (angle > 360)
                angle -= 360;

              // The slot count is the Diameters length of the committed results.
              index = GetIndexFromAngle(angle, Context.Results.Diameters.Length);

              Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();

              if (Context.ResultsToPaint.PathsManualGen.Length > index) {
                var listPoints = new List<Point>();
                var listTypes = new List<byte>();

                Int32 n = 30;

                double deltaAlpha = 2 * Math.PI / n;

                // f is the nominal image height corrected for the Z offset, and imageFactor is
                // scaled-image pixels per unit of f. With the default calibration and a
                // 920-pixel-high image, imageFactor ≈ 9.99, so a 100-pixel drag stores a diameter
                // of about 10.01.
                float f = (Context.CurrentCalibration.mmNominalImageHeight * (Context.CurrentCalibration.MmNominalDistance - Context.CurrentCalibration.MmOffsetZ)) / Context.CurrentCalibration.MmNominalDistance;

                float imageFactor = Context.ScaledImage.Height / f;



                // Approximates the circle with 30 points around the centre, negating Y back to
                // downward image coordinates; the last point takes type 129 instead of Line.
                for (int i = 0; i < n; i++) {
                  var x = (int)(center.X + Math.Cos((i * deltaAlpha)) * (PxlDiameter / 2.0));
                  var y = ((-1) * (int)(center.Y + Math.Sin((i * deltaAlpha)) * (PxlDiameter / 2.0)));

                  listPoints.Add(new Point(x, y));

                  if (i == 0)
                    listTypes.Add((byte)PathPointType.Start);
                  else if (i == n - 1)
                    listTypes.Add(129);
                  else
                    listTypes.Add((byte)PathPointType.Line);
                }

                Context.ResultsToPaint.PathsManualGen[index] = new GraphicsPath(listPoints.ToArray(), listTypes.ToArray());
                Context.ResultsToPaint.Diameters[index] = (float)(PxlDiameter / imageFactor);
              }
            }

            break;

          case ImageInteraction.MouseEventType.MouseUp: {
            if (value.LeftButton && initialPoint.HasValue) {
              endPoint = new PointF(imageCenterOrigin.X, imageCenterOrigin.Y);
              CalculateCenterAndDiameter();
              angle = CalculateAngleFromOrigin(center);

              angle = (angle - Context.CurrentRecipe.ValidContoursSettings.FirstHaloOrientation) % 360;

              if (angle < 0)
                angle += 360;

              if (angle > 360)
                angle -= 360;

              index = GetIndexFromAngle(angle, Context.Results.Diameters.Length);

              Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();

              if (Context.ResultsToPaint.PathsManualGen.Length > index) {
                var listPoints = new List<Point>();
                var listTypes = new List<byte>();

                Int32 n = 30;

                double deltaAlpha = 2 * Math.PI / n;

                float f = (Context.CurrentCalibration.mmNominalImageHeight * (Context.CurrentCalibration.MmNominalDistance - Context.CurrentCalibration.MmOffsetZ)) / Context.CurrentCalibration.MmNominalDistance;

                float imageFactor = Context.ScaledImage.Height / f;



                for (int i = 0; i < n; i++) {
                  var x = (int)(center.X + Math.Cos((i * deltaAlpha)) * (PxlDiameter / 2.0));
                  var y = ((-1) * (int)(center.Y + Math.Sin((i * deltaAlpha)) * (PxlDiameter / 2.0)));

                  listPoints.Add(new Point(x, y));

                  if (i == 0)
                    listTypes.Add((byte)PathPointType.Start);
                  else if (i == n - 1)
                    listTypes.Add(129);
                  else
                    listTypes.Add((byte)PathPointType.Line);
                }

                Context.ResultsToPaint.PathsManualGen[index] = new GraphicsPath(listPoints.ToArray(), listTypes.ToArray());
                Context.ResultsToPaint.Diameters[index] = (float)(PxlDiameter / imageFactor);

                // The manual circle replaces any automatic path in the same slot.
                Context.ResultsToPaint.PathsAutoGen[index] = null;

                // Drags of 5 pixels or less are dropped and the preview is reset to the committed
                // results.
                if (PxlDiameter > 5) {
                  Context.Results = (ProcessResults)Context.ResultsToPaint.Clone();
                  Context.Results.InteractiveChanges = true;
                } else {
                  Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();
                }
              }
            }
            // Cleared even on a non-left release, ending any drag.
            initialPoint = null;
            break;
          }
        }
      }

      if (_next != null)
        _next.EventRaised(value, Context);
    }

    /// <summary>
    /// Treats the start and current points as the ends of a diameter: their distance becomes
    /// PxlDiameter. Their midpoint, with Y negated so it grows upward, becomes the centre.
    /// </summary>
    private void CalculateCenterAndDiameter() {
      float dX = endPoint.Value.X - initialPoint.Value.X;
      float dY = endPoint.Value.Y - initialPoint.Value.Y;

      PxlDiameter = Math.Sqrt(dX * dX + dY * dY);
      float x = initialPoint.Value.X + dX / 2;
      float y = ((-1) * (initialPoint.Value.Y + dY / 2));


      center = new PointF(x, y);
    }

    private double CalculateAngleFromOrigin(PointF p) {
      // Atan2 gives -180 to 180 degrees, counterclockwise from +X in the Y-up frame.
      return Math.Atan2(p.Y, p.X) * 180 / Math.PI;
    }

    /// <summary>
    /// Maps an angle to a slot 360 / count degrees wide (integer division), shifted by half a slot,
    /// with slots numbered clockwise. For count 30, angle 0 gives 366, then 6, so slot 0; angle 90
    /// gives 276, so slot 23; angle 6 gives exactly 360, so 30, equal to count. A count of 0 throws
    /// DivideByZeroException.
    /// </summary>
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
