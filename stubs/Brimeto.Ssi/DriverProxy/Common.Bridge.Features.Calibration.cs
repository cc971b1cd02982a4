// Stand-in for the instrument maker's calibration bridge feature (namespace
// Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration): the calibration interface over a native
// sensor's calibration proxy, the native calibration steps, step results and parameters as SDK
// objects, and the listener that turns the native step changes into CalibrationStepChanged events.
// Written from the callers in this repository (027's calibration bridges).
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration
{
    /// <summary>
    /// The calibrations a native sensor offers. A driver maps the native calibration kinds it knows
    /// to its calibration classes and types; kinds it does not map are left out.
    /// </summary>
    public class SsiCalibration : ISsiCalibration
    {
        private static readonly InterfaceType<ISsiCalibration> CalibrationInterfaceType = new InterfaceType<ISsiCalibration>("Calibration");
        private readonly ISsiCalibrationProxy calibrationProxy;

        public SsiCalibration(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            if (proxySensor.ConnectionState != Brimeto.Ssi.Connection.ConnectionState.Connected)
                throw new NotConnectedException();
            calibrationProxy = ISsiCalibrationProxy.getSsiCalibration(interfaceProxy);
        }

        public InterfaceType InterfaceType
        {
            get { return CalibrationInterfaceType; }
        }

        public IEnumerable<CalibrationType> ListSupportedCalibrationsTypes()
        {
            return calibrationProxy.getCalibrations().Select(c => MapCalibrationType(c.getType())).Where(t => t != null).ToList();
        }

        /// <summary>The calibration of the given type, or null when the sensor offers none.</summary>
        public CalibrationContainer GetCalibration(CalibrationType type)
        {
            var container = calibrationProxy.getCalibrations().FirstOrDefault(c => MapCalibrationType(c.getType()) == type);
            return container == null ? null : MapCalibration(container);
        }

        protected virtual CalibrationContainer MapCalibration(ICalibrationContainerProxy calibrationContainerProxy)
        {
            return null;
        }

        protected virtual CalibrationType MapCalibrationType(CalibrationTypeProxy calibrationTypeProxy)
        {
            return null;
        }
    }

    /// <summary>A native calibration step; its kind and state are read from the instrument each time.</summary>
    public class CalibrationStep : ICalibrationStep, IProxyObjectHolder<ICalibrationStepProxy>
    {
        public CalibrationStep(ProxySensor proxySensor, ICalibrationStepProxy proxyObject)
        {
            ProxySensor = proxySensor;
            ProxyObject = proxyObject;
        }

        protected ProxySensor ProxySensor { get; private set; }

        public ICalibrationStepProxy ProxyObject { get; private set; }

        public CalibrationStepType Type
        {
            get { return (CalibrationStepType)ProxyObject.getStepKind(); }
        }

        public CalibrationState State
        {
            get { return (CalibrationState)ProxyObject.getState(); }
        }
    }

    /// <summary>The step in which the user sets the telescope in its direct forward position.</summary>
    public class SetInstrumentInDirectForwardPositionStepProxy : CalibrationStep
    {
        public SetInstrumentInDirectForwardPositionStepProxy(ProxySensor proxySensor, ICalibrationStepProxy proxyObject)
            : base(proxySensor, proxyObject)
        {
        }
    }

    /// <summary>A step that reports the calibration's results; the driver maps the native results.</summary>
    public abstract class CalibrationStepResult : CalibrationStep, ICalibrationStepResult
    {
        protected CalibrationStepResult(ProxySensor proxySensor, ICalibrationStepProxy proxyObject)
            : base(proxySensor, proxyObject)
        {
        }

        public IEnumerable<ICalibrationResult> Results
        {
            get { return MapResults(ProxyObject.getResults()).ToList(); }
        }

        protected abstract IEnumerable<ICalibrationResult> MapResults(ICalibrationResultVector calibrationResults);
    }

    /// <summary>Turns native steps into SDK steps; a driver maps the step kinds it knows.</summary>
    public class StepMapper
    {
        public StepMapper(ProxySensor proxySensor)
        {
            ProxySensor = proxySensor;
        }

        public ProxySensor ProxySensor { get; private set; }

        public virtual ICalibrationStep MapStep(ICalibrationStepProxy step)
        {
            return new CalibrationStep(ProxySensor, step);
        }
    }

    /// <summary>Raises CalibrationStepChanged with the changed step, mapped by the calibration's step mapper.</summary>
    public class CalibrationStepChangedListener : ICalibrationStepChangedListenerProxy, IListenerBridge<CalibrationStepChangedEventArgs>
    {
        private StepMapper stepMapper;

        public IEventInvokeQueue<CalibrationStepChangedEventArgs> EventInvokeQueue { get; set; }

        public EventHandler<CalibrationStepChangedEventArgs> EventHandler { get; set; }

        public void SetStepMapper(StepMapper mapper)
        {
            stepMapper = mapper;
        }

        public override void onCalibrationStepChanged(ICalibrationStepProxy step)
        {
            var eventInvoker = EventInvokeQueue;
            var mapper = stepMapper;
            if (eventInvoker == null || mapper == null)
                return;
            eventInvoker.Enqueue(new CalibrationStepChangedEventArgs(mapper.MapStep(step)));
        }
    }

    public class CalibrationParameterMap : MappingTable<CalibrationParameterMap, CalibrationParameterType, CalibrationParameterTypeProxy>
    {
        protected override void Fill()
        {
            Add(CalibrationParameterType.IgnoreWarning, CalibrationParameterTypeProxy.CPT_IgnoreWarning);
        }

        /// <summary>The native parameters behind the given ones; a parameter made elsewhere throws.</summary>
        public ICalibrationParameterVector MapCalibrationParameters(IEnumerable<ICalibrationParameter> parameters)
        {
            var vector = new ICalibrationParameterVector();
            foreach (var parameter in parameters ?? Enumerable.Empty<ICalibrationParameter>())
            {
                var holder = parameter as IProxyObjectHolder<ICalibrationParameterProxy>;
                if (holder == null)
                    throw new ArgumentException("Unknown calibration parameter.", nameof(parameters));
                vector.Add(holder.ProxyObject);
            }
            return vector;
        }
    }

    /// <summary>Whether the calibration goes on although the instrument warns.</summary>
    public class CalibrationParameterIgnoreWarning : ICalibrationParameterIgnoreWarning, IProxyObjectHolder<ICalibrationParameterProxy>
    {
        public CalibrationParameterIgnoreWarning(ICalibrationParameterProxy proxyObject)
        {
            ProxyObject = proxyObject;
        }

        public ICalibrationParameterProxy ProxyObject { get; private set; }

        public bool Ignore
        {
            get { return ProxyObject.getIgnore(); }
            set { ProxyObject.setIgnore(value); }
        }
    }
}
