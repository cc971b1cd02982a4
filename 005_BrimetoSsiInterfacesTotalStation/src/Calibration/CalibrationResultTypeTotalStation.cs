/*
 * Lists the result kinds that total station calibrations produce: collimation error, trunnion axis
 * error, green high power laser collimation error and autofocus offset, each a static readonly
 * field tied to its result interface.
 */
using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    public class CalibrationResultTypeTotalStation : CalibrationResultType
    {
        /// <summary>
        /// Being private, this constructor blocks creating instances from outside, so the class
        /// only holds the static fields.
        /// </summary>
        private CalibrationResultTypeTotalStation() : base("name") {}

        #region Calibration result types

        /// <summary>
        /// Each field's type argument names the interface that a result of this kind implements.
        /// </summary>
        public static readonly CalibrationResultType<ICalibrationResultCollimationError> CollimationError= new CalibrationResultType<ICalibrationResultCollimationError>("Collimation Error");
        public static readonly CalibrationResultType<ICalibrationResultTrunnionAxisError> TrunnionAxisError = new CalibrationResultType<ICalibrationResultTrunnionAxisError>("Trunnion Axis Error");
        public static readonly CalibrationResultType<ICalibrationResultGreenHighPowerLaserCollimationError> GreenHighPowerLaserCollimationError = new CalibrationResultType<ICalibrationResultGreenHighPowerLaserCollimationError>("Green High Power Laser Collimation Error");
        public static readonly CalibrationResultType<ICalibrationResultAutoFocusOffset> AutoFocusOffset = new CalibrationResultType<ICalibrationResultAutoFocusOffset>("AutoFocus Offset");

        #endregion
    }
}
