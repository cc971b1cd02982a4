// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Calibration:
// the calibration feature base, and the runner that takes a calibration through its steps. Written
// from the callers in this repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Calibration
{
    /// <summary>The calibrations a driver offers; ActiveCalibrationType names the one running.</summary>
    public abstract class SsiCalibrationBase : ISsiCalibration
    {
        private CalibrationType activeCalibrationType = CalibrationType.None;

        public InterfaceType InterfaceType
        {
            get { return InterfaceType.Calibration; }
        }

        public CalibrationType ActiveCalibrationType
        {
            get { return activeCalibrationType; }
            set { activeCalibrationType = value ?? CalibrationType.None; }
        }

        protected abstract IEnumerable<CalibrationContainer> Calibrations { get; }

        public IEnumerable<CalibrationType> ListSupportedCalibrationsTypes()
        {
            return Calibrations.Select(c => c.Type);
        }

        public CalibrationContainer GetCalibration(CalibrationType type)
        {
            var calibration = Calibrations.FirstOrDefault(c => Equals(c.Type, type));
            if (calibration == null)
                throw new ArgumentException("Calibration type is not supported.", nameof(type));
            return calibration;
        }
    }

    /// <summary>A step of a calibration; a cancel action, if set, stops the work it runs.</summary>
    public abstract class CalibrationStep : ICalibrationStep
    {
        private Action cancelAction;

        protected CalibrationStep(CalibrationStepType type)
        {
            Type = type;
        }

        public CalibrationStepType Type { get; private set; }

        public CalibrationState State { get; protected set; }

        public void SetCancelAction(Action action)
        {
            cancelAction = action;
        }

        /// <summary>Marks the step canceled and stops its work.</summary>
        public void Cancel()
        {
            State = CalibrationState.Canceled;
            cancelAction?.Invoke();
        }

        /// <summary>Does the step's work with the calibration's parameters.</summary>
        internal abstract void Run(ICalibrationParameter[] parameters);
    }

    /// <summary>A step the instrument carries out: the action runs the work.</summary>
    public class CalibrationStepAutomatic : CalibrationStep, ICalibrationStepAutomatic
    {
        private readonly Action<IEnumerable<ICalibrationParameter>> work;

        public CalibrationStepAutomatic(AutomaticAction automaticAction, Action<IEnumerable<ICalibrationParameter>> work)
            : base(CalibrationStepType.Automatic)
        {
            AutomaticAction = automaticAction;
            this.work = work;
        }

        public AutomaticAction AutomaticAction { get; private set; }

        internal override void Run(ICalibrationParameter[] parameters)
        {
            work(parameters);
            if (State != CalibrationState.Canceled)
                State = CalibrationState.Finished;
        }
    }

    /// <summary>Runs the steps of a calibration in order and reports each step as it starts.</summary>
    public class CalibrationRunner
    {
        private readonly Action<ICalibrationStep> stepChanged;
        private readonly ICalibrationStep[] steps;

        public CalibrationRunner(Action<ICalibrationStep> stepChanged, params ICalibrationStep[] steps)
        {
            this.stepChanged = stepChanged;
            this.steps = steps;
        }

        public IEnumerable<ICalibrationStep> Steps
        {
            get { return steps; }
        }

        /// <summary>Canceled as soon as a step was canceled; the later steps do not run.</summary>
        public CalibrationState RunSteps(ICalibrationParameter[] parameters)
        {
            foreach (var step in steps)
            {
                stepChanged?.Invoke(step);
                (step as CalibrationStep)?.Run(parameters);
                if (step.State == CalibrationState.Canceled)
                    return CalibrationState.Canceled;
            }
            return CalibrationState.Finished;
        }
    }
}
