/*
 * Runs an automatic three-step calibration through a CalibrationRunner: an aiming step with no
 * action of its own, an automatic step that reads and validates the instrument state, and a result
 * step reporting two values from that state as a collimation error. RunCalibrationBlocking checks
 * the connection, marks this calibration active on the shared base, requires a prism target in
 * Prism_Autolock mode, then runs the steps. The instrumentState field is written by step two and
 * read afterwards by Results and by RunCalibrationBlocking, so step two must run before either.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;
using Brimeto.Ssi.DriverCommon.Interfaces.Calibration;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration;

namespace CameraDriver
{
    internal class AutolockCalibration : AutolockCalibrationAutomatic {
        private readonly CameraSensor sensor;
        private readonly SsiCalibrationBase calibrationBase;
        private readonly CalibrationRunner runner;
        /// <summary>
        /// Null until ValidateParameter runs; holds the state captured during step two for the
        /// later steps.
        /// </summary>
        private InstrumentState instrumentState;

        public AutolockCalibration(CameraSensor sensor, SsiCalibrationBase calibrationBase) {
            this.sensor = sensor;
            this.calibrationBase = calibrationBase;
            // Step one does nothing in code; its result is checked manually.
            Step1AimToTarget = new CalibrationStepAutomatic(AutomaticAction.ManualResultCheck,
                o => { });
            Step2AutlockCalibration = new CalibrationStepAutomatic(AutomaticAction.Automatic, ValidateParameter);
            ((CalibrationStep)Step2AutlockCalibration).SetCancelAction(this.sensor.Instrument.ae);
            Step3Results = new CalibrationStepResult(Results);
            // The steps are given in the order the runner is to run them, which the
            // instrumentState dependency relies on.
            runner = new CalibrationRunner(OnCalibrationStepChanged, new ICalibrationStep[] { Step1AimToTarget, Step2AutlockCalibration,
                Step3Results });
        }

        private void ValidateParameter(IEnumerable<ICalibrationParameter> calibrationParameters) {
            var calibrationParameterIgnoreWarning = Enumerable.OfType<ICalibrationParameterIgnoreWarning>(calibrationParameters)
                .FirstOrDefault();
            // Only the first IgnoreWarning parameter counts; without one, warnings are not
            // ignored.
            var ignore = calibrationParameterIgnoreWarning != null && calibrationParameterIgnoreWarning.Ignore;
            var warningAccepted = false;
            instrumentState = sensor.Instrument.ad();
            // States a, b and e pass, with b and e recording that a warning was accepted; c, d and
            // f throw target exceptions, and any other value throws a CalibrationException.
            // Ignoring warnings does not bypass these throws.
            switch (instrumentState.h) {
                case MeasurementState.a:
                    break;
                case MeasurementState.b:
                    warningAccepted = true;
                    break;
                case MeasurementState.c:
                    throw new NoTargetException("No Target");
                case MeasurementState.d:
                    throw new TargetLostException("Target lost");
                case MeasurementState.e:
                    warningAccepted = true;
                    break;
                case MeasurementState.f:
                    throw new NoTargetException("No distance could be retrieved");
                default:
                    throw new CalibrationException("Unknown measure state during calibration");
            }

            // Passes when warnings are ignored or when both m and l are true.
            if (ignore || ((bool)instrumentState.m && (bool)instrumentState.l)) {
                return;
            }

            // The exception gets the negated m and l flags and j divided by 100000, so j = 250000
            // is reported as 2.5.
            throw new InvalidCalibrationPositionException((double)instrumentState.k, (uint)instrumentState.j / 100000.0,
                !(bool)instrumentState.m, !(bool)instrumentState.l, false, false, warningAccepted);
        }

        private IEnumerable<ICalibrationResult> Results(IEnumerable<ICalibrationParameter> parameters) {
            // Uses the state captured in step two; called before it, instrumentState would still
            // be null.
            yield return new CalibrationResultCollimationError((double)instrumentState.i.d, (double)instrumentState.i.e);
        }

        public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes() {
            yield return CalibrationParameterType.IgnoreWarning;
        }

        public override IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes() {
            yield break;
        }

        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type) {
            throw new NotSupportedException("Calibration requirement type is not supported");
        }

        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type,
            IEnumerable<ICalibrationParameter> parameters) {
            return GetCalibrationRequirement(type);
        }

        public override ICalibrationParameter CreateParameter(CalibrationParameterType type) {
            // IgnoreWarning is the only listed type and is created with Ignore set to false.
            if (IsSupported(type)) {
                if (type == CalibrationParameterType.IgnoreWarning)
                    return new CalibrationParameterIgnoreWarning(false);

                throw new NotSupportedException("Calibration parameter type is not supported");
            }

            throw new ArgumentException("Parameter type is not supported.", nameof(type));
        }

        public override void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters) {
            sensor.CheckConnected();
            // The finally block resets this to None whether the run succeeds, throws or is
            // cancelled.
            calibrationBase.ActiveCalibrationType = Type;
            try {
                // A missing or non-prism target throws TargetNotSupportedException; a prism in
                // another working mode throws WorkingModeException.
                var prism = sensor.GetInterfaceInternal<ISsiTargets>().GetTarget() as IPrismAdvancedTarget;
                if (prism != null) {
                    if (prism.WorkingMode != WorkingMode.Prism_Autolock)
                        throw new WorkingModeException();
                }
                else
                    throw new TargetNotSupportedException("Autolock calibration is only allowed in prism Autolock mode.");

                var result = runner.RunSteps(parameters.ToArray());
                // A cancelled run throws; any result other than Canceled or Finished returns
                // without applying values to the instrument.
                if (result == CalibrationState.Canceled)
                    throw new Brimeto.Ssi.OperationCanceledException("Operation has been canceled.");
                if (result == CalibrationState.Finished)
                    sensor.Instrument.af(new MeasuredPoint(instrumentState.i.d, instrumentState.i.e));
            } finally {
                calibrationBase.ActiveCalibrationType = CalibrationType.None;
            }
        }

        public override void EndRunCalibration(IAsyncResult asyncResult) => AsyncHelper.EndMethod(asyncResult);

        public override IEnumerable<ICalibrationStep> Steps => runner.Steps;
    }
}
