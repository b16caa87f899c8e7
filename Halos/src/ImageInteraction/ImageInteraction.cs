/*
 * Carries one mouse event to the image receivers: its type, its position in scaled-image pixels,
 * the wheel delta and the button states, all freely settable.
 */
using System.Drawing;

namespace Halos.ImageInteraction {
  public class ImageInteraction {
    private MouseEventType _EventType;

    public MouseEventType EventType {
      get { return _EventType; }
      set { _EventType = value; }
    }

    private PointF _mousePosition;

    /// <summary>
    /// Receivers subtract half the scaled image size from this to put the origin at the image
    /// centre.
    /// </summary>
    public PointF MousePosition {
      get { return _mousePosition; }
      set { _mousePosition = value; }
    }

    private int _wheelDelta;

    public int WheelDelta {
      get { return _wheelDelta; }
      set { _wheelDelta = value; }
    }
    private bool _rightButton;

    public bool RightButton {
      get { return _rightButton; }
      set { _rightButton = value; }
    }
    private bool _leftButton;

    public bool LeftButton {
      get { return _leftButton; }
      set { _leftButton = value; }
    }
    private bool _centralButton;

    public bool CentralButton {
      get { return _centralButton; }
      set { _centralButton = value; }
    }

    /// <summary>
    /// Members have no explicit values, so they run from MouseEnter as 0 to MouseDown as 6;
    /// reordering changes the numbers.
    /// </summary>
    public enum MouseEventType {
      MouseEnter,
      MouseLeave,
      MouseHover,
      MouseWheel,
      MouseMove,
      MouseUp,
      MouseDown,
    }
  }
}
