using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    /// <summary>
    /// Abstract base for collimation and trunnion-axis errors measured as two CW/CCW loops, one per
    /// face, with a result after each loop.
    /// </summary>
    public abstract class CollimationAndTrunnionAxisErrorCalibration : CalibrationContainer
    {
        public override CalibrationType Type { get { return CalibrationTypeTotalStation.CollimationAndTrunnionAxisError; } }

        #region Steps

        private ICalibrationStepManual _step1MeasureLoop;
        /// <summary>
        /// Reports results for the first face alone, before the second face has been measured.
        /// </summary>
        private ICalibrationStepResult _step2Results;
        /// <summary>
        /// A manual step, since the user moves the instrument to the second face.
        /// </summary>
        private ICalibrationStepManual _step3NextCalibration;
        private ICalibrationStepManual _step4MeasureLoop;
        /// <summary>
        /// The last result step combines both faces, so it needs both loops to be finished.
        /// </summary>
        private ICalibrationStepResult _step5Results;

        /// <summary>
        /// Measure the first pair ‘Face1’ (CW, CCW).
        /// </summary>
        public ICalibrationStepManual Step1MeasureLoop
        {
            get { return _step1MeasureLoop; }
            protected set { _step1MeasureLoop = value; }
        }

        /// <summary>
        /// First face calibration results.
        /// </summary>
        public ICalibrationStepResult Step2Results
        {
            get { return _step2Results; }
            protected set { _step2Results = value; }
        }

        /// <summary>
        /// Get to the second pair ‘Face2’.
        /// </summary>
        public ICalibrationStepManual Step3NextCalibration
        {
            get { return _step3NextCalibration; }
            protected set { _step3NextCalibration = value; }
        }

        /// <summary>
        /// Measure the second pair ‘Face2’ (CW, CCW).
        /// </summary>
        public ICalibrationStepManual Step4MeasureLoop
        {
            get { return _step4MeasureLoop; }
            protected set { _step4MeasureLoop = value; }
        }

        /// <summary>
        /// Present the direction of the error, the errors calculated for each face separately and the total errors of the instrument.
        /// </summary>
        public ICalibrationStepResult Step5Results
        {
            get { return _step5Results; }
            protected set { _step5Results = value; }
        }

        #endregion
    }
}
