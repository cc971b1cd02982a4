/*
 * Runs an automatic camera calibration on the instrument as a fixed four-step sequence: the user
 * aims at a target, references are measured, a collimation error is calculated, and the results
 * are written back. The constructor builds the list of cameras the instrument supports and hands
 * the steps to a CalibrationRunner, which calls back into the measuring, calculating and applying
 * delegates. Those delegates and the parameterised requirement query all go through
 * EvaluateParameters. That method updates the shared selected camera and warning flag, so later
 * requirement queries depend on the most recent parameter set. RunCalibrationBlocking marks this
 * calibration type as active only while the steps run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon.Interfaces.Calibration;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Calibration;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;
using Brimeto.Ssi.Interfaces.Vision.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;
using Brimeto.Ssi.Interfaces.Vision.Camera;

namespace CameraDriver
{
    partial class AutomaticCameraCalibration : CameraCalibrationAutomatic
    {
        #region Fields - private -

        private readonly CameraSensor mSensor;
        private readonly SsiCalibrationBase mSsiCalibration;
        private readonly CalibrationRunner mCalibrationRunner;

        /// <summary>
        /// Selected camera, shared by every step. It starts as the first supported camera and is
        /// replaced on each successful EvaluateParameters call.
        /// </summary>
        private CameraInformation mCameraInformation;
        private bool mIgnoreWarning;

        private double mCount;
        private double mVolume;
        private double mMassDensity;
        private double mPositionalDensity;

        /// <summary>
        /// Filled in capability-check order: Standard, WideAngle, W4, W2. Its first entry is the
        /// default both here and in CreateParameter.
        /// </summary>
        private readonly List<CameraInformation> mCameraInformationList;

        #endregion


        public AutomaticCameraCalibration(CameraSensor sensor, SsiCalibrationBase calibrationBase)
        {
            mSensor = sensor;
            mCameraInformationList = new List<CameraInformation>();

            // Each supported capability adds one camera, so an instrument with only wide field
            // yields the list [WideAngle].
            if (mSensor.Instrument.IsSupported(CapabilityId.StandardField))
            {
                mCameraInformationList.Add(CameraInformation.Standard);
            }
            if (mSensor.Instrument.IsSupported(CapabilityId.WideField))
            {
                mCameraInformationList.Add(CameraInformation.WideAngle);
            }
            if (mSensor.Instrument.IsSupported(CapabilityId.FiberCam))
            {
                mCameraInformationList.Add(CameraInformation.W4);
            }
            if (mSensor.Instrument.IsSupported(CapabilityId.FeedCam))
            {
                mCameraInformationList.Add(CameraInformation.W2);
            }

            mCameraInformation = mCameraInformationList.FirstOrDefault();

            mSsiCalibration = calibrationBase;


            // setup steps
            Step1AimToTarget = new CalibrationStepManual(ManualAction.AimToTarget);
            // Measuring is the only step given the instrument's cancel action, so cancelling
            // during the run can stop the measurement.
            Step2Measure = new CalibrationStepAutomatic(AutomaticAction.Start, MeasureReferences);
            ((CalibrationStep) Step2Measure).SetCancelAction(mSensor.Instrument.CancelAction);
            Step3Result = new CalibrationStepResult(CalculateCalibrationResults);
            // The runner receives the steps in this order and reports each change through
            // OnCalibrationStepChanged.
            CalibrationStepAutomatic step4 = new CalibrationStepAutomatic(AutomaticAction.Apply, ApplyCalibrationResults);
            Step4ApplyResults = step4;

            // setup calibration runner with step sequence
            mCalibrationRunner = new CalibrationRunner(OnCalibrationStepChanged,
                Step1AimToTarget, Step2Measure, Step3Result, Step4ApplyResults);
        }


        #region Private Methods

        /// <summary>
        /// Iterator method: the parameter check and the instrument calculation run only when the
        /// result is enumerated, not when it is called. Exactly one collimation-error result is
        /// yielded.
        /// </summary>
        private IEnumerable<ICalibrationResult> CalculateCalibrationResults(IEnumerable<ICalibrationParameter> calibrationParameters)
        {
            EvaluateParameters(calibrationParameters);

            mSensor.Instrument.CalculateReferenceMeasurements(
                mCameraInformation, mCount, mVolume, mMassDensity, mPositionalDensity, out CalibrationValues collimationError);

            yield return new CalibrationResultCollimationError(collimationError.Horizontal, collimationError.Vertical);
        }

        private void EvaluateParameters(IEnumerable<ICalibrationParameter> calibrationParameters)
        {
            if (null == calibrationParameters)
            {
                throw new ArgumentNullException("calibrationParameters");
            }

            // Only the first parameter of each kind counts. Without an ignore-warning parameter,
            // the previous flag value is kept.
            var ignoreWarning = calibrationParameters.OfType<CalibrationParameterIgnoreWarning>().FirstOrDefault();
            if (null != ignoreWarning) mIgnoreWarning = ignoreWarning.Ignore;
            var calibrationParameterCameraInformation = calibrationParameters.OfType<CalibrationParameterCameraInformation>().FirstOrDefault();
            // A missing camera parameter and a camera the instrument does not support both throw
            // the same ArgumentNullException naming CameraInformation.
            if (null == calibrationParameterCameraInformation || !mCameraInformationList.Contains(calibrationParameterCameraInformation.CameraInformation))
            {
                throw new ArgumentNullException("CameraInformation");
            }
            mCameraInformation = calibrationParameterCameraInformation.CameraInformation;

            // W2 forces the warning flag on, whatever the ignore-warning parameter said.
            if (mCameraInformation == CameraInformation.W2)
            {
                mIgnoreWarning = true;
            }
        }

        /// <summary>
        /// Re-reads the parameters, so the values are written for the camera named in this call's
        /// parameters, not necessarily the one used when calculating.
        /// </summary>
        private void ApplyCalibrationResults(IEnumerable<ICalibrationParameter> calibrationParameters)
        {
            EvaluateParameters(calibrationParameters);
            mSensor.Instrument.SetReferenceMeasurements(mCameraInformation, mCount, mVolume, mMassDensity, mPositionalDensity);
        }


        #endregion


        #region Overrides of Calibration

        /// <summary>
        /// Exactly two parameter kinds are accepted; CreateParameter relies on IsSupported to
        /// reject others.
        /// </summary>
        public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes()
        {
            yield return CalibrationParameterType.IgnoreWarning;
            yield return CalibrationParameterTypeVision.CameraInformation;
        }

        public override IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes()
        {
            yield return CalibrationRequirementTypeTotalstation.SlopeDistance;
        }

        /// <summary>
        /// Required slope distance depends on the selected camera: W4 gives 50, WideAngle 20,
        /// Standard 10, and W2 gives NaN. The second value is always NaN. An unlisted camera throws
        /// before the requirement type is checked.
        /// </summary>
        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type)
        {
            double distance;
            switch (mCameraInformation)
            {
                case CameraInformation.W4:
                    distance = 50;
                    break;
                case CameraInformation.WideAngle:
                    distance = 20;
                    break;
                case CameraInformation.Standard:
                    distance = 10;
                    break;
                case CameraInformation.W2:
                    distance = double.NaN;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (type == CalibrationRequirementTypeTotalstation.SlopeDistance)
            {
                return new CalibrationRequirementSlopeDistance(distance, double.NaN);
            }
            throw new NotSupportedException("Calibration requirement type is not supported");
        }

        /// <summary>
        /// Applies the parameters first, so this query also changes the selected camera seen by
        /// later calls.
        /// </summary>
        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type, IEnumerable<ICalibrationParameter> parameters)
        {
            EvaluateParameters(parameters);
            return GetCalibrationRequirement(type);
        }

        public override ICalibrationParameter CreateParameter(CalibrationParameterType type)
        {
            if (!IsSupported(type))
            {
                throw new ArgumentException("Parameter type is not supported.", "type");
            }

            if (CalibrationParameterTypeVision.CameraInformation == type)
            {
                // Defaults to the first supported camera and offers the whole list as choices;
                // First throws if the instrument supports no camera.
                return new CalibrationParameterCameraInformation(mCameraInformationList.First(), mCameraInformationList);
            }

            if (CalibrationParameterType.IgnoreWarning == type)
            {
                return new CalibrationParameterIgnoreWarning(false);
            }

            throw new NotSupportedException("Calibration parameter type is not supported");
        }



        /// <summary>
        /// Order matters: check the connection, mark the type active, reject a prism target in
        /// prism working mode, then run the steps. The finally block resets the active type to None
        /// even when any of these throws.
        /// </summary>
        public override void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters)
        {
            mSensor.CheckConnected();
            mSsiCalibration.ActiveCalibrationType = Type;

            try
            {
                var prism = mSensor.GetInterfaceInternal<ISsiTargets>().GetTarget() as IPrismAdvancedTarget;
                if (prism != null && prism.WorkingMode == WorkingMode.Prism)
                {
                    throw new WorkingModeException();
                }
                CalibrationState state = mCalibrationRunner.RunSteps(parameters.ToArray());

                // A canceled run is turned into an exception so a blocking caller cannot mistake
                // it for success.
                if (state == CalibrationState.Canceled)
                    throw new Brimeto.Ssi.OperationCanceledException("Operation has been canceled.");
            }
            finally
            {
                mSsiCalibration.ActiveCalibrationType = Brimeto.Ssi.Interfaces.Calibration.CalibrationType.None;
            }
        }

        public override void EndRunCalibration(IAsyncResult asyncResult)
        {
            // Completes an asynchronous run through the shared helper, which ends the call
            // matching this result.
            Brimeto.Ssi.DriverCommon.AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// Returns the runner's steps, which are the four created in the constructor.
        /// </summary>
        public override IEnumerable<ICalibrationStep> Steps {get { return mCalibrationRunner.Steps; }
        }

        #endregion
    }
}
