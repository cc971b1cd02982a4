/*
 * Serves antenna queries and settings for a simulated GNSS sensor by reading and writing the
 * simulator held by the shared MockSensor. Each public call first lets the sensor raise any
 * pending simulated error. The requested antenna type then selects internal or external readings.
 * Setting an external antenna stores its identifier, serial number and height, while any other
 * antenna only updates the internal antenna's height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Driver.MockGnss;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Antenna;
using Brimeto.Ssi.Interfaces.Gnss.Antenna;

namespace App.MockGnssDriver
{
  internal class MockAntennaService : SsiAntennaBase
  {
    private readonly MockSensor sensor;

    public MockAntennaService(MockSensor sensor)
    {
      this.sensor = sensor;
    }

    public override IAntenna GetAntenna(AntennaType type)
    {
      if (IsSupported(type) == false)
      {
        throw new ArgumentException("Given antenna type is not supported", nameof(type));
      }

      // The type check runs before this, so an unsupported type is reported as an argument error
      // even when the sensor has a fault.
      sensor.ThrowSensorErrors();

      if (IsSupported(type) == false)
      {
        throw new ArgumentException("Given antenna type is not supported", nameof(type));
      }

      switch (type)
      {
        case AntennaType.Internal:
          // The internal antenna is built from the simulator's internal readings, and every
          // MeasurementMethod value is offered as allowed.
          return new AntennaInternal(sensor.Simulator.GetInternalAntennaType(), sensor.Simulator.GetInternalAntennaSn(), sensor.Simulator.GetInternalAntennaHeight(), ((MeasurementMethod[])Enum.GetValues(typeof(MeasurementMethod))).Cast<MeasurementMethod>());

        case AntennaType.External:
          // The external antenna reports the simulator's last-set type and serial number together
          // with its configured height.
          return new AntennaExternal(sensor.Simulator.GetAntennaTypeLastSet(), sensor.Simulator.GetAntennaSnLastSet(), sensor.Simulator.GetAntennaHeight(), ((MeasurementMethod[])Enum.GetValues(typeof(MeasurementMethod))).Cast<MeasurementMethod>());

        default:
          throw new ArgumentException("Unknown antenna type", nameof(type));
      }
    }

    public override IEnumerable<AntennaType> ListSupportedAntennaTypes()
    {
      // As an iterator, this check runs only when the caller starts enumerating, not when the
      // method is called.
      sensor.ThrowSensorErrors();

      yield return AntennaType.Internal;

      yield return AntennaType.External;
    }

    public override void SetAntenna(IAntenna antenna)
    {
      if (antenna == null)
      {
        throw new ArgumentNullException("Antenna");
      }

      sensor.ThrowSensorErrors();

      if (antenna.Type == AntennaType.External)
      {
        sensor.Simulator.SetAntennaSnAndType(((AntennaExternal)antenna).ID, ((AntennaExternal)antenna).SerialNumber);
        sensor.Simulator.SetAntennaHeightConfiguration(antenna.HeightConfiguration);
      }
      else
      {
        sensor.Simulator.SetInternalAntennaHeightConfiguration(antenna.HeightConfiguration);
      }
    }
  }
}
