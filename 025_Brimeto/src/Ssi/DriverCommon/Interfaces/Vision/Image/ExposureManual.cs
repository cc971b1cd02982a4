using System;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Image
{
  /// <summary>
  /// This exposure mode is used for manual exposure (if the camera supports that mode).
  /// The exposure should be set via the <see cref="IExposureManual.Milliseconds"/> property
  /// (if the camera supports that).
  /// </summary>
  public class ExposureManual :
      IExposureManual
  {
    #region Field Declarations

    private double milliseconds;
    private double minExposureMilliseconds, maxExposureMilliseconds;

    #endregion

    /// <summary>
    /// Initializes a new manual exposure instance.
    /// </summary>
    /// <param name="defaultMilliSeconds">Default exposure in milliseconds.</param>
    /// <param name="minExposureMilliseconds">Min exposure in milliseconds.</param>
    /// <param name="maxExposureMilliseconds">Max exposure in milliseconds.</param>
    public ExposureManual (double defaultMilliSeconds, double minExposureMilliseconds, double maxExposureMilliseconds)
    {
      // The limits are set before the default value so that Milliseconds can be checked against
      // them later.
      this.MinExposureMilliseconds = minExposureMilliseconds;
      this.MaxExposureMilliseconds = maxExposureMilliseconds;
      // The default goes straight into the field and bypasses the range check, so a default
      // outside min..max is stored unchanged.
      this.milliseconds = defaultMilliSeconds;
    }

    #region Properties of ExposureManual

    /// <inheritdoc />
    public ExposureType ExposureType
    {
      get { return ExposureType.Manual; }
    }

    /// <inheritdoc />
    public double MinExposureMilliseconds 
    {
      get
      {
        return this.minExposureMilliseconds;
      }
      private set
      {
        this.minExposureMilliseconds = value;
      }
    }

    /// <inheritdoc />
    public double MaxExposureMilliseconds 
    {
      get
      {
        return this.maxExposureMilliseconds;
      }
      private set
      {
        this.maxExposureMilliseconds = value;
      }
    }

    /// <summary>
    /// Gets/Sets the exposure time in milliseconds. Must not be smaller than <see cref="MinExposureMilliseconds"/> and
    /// not bigger than <see cref="MaxExposureMilliseconds"/>
    /// </summary>
    public double Milliseconds
    {
      get
      {
        return this.milliseconds;
      }
      set
      {
        // Both bounds are inclusive: with min 1 and max 1000, the values 1 and 1000 are accepted
        // and 1000.5 is rejected.
        if (value < MinExposureMilliseconds)
          throw new ArgumentOutOfRangeException ("value", "Milliseconds must not be smaller than min exposure milliseconds.");
        if (value > MaxExposureMilliseconds)
          throw new ArgumentOutOfRangeException ("value", "Milliseconds must not be bigger than max exposure milli seconds.");

        this.milliseconds = value;
      }
    }
    #endregion
  }
}
