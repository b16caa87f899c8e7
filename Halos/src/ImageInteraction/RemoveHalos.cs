/*
 * Removes halos by hovering and clicking while the context is in RejectHalo mode. Each move
 * rebuilds ResultsToPaint from Results with the halo under the cursor dropped. A left press copies
 * that preview into Results, and every event is then forwarded.
 */
using System.Drawing;

namespace Halos.ImageInteraction {
  public class RemoveHalos : IImageInteractionReceiver {
    private IImageInteractionReceiver _next;

    public void SetNextReceiver(IImageInteractionReceiver next) {
      _next = next;
    }

    public void EventRaised(ImageInteraction value, HalosContext Context) {
      if (Context.Results != null & Context.InteractionMode == HalosContext.InteractionModeEnum.RejectHalo) {
        switch (value.EventType) {
          case ImageInteraction.MouseEventType.MouseMove:
            PointF imageCenterOrigin = new PointF(value.MousePosition.X - Context.ScaledImage.Width / 2, value.MousePosition.Y - Context.ScaledImage.Height / 2);

            // A positive return is taken as a one-based slot number and anything else as no hit;
            // automatic paths are tested before manual ones.
            int index = Context.Results.IsPointIntoHalo(imageCenterOrigin, Context.Results.PathsAutoGen);
            int index2 = Context.Results.IsPointIntoHalo(imageCenterOrigin, Context.Results.PathsManualGen);

            if (index > 0) {

              Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();
              // Dropping only the automatic path keeps the slot's diameter while a manual path
              // remains there.
              Context.ResultsToPaint.PathsAutoGen[index - 1] = null;

              if (Context.ResultsToPaint.PathsManualGen[index - 1] == null) {
                Context.ResultsToPaint.Diameters[index - 1] = 0;
              }

              Context.InvalidateResultsToPaint();

            } else if (index2 > 0) {

              Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();
              Context.ResultsToPaint.PathsManualGen[index2 - 1] = null;
              Context.ResultsToPaint.Diameters[index2 - 1] = 0;

              Context.InvalidateResultsToPaint();

            } else {

              // Nothing under the cursor, so the preview falls back to the committed results.
              Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();
              Context.InvalidateResultsToPaint();
            }
            break;


          case ImageInteraction.MouseEventType.MouseDown:
            if (value.LeftButton) {
              // Commits whatever the last move previewed and sets InteractiveChanges even when
              // nothing was removed.
              Context.Results = (ProcessResults)Context.ResultsToPaint.Clone();
              Context.Results.InteractiveChanges = true;
            }
            break;
        }
      }

      if (_next != null)
        _next.EventRaised(value, Context);
    }
  }
}
