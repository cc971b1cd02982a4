using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    /// <summary>
    /// Abstract base for the manual tracking-lock procedure with six ordered steps. Each step stays
    /// null until a subclass sets it.
    /// </summary>
    public abstract class AutolockCalibration : CalibrationContainer
    {
        #region Calibration container types

        public override CalibrationType Type { get { return CalibrationTypeTotalStation.Autolock; } }

        #endregion

        #region Steps

        /// <summary>
        /// The aiming steps use the plain ICalibrationStep type rather than the manual or automatic
        /// kind.
        /// </summary>
        private ICalibrationStep _step1AimToTarget;
        private ICalibrationStepAutomatic _step2MeasureOnFace1;
        /// <summary>
        /// The field name ends in "1" but the property is Step3ChangeFace; both refer to the same
        /// step.
        /// </summary>
        private ICalibrationStepAutomatic _step3ChangeFace1;
        /// <summary>
        /// The target must not move between faces, or the two measurements no longer describe the
        /// same point.
        /// </summary>
        private ICalibrationStep _step4AimToTarget;
        private ICalibrationStepAutomatic _step5MeasureOnFace2;
        /// <summary>
        /// Results come last, so they are only available after both faces have been measured.
        /// </summary>
        private ICalibrationStepResult _step6Results;

        /// <summary>
        /// The user have to aim and focus on the target.
        /// </summary>
        public ICalibrationStep Step1AimToTarget
        {
            get { return _step1AimToTarget; }
            protected set { _step1AimToTarget = value; }
        }

        /// <summary>
        /// The measurement on Face1.
        /// </summary>
        public ICalibrationStepAutomatic Step2MeasureOnFace1
        {
            get { return _step2MeasureOnFace1; }
            protected set { _step2MeasureOnFace1 = value; }
        }

        /// <summary>
        /// The user is asked to change to face2.
        /// </summary>
        public ICalibrationStepAutomatic Step3ChangeFace
        {
            get { return _step3ChangeFace1; }
            protected set { _step3ChangeFace1 = value; }
        }

        /// <summary>
        /// The user have to aim/focus again on the target, that have to be located on the same place.
        /// </summary>
        public ICalibrationStep Step4AimToTarget
        {
            get { return _step4AimToTarget; }
            protected set { _step4AimToTarget = value; }
        }

        /// <summary>
        /// The measurement on Face2.
        /// </summary>
        public ICalibrationStepAutomatic Step5MeasureOnFace2
        {
            get { return _step5MeasureOnFace2; }
            protected set { _step5MeasureOnFace2 = value; }
        }

        /// <summary>
        /// The Results of the calibration.
        /// </summary>
        public ICalibrationStepResult Step6Results
        {
            get { return _step6Results; }
            protected set { _step6Results = value; }
        }

        #endregion
    }
}
