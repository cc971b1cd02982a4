/*
 * Simulates a total station's status lights for a mock sensor. The constructor seeds a stored set
 * of three configurations, each in state None with value 100. Get and Set each raise any pending
 * sensor error, then call WaitTimeOut(100), then return or replace that stored set.
 * CreateStatusLightConfiguration rejects unsupported types and otherwise builds a new Blue
 * configuration.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon.Interfaces.StatusLight;
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.Interfaces.StatusLight;

namespace Brimeto.Ssi.Driver.MockTotalStation.Features
{
  public class SsiStatusLight : SsiStatusLightBase
  {
    /// <summary>
    /// Holds whatever sequence was last passed to Set, or the initial iterator until then.
    /// </summary>
    private IEnumerable<IStatusLightConfiguration> _statusLight;

    private readonly MockSensor _sensor;

    public SsiStatusLight(MockSensor sensor)
    {
      _sensor = sensor;
      // The iterator is lazy, so each enumeration of the initial sequence yields new configuration
      // objects, and changes made to an enumerated item do not persist.
      _statusLight = InitialStatusLightConfigurations();
    }

    private IEnumerable<IStatusLightConfiguration> InitialStatusLightConfigurations()
    {
      yield return new StatusLightConfiguration(StatusLightType.MeasurementStateStatus, 100, StatusLightState.None, AvailableLightStates());
      yield return new StatusLightConfiguration(StatusLightType.RedLaser, 100, StatusLightState.None, AvailableLightStates());
      yield return new StatusLightConfiguration(StatusLightType.ConnectionStatus, 100, StatusLightState.None, AvailableLightStates());
    }

    public override IEnumerable<StatusLightType> ListSupportedStatusLightTypes()
    {
      yield return StatusLightType.MeasurementStateStatus;
      yield return StatusLightType.RedLaser;
      yield return StatusLightType.ConnectionStatus;
    }

    public override IStatusLightConfiguration CreateStatusLightConfiguration(StatusLightType type)
    {
      // The type is checked before any configuration is built.
      if (!IsSupported(type))
      {
        throw new ArgumentException($"StatusLightType {type} is not supported", nameof(type));
      }

      return new StatusLightConfiguration(type, 100, StatusLightState.Blue, AvailableLightStates());
    }

    public override IEnumerable<IStatusLightConfiguration> GetStatusLightConfiguration()
    {
      // throw the error if any
      _sensor.ThrowSensorErrors();

      // simulate waiting for instrument response
      MockSimulatorBase.WaitTimeOut(100);

      // return the light configuration
      return _statusLight;
    }

    public override void SetStatusLightConfiguration(IEnumerable<IStatusLightConfiguration> statusLightConfiguration)
    {
      // throw the error if any
      _sensor.ThrowSensorErrors();

      // simulate waiting for instrument response
      MockSimulatorBase.WaitTimeOut(100);

      // The argument replaces the stored sequence unchecked and uncopied, so later Get calls
      // return the caller's own enumerable.
      _statusLight = statusLightConfiguration;
    }

    //
    // static private methods
    //
    private static IEnumerable<StatusLightState> AvailableLightStates()
    {
      // Every configuration built here is offered these same four states.
      yield return StatusLightState.None;
      yield return StatusLightState.Blue;
      yield return StatusLightState.Red;
      yield return StatusLightState.Green;
    }
  } // end SsiStatusLight class
} // end namespace Brimeto.Ssi.Driver.MockTotalStation.Features
