#pragma warning disable 1591

namespace TotalStationTargets
{
    using System;
    using System.Collections.Generic;

    using DriverBaseProxy = Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.IAutolockAutomaticCalibrationProxy;
    using DriverProxy5 = Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationStepVector;

    using OTypeOrEnumeration = global::Brimeto.Ssi.Interfaces.Calibration.CalibrationParameterType;
    using OEnumeration = global::Brimeto.Ssi.Interfaces.Calibration.CalibrationParameterType;
    using OTypeOrEnumerationOut = global::Brimeto.Ssi.Interfaces.Calibration.CalibrationRequirementType;
    using OEnumerationOut = global::Brimeto.Ssi.Interfaces.Calibration.CalibrationRequirementType;
    using OInterface = global::Brimeto.Ssi.Interfaces.TotalStation.Calibration.AutolockCalibrationAutomatic;
    using OObject = global::Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration.CalibrationParameterIgnoreWarning;
    using OObject3 = global::Brimeto.Ssi.Interfaces.Calibration.ICalibrationParameter;
    using OObject4 = global::Brimeto.Ssi.Interfaces.Calibration.ICalibrationRequirement;
    using OObject5 = global::Brimeto.Ssi.Interfaces.Calibration.ICalibrationRequirement;
    using OObject6 = global::Brimeto.Ssi.Interfaces.Calibration.ICalibrationRequirement;
    using OObject11 = global::Brimeto.Ssi.Interfaces.Calibration.ICalibrationParameter;
    using OObjectOut = global::Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration.CalibrationRequirementVerticalAngle;
    using OObjectOut1 = global::Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Calibration.CalibrationRequirementSlopeDistance;
    using OParameterType = System.EventHandler<global::Brimeto.Ssi.Interfaces.Calibration.CalibrationStepChangedEventArgs>;
    using OTypeOrEnumeration1 = global::Brimeto.Ssi.Interfaces.Calibration.CalibrationParameterType;
    using OTypeOrEnumeration3 = global::Brimeto.Ssi.Interfaces.TotalStation.Calibration.CalibrationRequirementTypeTotalstation;

    using CType3 = global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationRequirementProxy;
    using CType4 = global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ICalibrationRequirementSlopeDistanceProxy;
    using CType5 = global::Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ICalibrationRequirementVerticalAngleProxy;

    using DType = global::Brimeto.Ssi.DriverProxy.Common.Wrapper.CalibrationRequirementTypeProxy;
    using DType1 = global::Brimeto.Ssi.DriverProxy.Common.Wrapper.CalibrationParameterTypeProxy;
    using DType2 = global::Brimeto.Ssi.DriverProxy.Common.Wrapper.ICalibrationStepProxy;

    using EType = global::Brimeto.Ssi.DriverCommon.MappingTable<global::Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration.CalibrationParameterMap, global::Brimeto.Ssi.Interfaces.Calibration.CalibrationParameterType, global::Brimeto.Ssi.DriverProxy.Common.Wrapper.CalibrationParameterTypeProxy>;
    using EType4 = global::Brimeto.Ssi.DriverCommon.MappingTable<global::TotalStationTargets.CalibrationRequirementMap, global::Brimeto.Ssi.Interfaces.Calibration.CalibrationRequirementType, global::Brimeto.Ssi.DriverProxy.Common.Wrapper.CalibrationRequirementTypeProxy>;

    internal class AutolockAutomaticCalibrationAdapter : OInterface
    {
        private readonly DriverBaseProxy proxy;

        private readonly CalibrationStepMapper stepMapper;

        private List<global::Brimeto.Ssi.Interfaces.Calibration.ICalibrationStep> steps;

        private DriverProxy5 stepVector;

        private readonly global::Brimeto.Ssi.DriverProxy.Common.Bridge.ListenerBridgeContainer<global::Brimeto.Ssi.Interfaces.Calibration.CalibrationStepChangedEventArgs, global::Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration.CalibrationStepChangedListener> stepChangedListeners;

        public AutolockAutomaticCalibrationAdapter(global::Brimeto.Ssi.DriverProxy.Common.Bridge.ProxySensor proxySensor, DriverBaseProxy proxyObject)
        {
            proxy = proxyObject;
            stepMapper = new CalibrationStepMapper(proxySensor);
            stepChangedListeners = new global::Brimeto.Ssi.DriverProxy.Common.Bridge.ListenerBridgeContainer<global::Brimeto.Ssi.Interfaces.Calibration.CalibrationStepChangedEventArgs, global::Brimeto.Ssi.DriverProxy.Common.Bridge.Features.Calibration.CalibrationStepChangedListener>(proxySensor);
        }

        public sealed override System.Collections.Generic.IEnumerable<global::Brimeto.Ssi.Interfaces.Calibration.ICalibrationStep> Steps
        {
            get
            {
                // The steps are fetched from the driver only on the first read and then cached, so
                // later reads return the same list and never see changes on the driver side.
                if (this.steps == null)
                {
                    this.steps = new List<global::Brimeto.Ssi.Interfaces.Calibration.ICalibrationStep>();
                    // The driver's step vector is kept in a field for as long as the mapped list,
                    // rather than dropped after the loop.
                    this.stepVector = proxy.getSteps();
                    foreach (DType2 current in this.stepVector)
                    {
                        this.steps.Add(stepMapper.MapStep(current));
                    }
                }

                return this.steps;
            }
        }

