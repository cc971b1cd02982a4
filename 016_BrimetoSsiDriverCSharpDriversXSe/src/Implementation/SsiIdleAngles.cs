/*
 * Reads the instrument's idle angles after a connection check and turns an empty reading into a
 * sensor exception, discarding the face flag the instrument also returns.
 */
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal partial class SsiIdleAngles : SynchronizedSsiIdleAnglesBase
    {
        private readonly XSeriesSensorImpl _sensor;

        public SsiIdleAngles(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
        }

        protected override SphericalAngles GetIdleAnglesSynchronized()
        {
            _sensor.CheckConnection();

            _sensor.Instrument.GetIdleAngles(out double horizontalAngle, out double verticalAngle, out bool face);
            SphericalAngles idleAngles = new SphericalAngles(horizontalAngle, verticalAngle);
            // An empty result is treated as a failed read rather than handed to the caller as
            // valid angles.
            if (idleAngles.IsEmpty)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), new SensorException("Failed to read idle angles."));
            }

            return idleAngles;
        }
    }
}
