/*
 * Settable holder for an optical measurement request: type, mode, and distance and direction
 * standard deviations with boolean flags beside them, and no validation.
 */
namespace Brimeto.Ems.Definition
{
  public class OpticalMeasureParam
  {
    public MeasurementType MeasurementType { get; set; }

    public bool IsDistancePrecision { get; set; }

    public bool IsDirectionPrecision { get; set; }

    public bool IsMeasureMode { get; set; }

    public double DistancePrecisionStdDev { get; set; }

    public double DirectionPrecisionStdDev { get; set; }

    public MeasurementMode MeasurementMode { get; set; }
  }
}
