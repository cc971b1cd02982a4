using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    /// <summary>
    /// Registry of total-station calibration kinds; the private constructor means the static fields
    /// are the only entries.
    /// </summary>
    public class CalibrationTypeTotalStation : CalibrationType
    {
        /// <summary>
        /// Only callable from inside this class, so no outside code can create a new instance.
        /// </summary>
        private CalibrationTypeTotalStation(string name) : base(name) {}

        #region Calibrations

        /// <summary>
        /// CalibrationContainer/interface for the Compensator calibration.
        /// </summary>
        public static readonly CalibrationType<CompensatorCalibration> Compensator = new CalibrationType<CompensatorCalibration>("Compensator");

        /// <summary>
        /// CalibrationContainer/interface for the Autolock calibration.
        /// This CalibrationContainer consists of steps of type ICalibrationStep/ICalibrationStepAutomatic.
        /// </summary>
        public static readonly CalibrationType<AutolockCalibration> Autolock = new CalibrationType<AutolockCalibration>("Autolock");

        /// <summary>
        /// Calibration interface for the Autolock automatic calibration.
        /// </summary>
        public static readonly CalibrationType<AutolockCalibrationAutomatic> AutolockAutomatic = new CalibrationType<AutolockCalibrationAutomatic>("Autolock automatic");

        /// <summary>
        /// Calibration interface for the CollimationError calibration.
        /// </summary>
        public static readonly CalibrationType<CollimationErrorCalibration> CollimationError = new CalibrationType<CollimationErrorCalibration>("CollimationError");

        /// <summary>
        /// Calibration interface for the Combination of CollimationError and TrunnionAxisError calibration.
        /// </summary>
        public static readonly CalibrationType<CollimationAndTrunnionAxisErrorCalibration> CollimationAndTrunnionAxisError = new CalibrationType<CollimationAndTrunnionAxisErrorCalibration>("CollimationAndTrunnionAxisError");

        /// <summary>
        /// Calibration interface for the TrunnionAxisError calibration.
        /// </summary>
        public static readonly CalibrationType<TrunnionAxisErrorCalibration> TrunnionAxisError = new CalibrationType<TrunnionAxisErrorCalibration>("TrunnionAxisError");

        /// <summary>
        /// Calibration interface for the Green High Power Laser.
        /// </summary>
        public static readonly CalibrationType<GreenHighPowerLaserCalibration> GreenHighPowerLaser = new CalibrationType<GreenHighPowerLaserCalibration>("GreenHighPowerLaser");

        /// <summary>
        /// Calibration interface for AutoFocus.
        /// </summary>
        public static readonly CalibrationType<AutoFocusCalibration> AutoFocus = new CalibrationType<AutoFocusCalibration>("AutoFocus");

        /// <summary>
        /// Calibration interface for the Autolock reset calibration.
        /// </summary>
        public static readonly CalibrationType<AutolockCalibrationReset> AutolockReset = new CalibrationType<AutolockCalibrationReset>("Autolock reset");

        /// <summary>
        /// Calibration interface for the Laser calibration.
        /// </summary>
        public static readonly CalibrationType<LaserCalibration> LaserCalibration = new CalibrationType<LaserCalibration>("LaserCalibration");

        /// <summary>
        /// Calibration interface for the Laser Focus calibration.
        /// </summary>
        public static readonly CalibrationType<LaserFocusCalibration> LaserFocus = new CalibrationType<LaserFocusCalibration>("LaserFocus");

        /// <summary>
        /// Calibration interface for the automatic field calibration.
        /// </summary>
        public static readonly CalibrationType<FieldCalibrationAutomatic> FieldCalibrationAutomatic = new CalibrationType<FieldCalibrationAutomatic>("FieldCalibrationAutomatic");

        #endregion
    }
}
