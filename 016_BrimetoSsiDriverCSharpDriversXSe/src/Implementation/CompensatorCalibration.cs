/*
 * Runs the compensator calibration on the instrument as two tasks in order, tilt calibration and
 * then field calibration, and lets the task in progress be cancelled. RunCalibrationBlocking
 * checks the connection, marks this calibration as active on the calibration base, and runs the
 * steps through the calibration runner. It clears the active type afterwards. No calibration
 * parameters or requirement types are supported, so the list methods return empty sequences and
 * the create and requirement methods throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal partial class CompensatorCalibration : Interfaces.TotalStation.Calibration.CompensatorCalibration
    {
        private readonly XSeriesSensorImpl _sensor;
        private readonly SsiCalibrationBase _calibrationBase;
        private readonly CalibrationRunner _runner;
        /// <summary>
        /// Id of the instrument task now running, updated as each task starts so that CancelAction
        /// passes it to the instrument.
        /// </summary>
        private int _currentTaskId;
        /// <summary>
        /// Set by CancelAction and checked after each task finishes, so a cancel during tilt
        /// calibration stops the run before field calibration begins.
        /// </summary>
        private bool _canceled;

        private void CancelAction()
        {
            _canceled = true;
            _sensor.Instrument.CancelTiltCalibration(_currentTaskId);
        }

        private void DoCalibration(IEnumerable<ICalibrationParameter> calibrationParameters)
        {
            // Reset at the start, so a cancel left over from an earlier run does not end this one.
            _canceled = false;
            try
            {
                var taskInfo = _sensor.Instrument.CalibrateTilt();
                _currentTaskId = taskInfo.Id;
                _sensor.WaitForTask(taskInfo.Id);
            }
            catch (Exception ex)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ex, "Failed to run tilt calibration.");
            }
            // Checked even when the wait returned normally, so an error the instrument recorded
            // during the task still goes to LogAndThrowException.
            var ssiError = _sensor.Instrument.GetLastErrorException();
            if (ssiError != null)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ssiError, "Failed to run tilt calibration.");
            }
            if (_canceled) throw new OperationCanceledException("Calibration has be canceled");
            try
            {
                var taskInfo = _sensor.Instrument.FieldCalibration();
                _currentTaskId = taskInfo.Id;
                _sensor.WaitForTask(taskInfo.Id);
            }
            catch (Exception ex)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ex, "Failed to run field calibration.");
            }
            ssiError = _sensor.Instrument.GetLastErrorException();
            if (ssiError != null)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ssiError, "Failed to run field calibration.");
            }
            if (_canceled) throw new OperationCanceledException("Calibration has be canceled");
        }

        public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes()
        {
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
        /// Ignores the parameters and defers to the single-argument overload, so it also throws
        /// NotSupportedException.
        /// </summary>
        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type,
            IEnumerable<ICalibrationParameter> parameters)
        {
            return GetCalibrationRequirement(type);
        }

        public override ICalibrationParameter CreateParameter(CalibrationParameterType type)
        {
            throw new NotSupportedException("Calibration parameter type is not supported");
        }

        public override void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters)
        {
            _sensor.CheckConnection();
            // The calibration base holds which calibration is in progress for the duration of this
            // run.
            _calibrationBase.ActiveCalibrationType = Type;
            try
            {
                // A Canceled result from the runner becomes an OperationCanceledException. ToArray
                // throws ArgumentNullException for a null parameters sequence.
                if (_runner.RunSteps(parameters.ToArray()) == CalibrationState.Canceled)
                {
                    throw new OperationCanceledException("Operation has been canceled.");
                }
            }
            finally
            {
                // Runs on success, cancellation and failure alike, so the active type always
                // returns to None.
                _calibrationBase.ActiveCalibrationType = CalibrationType.None;
            }
        }

        public override void EndRunCalibration(IAsyncResult asyncResult)
        {
            DriverCommon.AsyncHelper.EndMethod(asyncResult);
        }

        public override IEnumerable<ICalibrationStep> Steps
        {
            get { return _runner.Steps; }
        }
    }
}
