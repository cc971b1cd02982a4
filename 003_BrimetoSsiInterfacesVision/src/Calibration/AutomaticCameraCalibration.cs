/*
 * Models an automatic camera calibration as four steps: a manual step that aims at a target, then
 * an automatic measurement step, a result step and an automatic step that applies the results. The
 * base class only holds these steps. Derived classes supply them through the protected setters,
 * and the numbers in the property names give the step order.
 */
using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.Vision.Calibration
{
    public abstract class CameraCalibrationAutomatic : CalibrationContainer
    {
        private ICalibrationStepManual _stepAimToTarget;
        private ICalibrationStepAutomatic _stepCalculate;
        private ICalibrationStepResult _stepResult;
        private ICalibrationStepAutomatic _stepApplyResults;
        /// <summary>
        /// Reports the automatic camera calibration type, unless a subclass overrides it again.
        /// </summary>
        public override CalibrationType Type { get { return CalibrationTypeVision.CameraAutomatic; } }

        public ICalibrationStepManual Step1AimToTarget
        {
            get { return _stepAimToTarget; }
            protected set { _stepAimToTarget = value; }
        }
        /// <summary>
        /// The measurement step is stored in the _stepCalculate field.
        /// </summary>
        public ICalibrationStepAutomatic Step2Measure
        {
            get { return _stepCalculate; }
            protected set { _stepCalculate = value; }
        }
        public ICalibrationStepResult Step3Result
        {
            get { return _stepResult; }
            protected set { _stepResult = value; }
        }
        public ICalibrationStepAutomatic Step4ApplyResults
        {
            get { return _stepApplyResults; }
            protected set { _stepApplyResults = value; }
        }

        /// <summary>
        /// All four steps remain null until a derived class assigns them.
        /// </summary>
        protected CameraCalibrationAutomatic()
        {
        }
    }
}
