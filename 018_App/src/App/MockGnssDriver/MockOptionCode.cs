/*
 * Installs option codes on the simulated sensor after rejecting null or empty codes and raising
 * any pending sensor error; the code text is passed unchanged to the simulator.
 */
using System;
using Brimeto.Ssi.Driver.MockGnss;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss;

namespace App.MockGnssDriver
{
  internal class MockOptionCode : SsiOptionCodeBase
  {
    private readonly MockSensor sensor;

    public MockOptionCode(MockSensor sensor)
    {
      this.sensor = sensor;
    }

    public override void InstallOptionCode(string code)
    {
      if (code == null)
      {
        throw new ArgumentNullException("Code");
      }

      // Codes made only of whitespace pass this check.
      if (code == string.Empty)
      {
        throw new ArgumentException("Parameter must not be an empty string.", "Code");
      }

      sensor.ThrowSensorErrors();

      sensor.Simulator.SimulateInstallHardwareFeature(code);
    }
  }
}
