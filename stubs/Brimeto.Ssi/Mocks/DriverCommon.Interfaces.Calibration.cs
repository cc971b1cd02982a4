// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Calibration:
// the calibration feature base, the steps a calibration is made of and the runner that carries them
// out in order. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Calibration
{
    /// <summary>Offers the calibrations a driver lists and tells which one is running.</summary>
    public abstract class SsiCalibrationBase : ISsiCalibration
    {
        private static readonly InterfaceType<ISsiCalibration> CalibrationInterfaceType = new InterfaceType<ISsiCalibration>("Calibration");

        protected SsiCalibrationBase()
        {
            ActiveCalibrationType = CalibrationType.None;
        }

        public InterfaceType InterfaceType
        {
            get { return CalibrationInterfaceType; }
        }

        /// <summary>The calibration being run, or CalibrationType.None.</summary>
        public CalibrationType ActiveCalibrationType { get; set; }

        protected abstract IEnumerable<CalibrationContainer> Calibrations { get; }

        public IEnumerable<CalibrationType> ListSupportedCalibrationsTypes()
        {
            return Calibrations.Select(c => c.Type);
        }

        /// <summary>The calibration of the given type, or null when the driver offers none.</summary>
        public CalibrationContainer GetCalibration(CalibrationType type)
        {
            return Calibrations.FirstOrDefault(c => c.Type == type);
        }
    }

    /// <summary>A step of a calibration; the runner sets its state, and a driver may make it cancelable.</summary>
    public abstract class CalibrationStep : ICalibrationStep
    {
        private Action cancelAction;

        protected CalibrationStep(CalibrationStepType type)
        {
            Type = type;
        }

        public CalibrationStepType Type { get; private set; }

        public CalibrationState State { get; internal set; }

        /// <summary>What cancels the step while it runs on the instrument.</summary>
        public void SetCancelAction(Action action)
        {
            cancelAction = action;
        }

        public void Cancel()
        {
            cancelAction?.Invoke();
        }

        internal virtual void Run(ICalibrationParameter[] parameters)
        {
        }
    }

    /// <summary>A step the user carries out, such as aiming at the target.</summary>
    public class CalibrationStepManual : CalibrationStep, ICalibrationStepManual
    {
        public CalibrationStepManual(ManualAction manualAction) : base(CalibrationStepType.Manual)
        {
            ManualAction = manualAction;
        }

        public ManualAction ManualAction { get; private set; }
    }

    /// <summary>A step the instrument carries out with the calibration's parameters.</summary>
    public class CalibrationStepAutomatic : CalibrationStep, ICalibrationStepAutomatic
    {
        private readonly Action<IEnumerable<ICalibrationParameter>> action;

        public CalibrationStepAutomatic(AutomaticAction automaticAction, Action<IEnumerable<ICalibrationParameter>> action)
            : base(CalibrationStepType.Automatic)
        {
            AutomaticAction = automaticAction;
            this.action = action;
        }

        public AutomaticAction AutomaticAction { get; private set; }

        internal override void Run(ICalibrationParameter[] parameters)
        {
            action(parameters);
        }
    }

    /// <summary>The step that works out the calibration's results.</summary>
    public class CalibrationStepResult : CalibrationStep, ICalibrationStepResult
    {
        private readonly Func<IEnumerable<ICalibrationParameter>, IEnumerable<ICalibrationResult>> calculate;

        public CalibrationStepResult(Func<IEnumerable<ICalibrationParameter>, IEnumerable<ICalibrationResult>> calculate)
            : base(CalibrationStepType.Automatic)
        {
            this.calculate = calculate;
            Results = new ICalibrationResult[0];
        }

        public IEnumerable<ICalibrationResult> Results { get; private set; }

        internal override void Run(ICalibrationParameter[] parameters)
        {
            Results = calculate(parameters).ToList();
        }
    }

    /// <summary>
    /// Runs a calibration's steps in order, reporting each step as it starts. A step that is
    /// canceled ends the run as Canceled; other errors end it and are passed on.
    /// </summary>
    public class CalibrationRunner
    {
        private readonly Action<ICalibrationStep> stepChanged;
        private readonly CalibrationStep[] steps;

        public CalibrationRunner(Action<ICalibrationStep> stepChanged, params ICalibrationStep[] steps)
        {
            this.stepChanged = stepChanged;
            this.steps = steps.Cast<CalibrationStep>().ToArray();
        }

        public IEnumerable<ICalibrationStep> Steps
        {
            get { return steps; }
        }

        public CalibrationState RunSteps(ICalibrationParameter[] parameters)
        {
            foreach (var step in steps)
            {
                stepChanged(step);
                try
                {
                    step.Run(parameters);
                }
                catch (Exception e) when (e is OperationCanceledException || e is System.OperationCanceledException)
                {
                    step.State = CalibrationState.Canceled;
                    return CalibrationState.Canceled;
                }
                step.State = CalibrationState.Finished;
            }
            return CalibrationState.Finished;
        }
    }
}
