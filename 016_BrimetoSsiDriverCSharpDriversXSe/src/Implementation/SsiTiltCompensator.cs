/*
 * Reports the compensator state read from the instrument but refuses to switch it: enabling and
 * disabling both end in OperationNotSupportedException.
 */
using Brimeto.Ssi.DriverCommon.Interfaces.Tilt;
using Brimeto.Ssi.Interfaces.Tilt;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class SsiTiltCompensator : SsiTiltCompensatorBase
    {
        private readonly XSeriesSensorImpl _sensor;

        public SsiTiltCompensator(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
        }

        public override bool IsCompensatorEnabled
        {
            get
            {
                // Reads the instrument without a prior connection check, unlike the two methods
                // below.
                return _sensor.Instrument.GetCompensator();
            }
        }

        public override void EnableCompensator()
        {
            // Checked first, so a lost connection is reported instead of the unsupported-operation
            // error.
            _sensor.CheckConnection();

            throw new OperationNotSupportedException(
                "The the of the compensator can only changed by doing a calibration or moving the instrument.");
        }

        public override void DisableCompensator()
        {
            _sensor.CheckConnection();

            throw new OperationNotSupportedException(
                "The the of the compensator can only changed by doing a calibration or moving the instrument.");
        }
    }
}
