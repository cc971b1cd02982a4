/*
 * Selects a measurement mode, reported as the Mode parameter type, and accepts only the modes
 * named by ListSupportedMeasurementModes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
  /// <summary>
  /// Choose measurement speed.
  /// </summary>
  public class MeasurementParameterSpeed : IMeasurementParameterMode
  {
    MeasurementMode speed;

    public MeasurementParameterType Type
    {
      get { return MeasurementParameterType.Mode; }
    }

    public IEnumerable<MeasurementMode> ListSupportedMeasurementModes()
    {
      yield return MeasurementMode.Auto;
      yield return MeasurementMode.Fast;
    }

    #region IMeasurementParameterMode Members

    public virtual MeasurementMode Mode
    {
      get { return speed; }
      set
      {
        // The iterator is re-run and scanned on each assignment: Auto or Fast is stored, while any
        // other mode throws ArgumentException and the previous mode stays.
        if (!ListSupportedMeasurementModes().Contains(value))
        {
          throw new ArgumentException("Speed is not supported.", "value");
        }

        speed = value;
      }
    }

    #endregion
  }
}
