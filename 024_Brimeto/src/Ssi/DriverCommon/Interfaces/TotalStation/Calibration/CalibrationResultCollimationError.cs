/*
 * Exposes the horizontal and vertical angles of CollimationErrorBase as a calibration result,
 * adding only the result type tag.
 */
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.InstrumentErrors;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration
{
    public class CalibrationResultCollimationError : CollimationErrorBase, ICalibrationResultCollimationError
    {
        public CalibrationResultCollimationError(double horizontalAngle, double verticalAngle) : base(horizontalAngle, verticalAngle)
        {
        }

        /// <summary>
        /// This tag tells the result apart from other calibration results that share the same base
        /// class and angle properties.
        /// </summary>
        public CalibrationResultType CalibrationResultType => CalibrationResultTypeTotalStation.CollimationError;
    }
}
