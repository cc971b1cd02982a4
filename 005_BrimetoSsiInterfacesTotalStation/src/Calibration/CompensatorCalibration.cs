using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    /// <summary>
    /// Abstract base for the compensator procedure, which consists of one automatic step.
    /// </summary>
    public abstract class CompensatorCalibration : CalibrationContainer
    {
        #region Calibration container types

        public override CalibrationType Type { get { return CalibrationTypeTotalStation.Compensator; } }

        #endregion

        #region Steps

        /// <summary>
        /// There is no result or face-change step; everything happens in this one call.
        /// </summary>
        private ICalibrationStepAutomatic _step1Calibrate;

        /// <summary>
        /// For calling the calibration function, only one step, not splitted up for face1/face2 like other calibrations.
        /// </summary>
        public ICalibrationStepAutomatic Step1Calibrate
        {
            get { return _step1Calibrate; }
            protected set { _step1Calibrate = value; }
        }

        #endregion
    }
}
