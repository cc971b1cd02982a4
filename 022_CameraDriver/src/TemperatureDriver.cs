/*
 * Returns the instrument's temperature after the sensor's connection check, with no caching, so
 * each call queries the instrument.
 */
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace CameraDriver
{
    internal class TemperatureDriver : SsiTemperatureBase
    {
        private readonly CameraSensor sensor;

        public TemperatureDriver(CameraSensor sensor)
        {
            this.sensor = sensor;
        }

        public override double GetTemperature()
        {
            sensor.CheckConnected();

            return sensor.Instrument.GetTemperature();
        }
    }
}
