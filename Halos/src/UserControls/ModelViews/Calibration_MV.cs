#region Directives


#endregion Directives

namespace Halos.UserControls.ModelViews
{
  /// <summary>
  /// Adds nothing to ModelView beyond storing the given context.
  /// </summary>
  public class Calibration_MV : ModelView
  {
    #region Constructor

    public Calibration_MV(HalosContext context)
    {
      Context = context;
    }

    #endregion Constructor
  }
}
