using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.Vision.Calibration
{
    /// <summary>
    /// List of support Vision calibration types.
    /// </summary>
    public class CalibrationTypeVision : CalibrationType
    {
        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        private CalibrationTypeVision(string name) : base (name)
        {
        }
        #endregion

        #region Constants
        /// <summary>
        /// Camera calibration.
        /// </summary>
        public static readonly CalibrationType<CameraCalibration> Camera = new CalibrationType<CameraCalibration>("Camera");

        /// <summary>
        /// Camera automatic calibration.
        /// </summary>
        public static readonly CalibrationType<CameraCalibrationAutomatic> CameraAutomatic = new CalibrationType<CameraCalibrationAutomatic>("CameraAutomatic");

        /// <summary>
        /// Camera reset (back to factory) calibration.
        /// </summary>
        public static readonly CalibrationType<CameraCalibrationReset> CameraReset = new CalibrationType<CameraCalibrationReset>("CameraReset");
        #endregion
    }
}
