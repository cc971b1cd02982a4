/*
 * Runs a six-step mock autolock calibration against a simulated sensor: aim, measure, change face,
 * aim again, measure, then report results. The constructor builds the steps in that order and
 * hands them to a CalibrationRunner, which executes them when RunCalibrationBlocking is called.
 * While the runner works, the shared calibration base reports this calibration's type as active,
 * and it is set back to None once RunSteps returns. No parameter or requirement types are offered,
 * so every create or lookup call throws NotSupportedException.
 */
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration;
using Brimeto.Ssi.DriverCommon.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ssi.Driver.MockTotalStation.Features
{
    public class AutolockCalibration : Interfaces.TotalStation.Calibration.AutolockCalibration
    {
        private readonly MockSensor mockSensor;
        private readonly SsiCalibrationBase calibrationBase;
        private readonly CalibrationRunner runner;

        public AutolockCalibration(MockSensor sensor, SsiCalibrationBase calibrationBase)
        {
            mockSensor = sensor;
            this.calibrationBase = calibrationBase;
            Step1AimToTarget = new CalibrationStepManual(ManualAction.AimToTarget);
            // Both measurement steps use empty delegates that ignore their parameters, so they
            // complete without touching the simulator.
            Step2MeasureOnFace1 = new CalibrationStepAutomatic(AutomaticAction.Automatic, p => { });
            Step3ChangeFace = new CalibrationStepAutomatic(AutomaticAction.Automatic, ChangeFace);
            Step4AimToTarget = new CalibrationStepManual(ManualAction.AimToTarget);
            Step5MeasureOnFace2 = new CalibrationStepAutomatic(AutomaticAction.Automatic, p => { });
            Step6Results = new CalibrationStepResult(SemiAutomaticColllimatorCalibration);
            // The argument order here is the execution order. OnCalibrationStepChanged is passed
            // as the runner's step-change callback.
            runner = new CalibrationRunner(OnCalibrationStepChanged, Step1AimToTarget, Step2MeasureOnFace1, Step3ChangeFace,
                Step4AimToTarget, Step5MeasureOnFace2, Step6Results);
        }

        public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes()
        {
            // An empty list tells callers that no parameters exist, which matches CreateParameter
            // always throwing.
            yield break;
        }

        public override IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes()
        {
            yield break;

        }

        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type)
        {
            throw new NotSupportedException("Calibration Requirement type is not supported");
        }

        /// <summary>
        /// The parameters are ignored, so this overload throws the same NotSupportedException as
        /// the single-argument one.
        /// </summary>
        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type, IEnumerable<ICalibrationParameter> parameters)
        {
            //We explicitly don't support Calibration Requirements of the type because in this test, I explicitly don't want it to affect whether you can run calibrations.
            //Any test can opt to support calibration requirements by overriding this method.
            return GetCalibrationRequirement(type);
        }


        public override ICalibrationParameter CreateParameter(CalibrationParameterType type)
        {
            throw new NotSupportedException("Calibration parameter type is not supported");
        }

        public override void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters)
        {
            // Sensor errors are raised before the active type is set, so a failing sensor leaves
            // the base showing no active calibration.
            mockSensor.ThrowSensorErrors();
            calibrationBase.ActiveCalibrationType = Type;
            MockSimulatorBase.WaitTimeOut(500);
            // Null parameters would make ToArray throw before any step runs.
            var results = runner.RunSteps(parameters.ToArray());
            calibrationBase.ActiveCalibrationType = CalibrationType.None;
            // Only a CANCELED result becomes an exception; any other final state returns normally.
            if (results == CalibrationState.CANCELED)
            { throw new OperationCanceledException("Operation has been canceled."); }
        }

        public override void EndRunCalibration(System.IAsyncResult asyncResult)
        {
           AsyncHelper.EndMethod(asyncResult);

        }

        public override IEnumerable<ICalibrationStep> Steps
        {
            // Returns the runner's step list, built from the step objects created in the
            // constructor.
            get { return runner.Steps; }
        }

        private void ChangeFace(IEnumerable<ICalibrationParameter> p)
        {
            // This is the only step here that changes simulator state.
            mockSensor.Simulator.ChangeFace();
        }

        private IEnumerable<ICalibrationResult> SemiAutomaticColllimatorCalibration(IEnumerable<ICalibrationParameter> parameters)
        {

            // Yields one fixed result with both error values zero, whatever parameters are passed.
            yield return new CalibrationResultCollimationError(0, 0);
        }

    }
}
