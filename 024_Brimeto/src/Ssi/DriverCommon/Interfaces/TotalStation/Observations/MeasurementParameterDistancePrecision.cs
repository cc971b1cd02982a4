/*
 * Holds a distance standard deviation, in metres, with minimum and maximum limits that the
 * constructor sets once and that are then checked on every later assignment to StandardDeviation.
 */
using System;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
  /// <summary>
  /// Distance precision given as a standard deviation within limits.
  /// </summary>
  public class MeasurementParameterDistancePrecision : IMeasurementParameterDistancePrecision
  {
    double standardDeviation;

    public MeasurementParameterDistancePrecision(double standardDeviation,
      double standardDeviationMinLimit, double standardDeviationMaxLimit)
    {
      StandardDeviationMinLimit = standardDeviationMinLimit;
      StandardDeviationMaxLimit = standardDeviationMaxLimit;

      // The initial value goes straight into the field, so it is not compared with the limits;
      // only assignments through the StandardDeviation setter are.
      this.standardDeviation = standardDeviation;
    }

    public MeasurementParameterType Type
    {
      get { return MeasurementParameterType.DistancePrecision; }
    }

    #region IMeasurementParameterDistancePrecision Members

    public virtual double StandardDeviation
    {
      get { return standardDeviation; }

      set
      {
        // Both limits are inclusive: with limits 0.001 and 0.01, assigning 0.01 is stored, while
        // 0.02 throws and leaves the previous value unchanged.
        if (value > StandardDeviationMaxLimit)
        {
          throw new ArgumentOutOfRangeException("MeasurementParameterDistancePrecision",
            string.Format("Standard deviation ({0} m) must not be bigger than standard deviation maximum ({1} m).",
              value, StandardDeviationMaxLimit));
        }

        if (value < StandardDeviationMinLimit)
        {
          throw new ArgumentOutOfRangeException("MeasurementParameterDistancePrecision",
             string.Format("Standard deviation ({0} m) must not be smaller than standard deviation minimum ({1} m).",
               value, StandardDeviationMinLimit));
        }

        standardDeviation = value;
      }
    }

    /// <summary>
    /// Private setters keep both limits as the constructor gave them.
    /// </summary>
    public double StandardDeviationMinLimit { get; private set; }

    public double StandardDeviationMaxLimit { get; private set; }

    #endregion
  }
}
