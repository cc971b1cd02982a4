/*
 * Wraps a calibration step for display, turning its action or type into text and holding a state
 * string and a progress value that callers can change.
 */
namespace Brimeto.Ems.Bsl.Sensors.Tpsdk
{
    using Brimeto.Ssi.Interfaces.Calibration;

    public class CalibrationStepDisplayInfo
    {
        private readonly ICalibrationStep calibrationStep;

        public CalibrationStepDisplayInfo(ICalibrationStep calibrationStep)
        {
            this.calibrationStep = calibrationStep;
            // State is read once here, so later changes to the step's state show only if State is
            // set again.
            State = calibrationStep.State.ToString();
        }

        public string Step
        {
            get
            {
                // Recomputed on every read. The cast follows Type, so a Manual step must implement
                // ICalibrationStepManual and an Automatic one ICalibrationStepAutomatic.
                switch (calibrationStep.Type)
                {
                    case CalibrationStepType.Manual:
                        return ((ICalibrationStepManual)calibrationStep).ManualAction.ToString();

                    case CalibrationStepType.Automatic:
                        return ((ICalibrationStepAutomatic)calibrationStep).AutomaticAction.ToString();
                    default:
                        return string.Format("{0}", calibrationStep.Type);
                }
            }
        }

        public string State { get; set; }

        /// <summary>
        /// Not set here, so it starts at 0.
        /// </summary>
        public double Progress { get; set; }

        public ICalibrationStep CalibrationStep => calibrationStep;
    }
}
