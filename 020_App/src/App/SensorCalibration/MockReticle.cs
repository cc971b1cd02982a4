/*
 * Simulates a reticle whose brightness is kept only in this object; each read or write first lets
 * the shared mock sensor raise its errors.
 */
using System;

using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.Driver.MockTotalStation;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;

namespace App.SensorCalibration
{
    internal class MockReticle : SsiReticleBase
    {
        private readonly MockSensor _sensor;
        private int _reticleBrightness = 0;

        public MockReticle(MockSensor sensor)
        {
            _sensor = sensor;
        }

        public override int GetReticleBrightness()
        {
            _sensor.ThrowSensorErrors(true);
            return _reticleBrightness;
        }

        public override void SetReticleBrightness(int level)
        {
            // Accepts 0 to 100 inclusive (0100 is decimal in C#, not octal); for example, 101
            // throws before the sensor is checked.
            if (level >= 0x00) {} else {throw new ArgumentOutOfRangeException("level", "Level must not be negative.");}
            if (level <= 0100) {} else {throw new ArgumentOutOfRangeException("level", "Level must not be greater than 100.");}
            _sensor.ThrowSensorErrors();
            MockSimulatorBase.WaitTimeOut(500);

            // The level is stored last, so a sensor error or failed check leaves the old level in
            // place.
            _reticleBrightness = level;
        }
    }
}
