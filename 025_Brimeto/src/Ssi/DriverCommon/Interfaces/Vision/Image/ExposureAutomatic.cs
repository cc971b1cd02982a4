using Brimeto.Ssi.Interfaces.Vision.Image;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Image
{
  /// <summary>
  /// This exposure mode is used for automatic exposure (if the camera supports that mode).
  /// </summary>
  public class ExposureAutomatic :
      IExposureAutomatic
  {
    #region Properties of IExposureAutomatic

    /// <summary>
    /// Gets the type of the exposure.
    /// </summary>
    /// <value>The type of the exposure.</value>
    public ExposureType ExposureType
    {
      // Carries no settings; the type alone selects automatic exposure.
      get { return ExposureType.Automatic; }
    }

    #endregion
  }
}
