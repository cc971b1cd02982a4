/*
 * Adapts an autolock calibration proxy to the AutolockCalibration base type by forwarding each
 * call to the proxy and converting enum, parameter and requirement values in both directions
 * through CalibrationParameterMap and CalibrationRequirementMap. One CalibrationStepMapper built
 * from the sensor is used both to map the cached step list and by every step-changed listener.
 * Steps are fetched from the proxy once and kept, while the list and query methods ask the proxy
 * again on each enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace TotalStationTargets {
    internal class AutolockCalibrationAdapter : AutolockCalibration {
        private readonly IAutolockCalibrationProxy proxy;
        private List<ICalibrationStep> steps;
        /// <summary>
        /// Holds the proxy vector the cached steps were mapped from; it is assigned only on the
        /// first read of Steps.
        /// </summary>
        private ICalibrationStepVector stepVector;
        private readonly CalibrationStepMapper stepMapper;
        private readonly ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener> stepChangedListeners;

        public AutolockCalibrationAdapter(ProxySensor proxySensor, IAutolockCalibrationProxy proxyObject)
        {
            proxy = proxyObject;
            stepMapper = new CalibrationStepMapper(proxySensor);
            stepChangedListeners = new ListenerBridgeContainer<CalibrationStepChangedEventArgs, CalibrationStepChangedListener>(proxySensor);
        }

        public override event EventHandler<CalibrationStepChangedEventArgs> CalibrationStepChanged {
            add {
                stepChangedListeners.Add(value);
                // Each subscription hands the shared mapper to the listener, so steps arriving in
                // change events are mapped the same way as the Steps list.
                stepChangedListeners.GetListener().SetStepMapper(stepMapper);
            }
            remove { stepChangedListeners.Remove(value); }
        }

        public sealed override IEnumerable<ICalibrationStep> Steps {
            get {
                // Lazy load: the first read queries and maps the proxy steps, and every later read
                // returns that same list, so proxy step changes after that are not picked up.
                if (steps == null) {
                    steps = new List<ICalibrationStep>();
                    stepVector = proxy.getSteps();
                    foreach (var step in stepVector) steps.Add(stepMapper.MapStep(step));
                }

                return steps;
            }
        }

        public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes() {
            ICalibrationParameterTypeVector types = proxy.listSupportedCalibrationParameterTypes();
            // Because this is an iterator, the proxy is queried only when enumeration starts, and
            // again on each new enumeration.
            foreach (var type in types)
                yield return CalibrationParameterMap.Map.MapValueToKey(type);
        }

        public override
            ICalibrationParameter CreateParameter(CalibrationParameterType type) {
            // IgnoreWarning is the only type built here; every other type throws
            // NotSupportedException.
            if (type == CalibrationParameterType.IgnoreWarning)
                return new CalibrationParameterIgnoreWarning(proxy.createParameter(CalibrationParameterMap.Map.MapKeyToValue(type)));
            throw new System.NotSupportedException("Calibration parameter type is not supported");
        }

        public override
            IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes() {
            ICalibrationRequirementTypeVector types = proxy.listSupportedCalibrationRequirementTypes();
            foreach (var type in types)
                yield return CalibrationRequirementMap.Map.MapValueToKey(type);
        }

        public override
            ICalibrationRequirement GetCalibrationRequirement(
                CalibrationRequirementType type)
            => CalibrationRequirementMap.Map.ToRequirement(
                proxy.getCalibrationRequirement(
                    CalibrationRequirementMap.Map.MapKeyToValue(type)));

        /// <summary>
        /// The parameters are ignored, so the result equals the one-argument overload.
        /// </summary>
        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type,
            IEnumerable<ICalibrationParameter> parameters)
            => GetCalibrationRequirement(type);

        /// <summary>
        /// Parameters are converted to the proxy's form, and the call returns only when the proxy's
        /// blocking run returns.
        /// </summary>
        public override
            void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters)
            => proxy.runCalibrationBlocking(
                CalibrationParameterMap.Map.MapCalibrationParameters(parameters));

        public override
            void EndRunCalibration(IAsyncResult asyncResult) => AsyncHelper.EndMethod(asyncResult);
    }
}
