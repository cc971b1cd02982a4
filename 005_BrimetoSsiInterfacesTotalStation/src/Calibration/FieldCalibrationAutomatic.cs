using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    /// <summary>
    /// Abstract base for a full automatic calibration run as a single step.
    /// </summary>
    public abstract class FieldCalibrationAutomatic : CalibrationContainer
    {
        #region Calibration container types

        public override CalibrationType Type { get { return CalibrationTypeTotalStation.FieldCalibrationAutomatic; } }

        #endregion

        #region Steps

        /// <summary>
        /// This one step measures both faces itself, so there is no separate face-change step.
        /// </summary>
        private ICalibrationStepAutomatic _step1FieldCalibration;

        /// <summary>
        /// For calling the field calibration function, only one step which automatically makes a full calibration with measurements on both faces.
        /// </summary>
        public ICalibrationStepAutomatic Step1FieldCalibration
        {
            get { return _step1FieldCalibration; }
            protected set { _step1FieldCalibration = value; }
        }

        #endregion
    }
}
