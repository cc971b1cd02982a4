/*
 * Adapts a proxy for automatic autolock calibration to the public calibration API by translating
 * types in both directions. Steps are read from the proxy once, converted by a shared step mapper
 * and cached. The same mapper is handed to the step-changed listener whenever a handler is
 * subscribed. Parameter and requirement types go through mapping tables, and
 * CalibrationRequirementMap turns proxy requirement objects into vertical-angle or slope-distance
 * requirements with their min and max values.
 */
#pragma warning disable 1591

namespace TotalStationTargets
{
    using System;
    using System.Collections.Generic;

    using Brimeto.Ssi.DriverCommon;
    using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration;
    using Brimeto.Ssi.DriverProxy.Common.Bridge;
    using Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration;
    using Brimeto.Ssi.DriverProxy.Common.Wrapper;
    using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
    using Brimeto.Ssi.Interfaces.Calibration;
    using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

    internal class AutolockAutomaticCalibrationAdapter : AutolockCalibrationAutomatic
    {
        /// <summary>
        /// Proxy object that receives every call this adapter forwards.
        /// </summary>
        private readonly IAutolockAutomaticCalibrationProxy proxy;

        /// <summary>
        /// Converts proxy steps to public steps; shared by Steps and the step-changed listener.
        /// </summary>
        private readonly CalibrationStepMapper stepMapper;

        /// <summary>
        /// Null until Steps is first read, then holds the cached converted steps.
        /// </summary>
        private List<global::Brimeto.Ssi.Interfaces.Calibration.ICalibrationStep> steps;

        /// <summary>
        /// Proxy step vector taken on the first read of Steps; the cached list was built from it.
        /// </summary>
        private ICalibrationStepVector stepVector;

        /// <summary>
        /// Holds the subscribed CalibrationStepChanged handlers, bridged to the proxy sensor.
        /// </summary>
        private readonly global::Brimeto.Ssi.DriverProxy.Common.Bridge.ListenerBridgeContainer<global::Brimeto.Ssi.Interfaces.Calibration.CalibrationStepChangedEventArgs, global::Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration.CalibrationStepChangedListener> stepChangedListeners;

        public AutolockAutomaticCalibrationAdapter(global::Brimeto.Ssi.DriverProxy.Common.Bridge.ProxySensor proxySensor, IAutolockAutomaticCalibrationProxy proxyObject)
        {
            proxy = proxyObject;
            stepMapper = new CalibrationStepMapper(proxySensor);
            stepChangedListeners = new global::Brimeto.Ssi.DriverProxy.Common.Bridge.ListenerBridgeContainer<global::Brimeto.Ssi.Interfaces.Calibration.CalibrationStepChangedEventArgs, global::Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration.CalibrationStepChangedListener>(proxySensor);
        }

        public sealed override System.Collections.Generic.IEnumerable<global::Brimeto.Ssi.Interfaces.Calibration.ICalibrationStep> Steps
        {
            get
            {
                // Built only on first access, so later reads return the same list and do not see
                // steps the proxy reports afterwards.
                if (this.steps == null)
                {
                    this.steps = new List<global::Brimeto.Ssi.Interfaces.Calibration.ICalibrationStep>();
                    this.stepVector = proxy.getSteps();
                    foreach (ICalibrationStepProxy current in this.stepVector)
                    {
                        this.steps.Add(stepMapper.MapStep(current));
                    }
                }

                return this.steps;
            }
        }

        public override event EventHandler<CalibrationStepChangedEventArgs> CalibrationStepChanged
        {
            add
            {
                // After each subscription the listener gets the step mapper again, so raised
                // events carry steps converted the same way as in Steps.
                this.stepChangedListeners.Add(value);
                this.stepChangedListeners.GetListener().SetStepMapper(stepMapper);
            }
            remove
            {
                this.stepChangedListeners.Remove(value);
            }
        }

        /// <summary>
        /// Runs lazily through yield: the proxy is queried when enumeration starts, and again on
        /// every new enumeration.
        /// </summary>
        public override IEnumerable<CalibrationParameterType> ListSupportedParameterTypes()
        {
            foreach (CalibrationParameterTypeProxy current in this.proxy.listSupportedCalibrationParameterTypes())
            {
                yield return CalibrationParameterMap.Map.MapValueToKey(current);
            }
        }

