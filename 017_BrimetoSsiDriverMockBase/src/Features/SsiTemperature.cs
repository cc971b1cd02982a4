/*
 * Returns a simulated temperature after an error check: NextDouble in [0,1) minus 0.5, times 2,
 * plus 20, gives a value in [19,21); for example 0.75 gives 20.5.
 */
using System;
using Brimeto.Ssi.DriverCommon.Interfaces;

namespace Brimeto.Ssi.Driver.MockBase.Features
{
    public class SsiTemperature : SsiTemperatureBase
    {
        private readonly MockSensorBase _sensor;

        public SsiTemperature(MockSensorBase sensor)
        {
            _sensor = sensor;
        }

        public override double GetTemperature()
        {
            _sensor.ThrowSensorErrors(true);

            Random random = new Random();
            return (random.NextDouble() - 0.5) * 2 + 20;
        }
    }
}
