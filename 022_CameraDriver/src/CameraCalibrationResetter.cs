/*
 * Resets a sensor's camera calibration as a single automatic step. The constructor builds the list
 * of camera kinds this instrument accepts and links one automatic step to a runner.
 * RunCalibrationBlocking drives that runner, and the step's action reads the requested camera kind
 * from the parameters before passing it to the instrument. The selected kind is shared state that
 * is overwritten on each successful read. The shared calibration base marks this calibration as
 * active only while its steps run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Calibration;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Calibration;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.Vision.Calibration;
using Brimeto.Ssi.Interfaces.Vision.Camera;

namespace CameraDriver
{
    internal class CameraCalibrationResetter : CameraCalibrationReset
    {
        public CameraCalibrationResetter(CameraSensor sensor, SsiCalibrationBase calibrationBase)
        {
            cameraSensor = sensor;
            // The order of the four checks below fixes the list order, so All, when present, is
            // both the default selection and the first value CreateParameter offers.
            supportedCameraInformation = new List<CameraInformation>();
            if (sensor.Instrument.e(CapabilityId.fa))
            {
                supportedCameraInformation.Add(CameraInformation.All);
            }
            if (sensor.Instrument.e(CapabilityId.ez))
            {
                supportedCameraInformation.Add(CameraInformation.TotalStation);
            }
            if (sensor.Instrument.e(CapabilityId.ey))
            {
                supportedCameraInformation.Add(CameraInformation.Scanner);
            }
            if (sensor.Instrument.e(CapabilityId.fb))
            {
                supportedCameraInformation.Add(CameraInformation.Ptz);
            }

            // If no check passes, the list stays empty and this holds the default
            // CameraInformation value; CreateParameter would then throw on First().
            selectedCameraInformation = supportedCameraInformation.FirstOrDefault();

            // The single step calls ApplyResetCalibration with the parameters handed to the
            // runner.
            Step1ResetCalibration = new CalibrationStepAutomatic(AutomaticAction.ApplyAction,
                                                                 ApplyResetCalibration);
            calibrationRunner = new CalibrationRunner(OnCalibrationStepChanged,
                                                      Step1ResetCalibration);
            this.calibrationBase = calibrationBase;
        }

        private void ApplyResetCalibration(IEnumerable<ICalibrationParameter> calibrationParameters)
        {
            // Reading comes first so the value passed on is the one requested in this run, not one
            // left from an earlier run or from the constructor.
            ReadCameraInformation(calibrationParameters);
            cameraSensor.Instrument.aw(selectedCameraInformation);
        }

        private void ReadCameraInformation(IEnumerable<ICalibrationParameter> calibrationParameters)
        {
            if (calibrationParameters == null)
            {
                throw new ArgumentNullException("calibrationParameters");
            }
            // Only the first camera-information parameter counts; any others of that type are
            // ignored.
            var cameraInformationParameter = calibrationParameters.OfType<CalibrationParameterCameraInformation>().FirstOrDefault();
            // A missing parameter and a kind outside the supported list both throw the same
            // exception, and the selection is left unchanged.
            if (cameraInformationParameter == null || !supportedCameraInformation.Contains(cameraInformationParameter.CameraInformation))
            {
                throw new ArgumentNullException("CameraInformation");
            }
            selectedCameraInformation = cameraInformationParameter.CameraInformation;
        }

        public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes()
        {
            yield return CalibrationParameterTypeVision.CameraInformation;
        }

        public override IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes()
        {
            // No requirement types are listed, so neither overload below returns a requirement.
            yield break;
        }

        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type)
        {
            throw new NotSupportedException("Calibration requirement type is not supported");
        }

        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type, IEnumerable<ICalibrationParameter> parameters)
        {
            // The parameters are still read and validated, which updates the selected kind, before
            // the unsupported-type exception is thrown.
            ReadCameraInformation(parameters);
            return GetCalibrationRequirement(type);
        }

        public override ICalibrationParameter CreateParameter(CalibrationParameterType type)
        {
            if (!IsSupported(type))
            {
                throw new ArgumentException("Parameter type is not supported.",
                                            "type");
            }
            if (type == CalibrationParameterTypeVision.CameraInformation)
            {
                // The first supported kind is the initial value, and the full list is passed along
                // as the allowed choices.
                return new CalibrationParameterCameraInformation(supportedCameraInformation.First(),
                                                                 supportedCameraInformation);
            }
            if (type == CalibrationParameterType.IgnoreWarning)
            {
                return new CalibrationParameterIgnoreWarning(false);
            }
            throw new NotSupportedException("Calibration parameter type is not supported");
        }

        public override void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters)
        {
            CameraSensor conn = cameraSensor;
            conn.CheckConnected();
            // Marks this calibration as active on the shared base; the finally block restores None
            // even when a step throws or the run is canceled.
            calibrationBase.ActiveCalibrationType = Type;
            try
            {
                var state = calibrationRunner.RunSteps(parameters.ToArray());
                if (state == CalibrationState.Canceled)
                {
                    // A canceled run surfaces as an exception, so a caller sees either normal
                    // completion or a throw.
                    throw new Brimeto.Ssi.OperationCanceledException("Operation has been canceled.");
                }
            }
            finally
            {
                calibrationBase.ActiveCalibrationType = CalibrationType.None;
            }
        }

        public override void EndRunCalibration(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public override IEnumerable<ICalibrationStep> Steps
        {
            get
            {
                return calibrationRunner.Steps;
            }
        }

        private readonly CameraSensor cameraSensor;

        private readonly SsiCalibrationBase calibrationBase;

        private readonly CalibrationRunner calibrationRunner;

        /// <summary>
        /// Starts as the first supported kind and is replaced each time ReadCameraInformation
        /// succeeds.
        /// </summary>
        private CameraInformation selectedCameraInformation;

        private readonly List<CameraInformation> supportedCameraInformation;
    }
}
