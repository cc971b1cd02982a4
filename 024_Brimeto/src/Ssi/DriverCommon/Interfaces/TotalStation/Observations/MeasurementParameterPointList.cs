/*
 * Carries the spherical points a measurement should aim at, reported as the PointList parameter
 * type.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.Utilities.Point;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
  /// <summary>
  /// Points to measure.
  /// </summary>
  public class MeasurementParameterPointList : IMeasurementParameterPointList
  {
    ICollection<Spherical3DPoint> pointList;

    public MeasurementParameterType Type
    {
      get { return MeasurementParameterType.PointList; }
    }

    #region IMeasurementParameterPointList Members

    public virtual ICollection<Spherical3DPoint> PointList
    {
      get { return pointList; }
      // Stores the given collection reference as is, with no copy or check; the list starts out
      // null.
      set { pointList = value; }
    }

    #endregion
  }
}