        public override event OParameterType CalibrationStepChanged
        {
            add
            {
                this.stepChangedListeners.Add(value);
                // The step mapper is set on the container's listener after every subscription, so
                // the listener can turn driver steps into interface steps whenever it raises an
                // event.
                this.stepChangedListeners.GetListener().SetStepMapper(stepMapper);
            }
            remove
            {
                // Removing a handler leaves the mapper in place on the listener.
                this.stepChangedListeners.Remove(value);
            }
        }

        /// <summary>
        /// This is an iterator, so the driver is queried only when the result is enumerated, and
        /// again on every enumeration.
        /// </summary>
        public override IEnumerable<OTypeOrEnumeration> ListSupportedParameterTypes()
        {
            foreach (DType1 current in this.proxy.listSupportedCalibrationParameterTypes())
            {
                yield return EType.Map.MapValueToKey(current);
            }
        }

        public override OObject3 CreateParameter(OEnumeration type)
        {
            // IgnoreWarning is the only parameter type this adapter creates; any other type throws
            // before the driver is called.
            if (type != OTypeOrEnumeration1.IgnoreWarning)
            {
                throw new System.NotSupportedException("Calibration parameter type is not supported");
            }

            return new OObject(proxy.createParameter(EType.Map.MapKeyToValue(type)));
        }

        /// <summary>
        /// This is an iterator, so the driver is queried on every enumeration, not when the method
        /// is called.
        /// </summary>
        public override IEnumerable<OTypeOrEnumerationOut> ListSupportedCalibrationRequirementTypes()
        {
            foreach (DType current in this.proxy.listSupportedCalibrationRequirementTypes())
            {
                yield return EType4.Map.MapValueToKey(current);
            }
        }

        /// <summary>
        /// The interface type is mapped to the driver type, and the driver's answer is turned back
        /// into an interface requirement by the same table.
        /// </summary>
        public override OObject5 GetCalibrationRequirement(OEnumerationOut type)
        {
            return EType4.Map.ToRequirement(proxy.getCalibrationRequirement(EType4.Map.MapKeyToValue(type)));
        }

        /// <summary>
        /// The parameters are ignored; the result is the same as the overload that takes only the
        /// type.
        /// </summary>
        public override OObject6 GetCalibrationRequirement(OEnumerationOut type, IEnumerable<OObject11> parameters)
        {
            return this.GetCalibrationRequirement(type);
        }

        /// <summary>
        /// The interface parameters are converted through the parameter table before the blocking
        /// driver call.
        /// </summary>
        public override void RunCalibrationBlocking(IEnumerable<OObject11> parameters)
        {
            proxy.runCalibrationBlocking(EType.Map.MapCalibrationParameters(parameters));
        }

        public override void EndRunCalibration(IAsyncResult asyncResult)
        {
            global::Brimeto.Ssi.DriverCommon.AsyncHelper.EndMethod(asyncResult);
        }
    }

    /// <summary>
    /// This table maps requirement types between the interface and the driver in both directions.
    /// </summary>
    internal class CalibrationRequirementMap : EType4
    {
        /// <summary>
        /// Only slope distance and vertical angle are registered, so these are the only requirement
        /// types the table can map.
        /// </summary>
        protected override void Fill()
        {
            base.Add(OTypeOrEnumeration3.SlopeDistance, DType.SlopeDistance);
            base.Add(OTypeOrEnumeration3.VerticalAngle, DType.VerticalAngle);
        }

        /// <summary>
        /// The proxy is turned into a typed requirement that carries the min and max range reported
        /// by the driver.
        /// </summary>
        public OObject4 ToRequirement(CType3 calibrationRequirementProxy)
        {
            DType ct = calibrationRequirementProxy.getType();
            DType t2 = ct;
            // Vertical angle is checked first; any type that is neither vertical angle nor slope
            // distance throws.
            if (t2 == DType.VerticalAngle)
            {
                // The generic proxy is turned into the vertical-angle proxy before its limits are
                // read.
                CType5 calibrationRequirementVerticalAngle = CType5.getCalibrationRequirementVerticalAngle(calibrationRequirementProxy);
                return new OObjectOut(calibrationRequirementVerticalAngle.getVerticalAngleMin(), calibrationRequirementVerticalAngle.getVerticalAngleMax());
            }

            if (t2 != DType.SlopeDistance)
            {
                throw new System.ArgumentOutOfRangeException();
            }

            // At this point the type is known to be slope distance.
            CType4 calibrationRequirementSlopeDistance = CType4.getCalibrationRequirementSlopeDistance(calibrationRequirementProxy);
            return new OObjectOut1(calibrationRequirementSlopeDistance.getSlopeDistanceMin(), calibrationRequirementSlopeDistance.getSlopeDistanceMax());
        }
    }
}
