/*
 * Declares the Autolock reset calibration, a container with a single automatic step; its Type
 * reports CalibrationTypeTotalStation.AutolockReset so callers can look the container up.
 */
using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    public abstract class AutolockCalibrationReset : CalibrationContainer
    {
        public override CalibrationType Type { get { return CalibrationTypeTotalStation.AutolockReset; } }

        #region Steps

        private ICalibrationStepAutomatic _step1ResetCalibration;

        /// <summary>
        /// A step for calling the Reset Autolock calibration function.
        /// </summary>
        public ICalibrationStepAutomatic Step1ResetCalibration
        {
            get { return _step1ResetCalibration; }
            // Only derived classes can assign the step; until they do, the getter returns null.
            protected set { _step1ResetCalibration = value; }
        }

        #endregion
    }
}
