using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Definition
{
  /// <summary>
  /// Robotic total station optical position reading.
  /// </summary>
  [Code(Developers.Ryan)]
  class OpticalPositionReading : SensorReadingBase, IOpticalPositionReading
  {
    /// <summary>
    /// Create for reading
    /// </summary>
    /// <param name="timeStampStart">Measurement start time</param>
    /// <param name="timeStampEnd">Measurement end time</param>
    /// <param name="isValid">Is a valid measurement</param>
    public OpticalPositionReading(DateTime timeStampStart, DateTime timeStampEnd, bool isValid)
      : base(timeStampStart, timeStampEnd, isValid)
    {
      // NaN marks every value as not measured. A reading that only sets some fields leaves the
      // rest as NaN rather than zero.
      HorizontalAngle = double.NaN;
      VerticalAngle = double.NaN;
      SlopeDistance = double.NaN;
      HorizontalAnglePrecision = double.NaN;
      VerticalAnglePrecision = double.NaN;
      SlopeDistancePrecision = double.NaN;
      DirectionalPrecision = double.NaN;
      HorizontalAngleAccuracy = double.NaN;
      VerticalAngleAccuracy = double.NaN;
      SlopeDistanceAccuracy = double.NaN;
      Trunnion = double.NaN;
      Sighting = double.NaN;
    }

    /// <summary>
    /// Both timestamps come from the current time. Unlike the other constructor, this one assigns
    /// no value to the angle, distance, precision and accuracy properties.
    /// </summary>
    public OpticalPositionReading(bool isValid = true)
      : base(DateTime.Now, DateTime.Now, isValid)
    {
    }

    /// <summary>
    /// Horizontal angle.
    /// </summary>
    public Double HorizontalAngle { get; set; }

    /// <summary>
    /// Vertical angle.
    /// </summary>
    public Double VerticalAngle { get; set; }

    /// <summary>
    /// Measured slope distance.
    /// </summary>
    public Double SlopeDistance { get; set; }

    /// <summary>
    /// Horizontal angle precision.
    /// </summary>
    public Double HorizontalAnglePrecision { get; set; }

    /// <summary>
    /// Vertical angle precision.
    /// </summary>
    public Double VerticalAnglePrecision { get; set; }

    /// <summary>
    /// Slope distance precision.
    /// </summary>
    public Double SlopeDistancePrecision { get; set; }

    /// <summary>
    /// Directional precision.
    /// </summary>
    public Double DirectionalPrecision { get; set; }

    /// <summary>
    ///  Horizontal angle accuracy.
    /// </summary>
    public Double HorizontalAngleAccuracy { get; set; }
     
    /// <summary>
    /// Vertical angle accuracy.
    /// </summary>
    public Double VerticalAngleAccuracy { get; set; }

    /// <summary>
    /// Slope distance accuracy.
    /// </summary>
    public Double SlopeDistanceAccuracy { get; set; }

    public Double Trunnion { get; set; }

    public Double Sighting { get; set; }
  }
}
