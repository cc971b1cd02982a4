/*
 * Adapts the native joystick, servo, search, measurement and point-measurement features to the
 * SDK's feature bases. Each adapter checks the connection, maps SDK enums to native ones through
 * mapping tables, and forwards the call. The parameters and turns an adapter hands out hold their
 * native objects, and the run methods accept only such holders, unwrapping them to pass the native
 * object back. Measurements return native observation containers, which the static
 * createObservationContainer converts into the SDK's observation types without needing an adapter
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Joystick;
using Brimeto.Ssi.DriverCommon.Interfaces.Servo;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.Joystick;
using Brimeto.Ssi.Interfaces.Servo;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Search;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace TotalStationTargets
{
    // The sensor's adapters for turning, searching and measuring (the others are in FeatureAdapters.cs).

    internal class JoystickAdapter : SsiJoystickBase
    {
        private readonly ProxySensor sensor;
        /// <summary>
        /// Both fields are set once in the constructor, and every method checks the sensor again
        /// before using the proxy.
        /// </summary>
        private readonly ISsiJoystickProxy proxy;

        public JoystickAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            proxy = ISsiJoystickProxy.getSsiJoystick(interfaceProxy);
        }

        public override IEnumerable<JoystickTurnType> ListSupportedTurnTypes()
        {
            SensorConnection.Check(sensor);
            // The native list of turn types is mapped back and read once with ToList.
            return proxy.listSupportedTurnTypes().Select(TurnTypeMap.Map.MapValueToKey).ToList();
        }

        /// <summary>A turn of the native driver; only preset-direction turns have an adapter.</summary>
        public override IJoystickTurn CreateTurn(JoystickTurnType turnType)
        {
            SensorConnection.Check(sensor);
            // VariableDirection is in the turn-type map and may be listed as supported, yet asking
            // for it here throws NotSupportedException.
            if (turnType != JoystickTurnType.PresetDirection)
                throw new NotSupportedException("The joystick turn type " + turnType + " is not supported.");
            // StartJoystick accepts a turn only if it exposes its native object through
            // IProxyObjectHolder.
            return new JoystickTurnPresetProxy(proxy.createTurn(TurnTypeMap.Map.MapKeyToValue(turnType)));
        }

        public override void StartJoystick(IJoystickTurn turn)
        {
            SensorConnection.Check(sensor);
            // A turn that does not expose a native joystick turn fails the holder cast and is
            // rejected before the native call.
            var holder = turn as IProxyObjectHolder<IJoystickTurnProxy>;
            if (holder == null)
                throw new ArgumentException("The turn was not created by this joystick.", nameof(turn));
            proxy.startJoystick(holder.ProxyObject);
            // The turning state is read back from the instrument after the call rather than
            // assumed, so it can already be Turning or still be Starting.
            TurningState = TurningStateMap.Map.MapValueToKey(proxy.getTurningState());
        }

        public override void StopJoystick()
        {
            SensorConnection.Check(sensor);
            proxy.stopJoystick();
            // After stopping, the state is again read from the instrument, so it may report
            // Stopping rather than Idle.
            TurningState = TurningStateMap.Map.MapValueToKey(proxy.getTurningState());
        }

        private class TurnTypeMap : MappingTable<TurnTypeMap, JoystickTurnType, JoystickTurnTypeProxy>
        {
            protected override void Fill()
            {
                // Both turn types map to native values, so the supported list can include either
                // one.
                Add(JoystickTurnType.PresetDirection, JoystickTurnTypeProxy.JTT_PresetDirection);
                Add(JoystickTurnType.VariableDirection, JoystickTurnTypeProxy.JTT_VariableDirection);
            }
        }

        private class TurningStateMap : MappingTable<TurningStateMap, TurningState, TurningStateProxy>
        {
            protected override void Fill()
            {
                Add(TurningState.Starting, TurningStateProxy.TS_Starting);
                Add(TurningState.Turning, TurningStateProxy.TS_Turning);
                Add(TurningState.Stopping, TurningStateProxy.TS_Stopping);
                // The native TS_NotTurning is reported as Idle, and the other three states map by
                // name.
                Add(TurningState.Idle, TurningStateProxy.TS_NotTurning);
            }
        }
    }

    internal class ServoAdapter : SsiServoBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiServoProxy proxy;

        public ServoAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            proxy = ISsiServoProxy.getSsiServo(interfaceProxy);
        }

        public override IEnumerable<TurnToParameterType> ListSupportedTurnToParameterTypes()
        {
            SensorConnection.Check(sensor);
            // Each of the three mapped types costs one native isSupported call, and only the types
            // the instrument supports are returned.
            return ParameterTypeMap.Map.Keys.Where(type => proxy.isSupported(ParameterTypeMap.Map.MapKeyToValue(type))).ToList();
        }

        /// <summary>The SDK names no turn-to feature types, so none is listed.</summary>
        public override IEnumerable<TurnToFeatureType> ListSupportedTurnToFeatureTypes(TurnToParameterType turnToParameterType)
        {
            // Returns an empty list without checking the connection, since no native call is made.
            return Enumerable.Empty<TurnToFeatureType>();
        }

        public override ITurnToParameter CreateTurnToParameter(TurnToParameterType turnToParameterType)
        {
            SensorConnection.Check(sensor);
            // Vertical-angle parameters wrap a native parameter. Angle parameters are purely
            // managed, built with the bounds 0, π, 0 and 2π and no native object.
            // TurnToHorizontalAngle is in the map and may be listed, yet it falls through to
            // NotSupportedException.
            if (turnToParameterType == TurnToParameterType.TurnToVerticalAngle)
                return new TurnToParameterVerticalAngleBridge(proxy.createTurnToParameter(TurnToParameterTypeProxy.TTPT_VerticalAngle));
            if (turnToParameterType == TurnToParameterType.Angle)
                return new TurnToParameterAngle(0, Math.PI, 0, 2 * Math.PI);
            throw new NotSupportedException("The turn-to parameter type " + turnToParameterType + " is not supported.");
        }

        public override ITurnToFeature CreateTurnToFeature(TurnToFeatureType turnToFeatureType)
        {
            // Every feature type is rejected, which matches the empty list returned above.
            throw new NotSupportedException("The turn-to feature type " + turnToFeatureType + " is not supported.");
        }

        public override void TurnTo(TurnToSettings turnToSettings)
        {
            // Only the settings' Parameter is used. The rest of the settings is not passed on.
            TurnTo(turnToSettings.Parameter);
        }

        public override void TurnTo(ITurnToParameter parameter)
        {
            SensorConnection.Check(sensor);
            // Dispatch depends on what the parameter holds: a native parameter goes through
            // turnTo, and a managed angle parameter goes through turnToAngles. For example, the
            // parameter from CreateTurnToParameter(Angle) has no native object, so once its Angles
            // are set it takes the second path with the horizontal angle first, then the vertical.
            var holder = parameter as IProxyObjectHolder<ITurnToParameterProxy>;
            var angle = parameter as ITurnToParameterAngle;
            // A native holder takes precedence even if the object also implements
            // ITurnToParameterAngle.
            if (holder != null)
                proxy.turnTo(new TurnToSettingsProxy(holder.ProxyObject));
            else if (angle != null && angle.Angles != null)
                proxy.turnToAngles(angle.Angles.HorizontalAngle, angle.Angles.VerticalAngle);
            else
                throw new ArgumentException("The turn-to parameter was not created by this servo.", nameof(parameter));
        }

        public override void CancelTurnTo()
        {
            SensorConnection.Check(sensor);
            // Cancelling is forwarded without checking whether a turn is running.
            proxy.cancelTurnTo();
        }

        private class ParameterTypeMap : MappingTable<ParameterTypeMap, TurnToParameterType, TurnToParameterTypeProxy>
        {
            protected override void Fill()
            {
                Add(TurnToParameterType.Angle, TurnToParameterTypeProxy.TTPT_Angle);
                Add(TurnToParameterType.TurnToHorizontalAngle, TurnToParameterTypeProxy.TTPT_HorizontalAngle);
                Add(TurnToParameterType.TurnToVerticalAngle, TurnToParameterTypeProxy.TTPT_VerticalAngle);
            }
        }
    }

    internal class SearchAdapter : SsiSearchBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiSearchProxy proxy;

        public SearchAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            proxy = ISsiSearchProxy.getSsiSearch(interfaceProxy);
        }

        public override IEnumerable<SearchParameterType> ListSupportedParameterTypes()
        {
            SensorConnection.Check(sensor);
            // Search parameter types are read from the instrument, mapped back through
            // SearchParameterTypeMap, and read once with ToList.
            return proxy.listSupportedSearchParameterTypes().Select(SearchParameterTypeMap.Map.MapValueToKey).ToList();
        }

        public override ISearchParameter CreateParameter(SearchParameterType parameterType)
        {
            SensorConnection.Check(sensor);
            // The native parameter is created before the switch, so a type that reaches the
            // default case throws only after the native object has been made.
            var parameter = proxy.createParameter(SearchParameterTypeMap.Map.MapKeyToValue(parameterType));
            switch (parameterType)
            {
                case SearchParameterType.TargetMode:
                    return new SearchParameterTargetModeAdapter(parameter);
                case SearchParameterType.HorizontalAngle:
                    return new SearchHorizontalAngleAdapter(parameter);
                case SearchParameterType.AbsoluteAngles:
                    return new SearchAbsoluteAnglesAdapter(parameter);
                case SearchParameterType.SearchMode:
                    return new SearchModeAdapter(parameter);
                case SearchParameterType.SearchView:
                    return new SearchParameterViewAdapter(parameter);
                case SearchParameterType.RelativeAngles:
                    return new SearchRelativeAnglesAdapter(parameter);
                default:
                    throw new ArgumentOutOfRangeException(nameof(parameterType));
            }
        }

        /// <summary>Only the targets of this sensor's driver can be asked about.</summary>
        public override bool IsTargetSupported(ITarget target)
        {
            SensorConnection.Check(sensor);
            var holder = target as IProxyObjectHolder<ITargetProxy>;
            // A target without a native object gets false without any native call, because &&
            // short-circuits.
            return holder != null && proxy.isTargetSupported(holder.ProxyObject);
        }

        public override void Search(ISearchParameter parameter)
        {
            SensorConnection.Check(sensor);
            // Only parameters that expose their native search parameter are accepted. Others throw
            // before anything is sent.
            var holder = parameter as IProxyObjectHolder<ISearchParameterProxy>;
            if (holder == null)
                throw new ArgumentException("Unknown SearchParameter subclass", nameof(parameter));
            proxy.search(holder.ProxyObject);
        }

        public override void CancelSearch()
        {
            SensorConnection.Check(sensor);
            proxy.cancelSearch();
        }
    }

    /// <summary>
    /// The measurement feature; it also turns the native observation containers that measurements,
    /// searches and tracking deliver into the SDK's observations.
    /// </summary>
    internal class ObservationContainerConverter : SsiMeasurementBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiMeasurementProxy proxy;

        public ObservationContainerConverter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            proxy = ISsiMeasurementProxy.getSsiMeasurement(interfaceProxy);
        }

        public override IEnumerable<MeasurementType> ListSupportedMeasurementTypes()
        {
            SensorConnection.Check(sensor);
            return proxy.listSupportedMeasurementTypes().Select(MeasurementTypeMap.Map.MapValueToKey).ToList();
        }

        public override IEnumerable<MeasurementParameterType> ListSupportedMeasurementParameterTypes(MeasurementType measurementType)
        {
            SensorConnection.Check(sensor);
            // The measurement type is mapped once. Each of the four parameter types then costs one
            // native isSupported call paired with that type.
            var type = MeasurementTypeMap.Map.MapKeyToValue(measurementType);
            return MeasurementParameterTypeMap.Map.Keys.Where(p => proxy.isSupported(type, MeasurementParameterTypeMap.Map.MapKeyToValue(p))).ToList();
        }

        public override IMeasurementParameter CreateMeasurementParameter(MeasurementParameterType measurementParameterType)
        {
            SensorConnection.Check(sensor);
            // Wrap returns a mode or distance-precision subclass where one exists, and otherwise a
            // plain holder for the native parameter.
            return MeasurementParameterAdapter.Wrap(proxy.createMeasurementParameter(MeasurementParameterTypeMap.Map.MapKeyToValue(measurementParameterType)), measurementParameterType);
        }

        public override IObservationContainer Measure(MeasurementSettings measurementSettings)
        {
            SensorConnection.Check(sensor);
            // Handles are taken before the state changes, so a foreign parameter throws while
            // MeasurementState is still untouched.
            var parameters = MeasurementParameterAdapter.ToHandles(measurementSettings.MeasurementParameters);
            MeasurementState = MeasurementState.Measuring;
            // The finally block returns the state to Idle whether the native measure returns or
            // throws.
            try
            {
                // Conversion happens inside the try block, so Idle is set only after the native
                // container has been turned into observations.
                return createObservationContainer(proxy.measure(MeasurementTypeMap.Map.MapKeyToValue(measurementSettings.MeasurementType), parameters));
            }
            finally
            {
                MeasurementState = MeasurementState.Idle;
            }
        }

        public override void CancelMeasure()
        {
            SensorConnection.Check(sensor);
            // Cancel forwards to the instrument and does not touch MeasurementState. Measure's
            // finally block resets the state when its call ends.
            proxy.cancelMeasure();
        }

        /// <summary>The SDK's observations of a native container; no container gives none.</summary>
        public static IObservationContainer createObservationContainer(TSObservationContainerProxy container)
        {
            if (container == null)
                return null;
            var observations = new List<IObservation>();
            // Native observations of a type not listed below are skipped, so the result may hold
            // fewer observations than the native container. An empty native list gives an empty
            // container, not null.
            foreach (ITSObservationProxy observation in container.getObservations())
            {
                switch (observation.getObservationType())
                {
                    case TSObservationTypeProxy.OT_AngleObservation:
                        // Each case views the generic native observation as its specific kind
                        // through a static getter before reading its fields.
                        var angles = ITSObservationProxy.getAngleObservation(observation).getAngles();
                        observations.Add(new AngleObservation(angles.getHorizontalAngle(), angles.getVerticalAngle()));
                        break;
                    case TSObservationTypeProxy.OT_DistanceObservation:
                        // Distance observations carry only the slope distance.
                        observations.Add(new DistanceObservation(ITSObservationProxy.getDistanceObservation(observation).getSlopeDistance()));
                        break;
                    case TSObservationTypeProxy.OT_AngleObservationPrecision:
                        var anglePrecision = ITSObservationProxy.getAnglePrecisionObservation(observation);
                        observations.Add(new AnglePrecisionObservation(anglePrecision.getHorizontalAnglePrecision(), anglePrecision.getVerticalAnglePrecision()));
                        break;
                    case TSObservationTypeProxy.OT_DistanceObservationPrecision:
                        observations.Add(new DistancePrecisionObservation(ITSObservationProxy.getDistancePrecisionObservation(observation).getSlopeDistancePrecision()));
                        break;
                    case TSObservationTypeProxy.OT_AngleObservationAccuracy:
                        var angleAccuracy = ITSObservationProxy.getAngleAccuracyObservation(observation);
                        observations.Add(new AngleAccuracyObservation(angleAccuracy.getHorizontalAngleAccuracy(), angleAccuracy.getVerticalAngleAccuracy()));
                        break;
                    case TSObservationTypeProxy.OT_DistanceObservationAccuracy:
                        observations.Add(new DistanceAccuracyObservation(ITSObservationProxy.getDistanceAccuracyObservation(observation).getSlopeDistanceAccuracy()));
                        break;
                    case TSObservationTypeProxy.OT_TiltObservation:
                        var tilt = ITSObservationProxy.getTiltObservation(observation);
                        // Tilt is passed as trunnion then sighting, matching the order of the
                        // TiltObservation constructor.
                        observations.Add(new TiltObservation(tilt.getTrunnion(), tilt.getSighting()));
                        break;
                    case TSObservationTypeProxy.OT_TimeObservation:
                        var time = ITSObservationProxy.getTimeObservation(observation);
                        // getTimeUtc is taken as seconds after the Unix epoch in UTC; for example,
                        // 86400 gives 1970-01-02 00:00 UTC. The tick count is passed on unchanged.
                        observations.Add(new TimeObservation(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(time.getTimeUtc()), time.getTickCount()));
                        break;
                }
            }
            // Once the input is non-null, a container is always returned, even when no observation
            // was recognised.
            return new ObservationContainer(observations);
        }

        private class MeasurementTypeMap : MappingTable<MeasurementTypeMap, MeasurementType, MeasurementTypeProxy>
        {
            protected override void Fill()
            {
                Add(MeasurementType.MeasureAngles, MeasurementTypeProxy.MT_Angles);
                // Only angle-only and angle-and-distance measurements have native counterparts.
                Add(MeasurementType.AngleAndDistance, MeasurementTypeProxy.MT_AnglesAndDistance);
            }
        }
    }

    internal class MeasurePointsAdapter : SsiMeasurePointsBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiMeasurePointsProxy proxy;

        public MeasurePointsAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            // The point-measurement feature is a separate native interface from the measurement
            // feature above.
            proxy = ISsiMeasurePointsProxy.getSsiMeasurePoints(interfaceProxy);
        }

        public override IEnumerable<MeasurementParameterType> ListSupportedMeasurementParameterTypes()
        {
            SensorConnection.Check(sensor);
            // Unlike the measurement feature, support here is checked per parameter type alone,
            // with no measurement type.
            return MeasurementParameterTypeMap.Map.Keys.Where(p => proxy.isSupported(MeasurementParameterTypeMap.Map.MapKeyToValue(p))).ToList();
        }

        public override IMeasurementParameter CreateMeasurementParameter(MeasurementParameterType measurementParameterType)
        {
            SensorConnection.Check(sensor);
            return MeasurementParameterAdapter.Wrap(proxy.createMeasurementParameter(MeasurementParameterTypeMap.Map.MapKeyToValue(measurementParameterType)), measurementParameterType);
        }

        public override void Measure(IEnumerable<IMeasurementParameter> parameters)
        {
            SensorConnection.Check(sensor);
            // Parameters are turned into raw native handles first, so a foreign parameter or a
            // null entry throws before the instrument is asked to measure. A null list sends an
            // empty array.
            proxy.measure(MeasurementParameterAdapter.ToHandles(parameters));
        }

        public override void CancelMeasure()
        {
            SensorConnection.Check(sensor);
            proxy.cancelMeasure();
        }
    }

    /// <summary>
    /// Shared by the measurement and point-measurement adapters, so both list and create parameters
    /// from the same four types.
    /// </summary>
    internal class MeasurementParameterTypeMap : MappingTable<MeasurementParameterTypeMap, MeasurementParameterType, MeasurementParameterTypeProxy>
    {
        protected override void Fill()
        {
            Add(MeasurementParameterType.Mode, MeasurementParameterTypeProxy.MPT_Mode);
            Add(MeasurementParameterType.DistancePrecision, MeasurementParameterTypeProxy.MPT_DistancePrecision);
            Add(MeasurementParameterType.ParameterTypeEdmTimeout, MeasurementParameterTypeProxy.MPT_EdmTimeout);
            Add(MeasurementParameterType.PointList, MeasurementParameterTypeProxy.MPT_PointList);
        }
    }

    /// <summary>A native measurement parameter; mode and distance precision are read and set on the instrument.</summary>
    internal class MeasurementParameterAdapter : IMeasurementParameter, IProxyObjectHolder<IMeasurementParameterProxy>
    {
        /// <summary>
        /// The constructor is protected, so other code goes through Wrap or a derived class.
        /// </summary>
        protected MeasurementParameterAdapter(IMeasurementParameterProxy proxyObject, MeasurementParameterType type)
        {
            ProxyObject = proxyObject;
            Type = type;
        }

        /// <summary>
        /// Set only in the constructor. The native parameter it points to is what ToHandles passes
        /// to the instrument.
        /// </summary>
        public IMeasurementParameterProxy ProxyObject { get; private set; }

        /// <summary>
        /// Records the SDK type the adapter was created for, which Wrap also uses to choose the
        /// subclass.
        /// </summary>
        public MeasurementParameterType Type { get; private set; }

        public static IMeasurementParameter Wrap(IMeasurementParameterProxy proxyObject, MeasurementParameterType type)
        {
            if (type == MeasurementParameterType.Mode)
                return new ModeParameter(proxyObject);
            if (type == MeasurementParameterType.DistancePrecision)
                return new DistancePrecisionParameter(proxyObject);
            // Edm-timeout and point-list parameters get this plain holder, which exposes only the
            // native object and its type.
            return new MeasurementParameterAdapter(proxyObject, type);
        }

        /// <summary>The native parameters behind the given ones; a parameter made elsewhere throws.</summary>
        public static IntPtr[] ToHandles(IEnumerable<IMeasurementParameter> parameters)
        {
            // A null sequence becomes an empty array. Otherwise there is one handle per parameter
            // in the same order, so two parameters give a two-element array.
            return (parameters ?? Enumerable.Empty<IMeasurementParameter>()).Select(parameter =>
            {
                var holder = parameter as IProxyObjectHolder<IMeasurementParameterProxy>;
                if (holder == null)
                    throw new ArgumentException("Unknown measurement parameter.", nameof(parameters));
                // Only the raw pointer is kept, so the caller's parameter objects must stay
                // referenced while the native call uses these handles.
                return IMeasurementParameterProxy.GetCPtr(holder.ProxyObject).Handle;
            }).ToArray();
        }

        private sealed class ModeParameter : MeasurementParameterAdapter, IMeasurementParameterMode
        {
            public ModeParameter(IMeasurementParameterProxy proxyObject) : base(proxyObject, MeasurementParameterType.Mode)
            {
            }

            public MeasurementMode Mode
            {
                // Each get and set fetches the native mode view again and converts through
                // ModeMap, where Auto pairs with MM_Fine and Fast with MM_Coarse.
                get { return ModeMap.Map.MapValueToKey(IMeasurementParameterProxy.getMeasurementParameterMode(ProxyObject).getMode()); }
                set { IMeasurementParameterProxy.getMeasurementParameterMode(ProxyObject).setMode(ModeMap.Map.MapKeyToValue(value)); }
            }

            private class ModeMap : MappingTable<ModeMap, MeasurementMode, MeasurementModeProxy>
            {
                protected override void Fill()
                {
                    Add(MeasurementMode.Auto, MeasurementModeProxy.MM_Fine);
                    Add(MeasurementMode.Fast, MeasurementModeProxy.MM_Coarse);
                }
            }
        }

        private sealed class DistancePrecisionParameter : MeasurementParameterAdapter, IMeasurementParameterDistancePrecision
        {
            public DistancePrecisionParameter(IMeasurementParameterProxy proxyObject) : base(proxyObject, MeasurementParameterType.DistancePrecision)
            {
            }

            public double StandardDeviation
            {
                // The standard deviation is read from and written to the native precision view on
                // each access, and nothing is cached in the adapter.
                get { return IMeasurementParameterProxy.getMeasurementParameterDistancePrecision(ProxyObject).getStandardDeviation(); }
                set { IMeasurementParameterProxy.getMeasurementParameterDistancePrecision(ProxyObject).setStandardDeviation(value); }
            }
        }
    }
}
