using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.Vision.Calibration
{
    /// <summary>
    /// Base for the camera calibration; derived classes supply the steps.
    /// </summary>
    public abstract class CameraCalibration : CalibrationContainer
    {
        public override CalibrationType Type { get { return CalibrationTypeVision.Camera; } }
    }

    /// <summary>
    /// Base for resetting a camera calibration to the factory values in one automatic step.
    /// </summary>
    public abstract class CameraCalibrationReset : CalibrationContainer
    {
        public override CalibrationType Type { get { return CalibrationTypeVision.CameraReset; } }

        public ICalibrationStepAutomatic Step1ResetCalibration { get; protected set; }
    }
}
