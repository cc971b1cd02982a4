using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    /// <summary>
    /// Abstract base for the collimation-only procedure: one CW/CCW loop, then a result.
    /// </summary>
    public abstract class CollimationErrorCalibration : CalibrationContainer
    {
        #region Calibration container types

        public override CalibrationType Type { get { return CalibrationTypeTotalStation.CollimationError; } }

        #endregion

        #region Steps

        private ICalibrationStepManual _step1MeasureLoop;
        /// <summary>
        /// Available only after the loop in step 1 has finished.
        /// </summary>
        private ICalibrationStepResult _step2Results;

        /// <summary>
        /// The first step of the calibration. The user performs a measurement loop (CW, CCW).
        /// </summary>
        public ICalibrationStepManual Step1MeasureLoop
        {
            get { return _step1MeasureLoop; }
            protected set { _step1MeasureLoop = value; }
        }

        /// <summary>
        /// The second step of the calibration determines the results (collimation error).
        /// </summary>
        public ICalibrationStepResult Step2Results
        {
            get { return _step2Results; }
            protected set { _step2Results = value; }
        }

        #endregion
    }
}
