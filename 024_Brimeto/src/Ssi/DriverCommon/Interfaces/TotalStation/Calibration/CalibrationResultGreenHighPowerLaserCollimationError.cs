/*
 * Has the same shape as the plain collimation result, with horizontal and vertical angles from
 * CollimationErrorBase, but is tagged for the green high-power laser.
 */
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.InstrumentErrors;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration
{
    public class CalibrationResultGreenHighPowerLaserCollimationError : CollimationErrorBase, ICalibrationResultGreenHighPowerLaserCollimationError
    {
        /// <summary>
        /// Both arguments pass straight to the base constructor, which stores them without changing
        /// either value.
        /// </summary>
        public CalibrationResultGreenHighPowerLaserCollimationError(double horizontalAngle, double verticalAngle) : base(horizontalAngle, verticalAngle)
        {
        }

        public CalibrationResultType CalibrationResultType => CalibrationResultTypeTotalStation.GreenHighPowerLaserCollimationError;
    }
}
