// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.Calibration: the
// calibration container that drivers derive from, its steps, parameters, requirements and results,
// and the named kinds of each. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brimeto.Ssi.Interfaces.Calibration
{
    /// <summary>Gives the calibrations an instrument offers.</summary>
    public interface ISsiCalibration : ISsiInterface
    {
        IEnumerable<CalibrationType> ListSupportedCalibrationsTypes();

        CalibrationContainer GetCalibration(CalibrationType type);
    }

    /// <summary>
    /// One calibration procedure: its steps, the parameters it takes and the requirements it
    /// states. Drivers supply the procedure; running it asynchronously is common to all.
    /// </summary>
    public abstract class CalibrationContainer
    {
        public abstract CalibrationType Type { get; }

        public abstract IEnumerable<ICalibrationStep> Steps { get; }

        public virtual event EventHandler<CalibrationStepChangedEventArgs> CalibrationStepChanged;

        public abstract IEnumerable<CalibrationParameterType> ListSupportedParameterTypes();

        public bool IsSupported(CalibrationParameterType type)
        {
            return ListSupportedParameterTypes().Contains(type);
        }

        public abstract ICalibrationParameter CreateParameter(CalibrationParameterType type);

        public abstract IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes();

        public abstract ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type);

        public abstract ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type, IEnumerable<ICalibrationParameter> parameters);

        public abstract void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters);

        /// <summary>Runs <see cref="RunCalibrationBlocking"/> on a worker; the result is a Task.</summary>
        public IAsyncResult BeginRunCalibration(IEnumerable<ICalibrationParameter> parameters, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(s => RunCalibrationBlocking(parameters), state);
            if (callback != null)
                task.ContinueWith(t => callback(t));
            return task;
        }

        public abstract void EndRunCalibration(IAsyncResult asyncResult);

        protected void OnCalibrationStepChanged(ICalibrationStep step)
        {
            var handler = CalibrationStepChanged;
            if (handler != null)
                handler(this, new CalibrationStepChangedEventArgs(step));
        }
    }

    public class CalibrationStepChangedEventArgs : EventArgs
    {
        public CalibrationStepChangedEventArgs(ICalibrationStep step)
        {
            Step = step;
        }

        public ICalibrationStep Step { get; private set; }
    }

    public enum CalibrationStepType
    {
        Manual,
        Automatic
    }

    public enum CalibrationState
    {
        Finished,
        Canceled,
        CANCELED
    }

    public enum ManualAction
    {
        AimToTarget
    }

    public enum AutomaticAction
    {
        Start,
        Apply,
        ApplyAction,
        Automatic,
        ManualResultCheck
    }

    public interface ICalibrationStep
    {
        CalibrationStepType Type { get; }

        CalibrationState State { get; }
    }

    /// <summary>A step the user carries out.</summary>
    public interface ICalibrationStepManual : ICalibrationStep
    {
        ManualAction ManualAction { get; }
    }

    /// <summary>A step the instrument carries out.</summary>
    public interface ICalibrationStepAutomatic : ICalibrationStep
    {
        AutomaticAction AutomaticAction { get; }
    }

    /// <summary>A step that shows the results.</summary>
    public interface ICalibrationStepResult : ICalibrationStep
    {
    }

    public interface ICalibrationParameter
    {
    }

    public interface ICalibrationParameterIgnoreWarning : ICalibrationParameter
    {
        bool Ignore { get; }
    }

    public interface ICalibrationParameterCameraInformation : ICalibrationParameter
    {
    }

    public interface ICalibrationRequirement
    {
    }

    public interface ICalibrationRequirementSlopeDistance : ICalibrationRequirement
    {
    }

    public interface ICalibrationRequirementVerticalAngle : ICalibrationRequirement
    {
    }

    public interface ICalibrationResult
    {
    }

    public interface ICalibrationResultCollimationError : ICalibrationResult
    {
    }

    public interface ICalibrationResultTrunnionAxisError : ICalibrationResult
    {
    }

    public interface ICalibrationResultGreenHighPowerLaserCollimationError : ICalibrationResult
    {
    }

    public interface ICalibrationResultAutoFocusOffset : ICalibrationResult
    {
    }

    /// <summary>Names a kind of calibration; the subclasses list the kinds as static fields.</summary>
    public class CalibrationType : NamedType
    {
        protected CalibrationType(string name) : base(name)
        {
        }

        /// <summary>No calibration.</summary>
        public static readonly CalibrationType None = new CalibrationType("None");
    }

    /// <summary>Names the calibration <typeparamref name="TCalibration"/>.</summary>
    public class CalibrationType<TCalibration> : CalibrationType where TCalibration : CalibrationContainer
    {
        public CalibrationType(string name) : base(name)
        {
        }
    }

    /// <summary>Names a kind of calibration parameter.</summary>
    public class CalibrationParameterType : NamedType
    {
        protected CalibrationParameterType(string name) : base(name)
        {
        }

        /// <summary>Go on although the instrument warns.</summary>
        public static readonly CalibrationParameterType IgnoreWarning = new CalibrationParameterType("Ignore warning");
    }

    /// <summary>Names a kind of requirement a calibration states.</summary>
    public class CalibrationRequirementType : NamedType
    {
        protected CalibrationRequirementType(string name) : base(name)
        {
        }
    }

    public class CalibrationRequirementType<TRequirement> : CalibrationRequirementType where TRequirement : ICalibrationRequirement
    {
        public CalibrationRequirementType(string name) : base(name)
        {
        }
    }

    /// <summary>Names a kind of calibration result.</summary>
    public class CalibrationResultType : NamedType
    {
        protected CalibrationResultType(string name) : base(name)
        {
        }
    }

    public class CalibrationResultType<TResult> : CalibrationResultType where TResult : ICalibrationResult
    {
        public CalibrationResultType(string name) : base(name)
        {
        }
    }
}
