using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    /// <summary>
    /// Three-step variant in which the instrument itself does the measuring once the user has
    /// aimed.
    /// </summary>
    public abstract class AutolockCalibrationAutomatic : CalibrationContainer
    {
        /// <summary>
        /// Maps to its own kind, AutolockAutomatic, which is separate from the manual Autolock
        /// kind.
        /// </summary>
        public override CalibrationType Type { get { return CalibrationTypeTotalStation.AutolockAutomatic; } }

        #region Steps

        private ICalibrationStep _step1AimToTarget;
        /// <summary>
        /// This single automatic step replaces the manual face measurements and face change.
        /// </summary>
        private ICalibrationStepAutomatic _step2AutolockCalibration;
        private ICalibrationStepResult _step3Results;

        /// <summary>
        /// The user have to aim and focus on the target.
        /// </summary>
        public ICalibrationStep Step1AimToTarget
        {
            get { return _step1AimToTarget; }
            protected set { _step1AimToTarget = value; }
        }

        /// <summary>
        /// The Autolock calibration is performed internally by the TPS.
        /// </summary>
        public ICalibrationStepAutomatic Step2AutolockCalibration
        {
            get { return _step2AutolockCalibration; }
            protected set { _step2AutolockCalibration = value; }
        }

        /// <summary>
        /// The Results of the calibration.
        /// </summary>
        public ICalibrationStepResult Step3Results
        {
            get { return _step3Results; }
            protected set { _step3Results = value; }
        }

        #endregion
    }
}