        public override ICalibrationParameter CreateParameter(CalibrationParameterType type)
        {
            // IgnoreWarning is the only type accepted here; any other type, even one listed as
            // supported, throws NotSupportedException.
            if (type != CalibrationParameterType.IgnoreWarning)
            {
                throw new System.NotSupportedException("Calibration parameter type is not supported");
            }

            return new CalibrationParameterIgnoreWarning(proxy.createParameter(CalibrationParameterMap.Map.MapKeyToValue(type)));
        }

        /// <summary>
        /// Lazy like ListSupportedParameterTypes; each proxy requirement type is mapped back to its
        /// public key.
        /// </summary>
        public override IEnumerable<CalibrationRequirementType> ListSupportedCalibrationRequirementTypes()
        {
            foreach (CalibrationRequirementTypeProxy current in this.proxy.listSupportedCalibrationRequirementTypes())
            {
                yield return CalibrationRequirementMap.Map.MapValueToKey(current);
            }
        }

        /// <summary>
        /// Maps the type to its proxy value, asks the proxy, then converts the result through
        /// ToRequirement.
        /// </summary>
        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type)
        {
            return CalibrationRequirementMap.Map.ToRequirement(proxy.getCalibrationRequirement(CalibrationRequirementMap.Map.MapKeyToValue(type)));
        }

        /// <summary>
        /// Parameters are not passed on, so the result is the same as the one-argument overload.
        /// </summary>
        public override ICalibrationRequirement GetCalibrationRequirement(CalibrationRequirementType type, IEnumerable<ICalibrationParameter> parameters)
        {
            return this.GetCalibrationRequirement(type);
        }

        /// <summary>
        /// Parameters are converted to proxy form first, then the call blocks in the proxy until
        /// calibration ends.
        /// </summary>
        public override void RunCalibrationBlocking(IEnumerable<ICalibrationParameter> parameters)
        {
            proxy.runCalibrationBlocking(CalibrationParameterMap.Map.MapCalibrationParameters(parameters));
        }

        /// <summary>
        /// Completes an asynchronous run through the shared async helper.
        /// </summary>
        public override void EndRunCalibration(IAsyncResult asyncResult)
        {
            global::Brimeto.Ssi.DriverCommon.AsyncHelper.EndMethod(asyncResult);
        }
    }

    internal class CalibrationRequirementMap : MappingTable<CalibrationRequirementMap, CalibrationRequirementType, CalibrationRequirementTypeProxy>
    {
        /// <summary>
        /// Two pairs: slope distance and vertical angle, keyed by the total-station requirement
        /// type constants.
        /// </summary>
        protected override void Fill()
        {
            base.Add(CalibrationRequirementTypeTotalstation.SlopeDistance, CalibrationRequirementTypeProxy.SlopeDistance);
            base.Add(CalibrationRequirementTypeTotalstation.VerticalAngle, CalibrationRequirementTypeProxy.VerticalAngle);
        }

        public ICalibrationRequirement ToRequirement(ICalibrationRequirementProxy calibrationRequirementProxy)
        {
            CalibrationRequirementTypeProxy type = calibrationRequirementProxy.getType();
            // The proxy type picks the concrete requirement; the generic proxy is converted to the
            // matching specific proxy before its min and max are read.
            if (type == CalibrationRequirementTypeProxy.VerticalAngle)
            {
                ICalibrationRequirementVerticalAngleProxy calibrationRequirementVerticalAngle = ICalibrationRequirementVerticalAngleProxy.getCalibrationRequirementVerticalAngle(calibrationRequirementProxy);
                return new CalibrationRequirementVerticalAngle(calibrationRequirementVerticalAngle.getVerticalAngleMin(), calibrationRequirementVerticalAngle.getVerticalAngleMax());
            }

            // Any type other than vertical angle or slope distance throws
            // ArgumentOutOfRangeException.
            if (type != CalibrationRequirementTypeProxy.SlopeDistance)
            {
                throw new System.ArgumentOutOfRangeException();
            }

            ICalibrationRequirementSlopeDistanceProxy calibrationRequirementSlopeDistance = ICalibrationRequirementSlopeDistanceProxy.getCalibrationRequirementSlopeDistance(calibrationRequirementProxy);
            return new CalibrationRequirementSlopeDistance(calibrationRequirementSlopeDistance.getSlopeDistanceMin(), calibrationRequirementSlopeDistance.getSlopeDistanceMax());
        }
    }
}
