/*
 * Adapts individual native instrument features to the SDK's feature base classes and interfaces.
 * Each adapter keeps the sensor and the feature proxy it got from the sensor's interface proxy at
 * construction. Each call first checks that the sensor is still connected, then forwards to native
 * code, translating enums through small two-way mapping tables. Radio configurations and
 * instrument errors are rebuilt as managed value objects, while the display and
 * communication-quality adapters only report their interface type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Corrections;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.InstrumentErrors;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.RadioConfigurationTS;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.CommunicationQuality;
using Brimeto.Ssi.Interfaces.Display;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Corrections;
using Brimeto.Ssi.Interfaces.TotalStation.RadioConfigurationTS;

namespace TotalStationTargets
{
    // The sensor's feature adapters over the native feature interfaces, as ServoFocusAdapter and
    // TiltCompensator are: each is made for a connected sensor and checks the connection on every call.

    internal static class SensorConnection
    {
        /// <summary>
        /// Any state other than Connected throws NotConnectedException, including one in
        /// transition. A call therefore reaches the native feature only if the state reads
        /// Connected at that moment.
        /// </summary>
        public static void Check(ProxySensor sensor)
        {
            if (sensor.ConnectionState != ConnectionState.Connected)
                throw new NotConnectedException();
        }
    }

    internal class IdleAnglesAdapter : SsiIdleAnglesBase
    {
        private readonly ProxySensor sensor;
        /// <summary>
        /// The feature proxy is fetched once and reused for every call while the adapter lives.
        /// </summary>
        private readonly ISsiIdleAnglesProxy proxy;

        public IdleAnglesAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            // The check runs before the feature proxy is fetched, so constructing an adapter on a
            // disconnected sensor throws without touching native code.
            SensorConnection.Check(sensor);
            proxy = ISsiIdleAnglesProxy.getSsiIdleAngles(interfaceProxy);
        }

        public override SphericalAngles GetIdleAngles()
        {
            SensorConnection.Check(sensor);
            // The angles come back as a native pair and are read into a new SphericalAngles value,
            // horizontal first.
            var angles = proxy.getIdleAngles();
            return new SphericalAngles(angles.getHorizontalAngle(), angles.getVerticalAngle());
        }

        public override void StartStreamingIdleAngles()
        {
            SensorConnection.Check(sensor);
            // The state moves to Starting before the native call and to Started only after it
            // returns. If the call throws, the state stays Starting.
            CurrentStreamingState = StreamingState.Starting;
            proxy.startStreamingIdleAngles();
            CurrentStreamingState = StreamingState.Started;
        }

        public override void StopStreamingIdleAngles()
        {
            SensorConnection.Check(sensor);
            // Stopping mirrors starting: if the native stop throws, the state stays Stopping.
            CurrentStreamingState = StreamingState.Stopping;
            proxy.stopStreamingIdleAngles();
            CurrentStreamingState = StreamingState.Stopped;
        }
    }

    internal class FaceAdapter : SsiFaceBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiFaceProxy proxy;

        public FaceAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            proxy = ISsiFaceProxy.getSsiFace(interfaceProxy);
        }

        public override IEnumerable<InstrumentFace> ListSupportedInstrumentFaces()
        {
            SensorConnection.Check(sensor);
            // Each native face is mapped back to an InstrumentFace. ToList reads the native list
            // once, so enumerating the result again does not query the instrument.
            return proxy.listSupportedInstrumentFaces().Select(FaceMap.Map.MapValueToKey).ToList();
        }

        public override InstrumentFace GetFace()
        {
            SensorConnection.Check(sensor);
            // The current face comes from the instrument on every call and is not cached.
            return FaceMap.Map.MapValueToKey(proxy.getFace());
        }

        public override void ChangeFace()
        {
            SensorConnection.Check(sensor);
            // The face is not read back after the change. GetFace asks the instrument again.
            proxy.changeFace();
        }

        /// <summary>
        /// Face1 and Face2 pair with IF_Face1 and IF_Face2, and lookups in both directions go
        /// through this table.
        /// </summary>
        private class FaceMap : MappingTable<FaceMap, InstrumentFace, InstrumentFaceProxy>
        {
            protected override void Fill()
            {
                Add(InstrumentFace.Face1, InstrumentFaceProxy.IF_Face1);
                Add(InstrumentFace.Face2, InstrumentFaceProxy.IF_Face2);
            }
        }
    }

    internal class ReticleAdapter : SsiReticleBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiReticleProxy proxy;

        public ReticleAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            proxy = ISsiReticleProxy.getSsiReticle(interfaceProxy);
        }

        public override int GetReticleBrightness()
        {
            SensorConnection.Check(sensor);
            return proxy.getReticleBrightness();
        }

        /// <summary>
        /// The level is passed on without a range check here.
        /// </summary>
        public override void SetReticleBrightness(int level)
        {
            SensorConnection.Check(sensor);
            proxy.setReticleBrightness(level);
        }
    }

    internal class LaserPlummetAdapter : SsiLaserPlummetBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiLaserPlummetProxy proxy;

        public LaserPlummetAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            // Like every adapter here, the feature is looked up through a static getter on the
            // interface proxy.
            proxy = ISsiLaserPlummetProxy.getSsiLaserPlummet(interfaceProxy);
        }

        public override int GetBrightness()
        {
            SensorConnection.Check(sensor);
            return proxy.getBrightness();
        }

        public override void SetBrightness(int brightness)
        {
            SensorConnection.Check(sensor);
            proxy.setBrightness(brightness);
        }
    }

    internal class HorizontalAngleAdjustmentAdapter : SsiHorizontalAngleAdjustmentBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiHorizontalAngleAdjustmentProxy proxy;

        public HorizontalAngleAdjustmentAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            proxy = ISsiHorizontalAngleAdjustmentProxy.getSsiHorizontalAngleAdjustment(interfaceProxy);
        }

        public override double GetHorizontalAngleOffset()
        {
            SensorConnection.Check(sensor);
            return proxy.getHorizontalAngleOffset();
        }

        public override void SetHorizontalAngleOffset(double horizontalAngleOffset)
        {
            SensorConnection.Check(sensor);
            // The offset is passed through as a double without conversion or range check.
            proxy.setHorizontalAngleOffset(horizontalAngleOffset);
        }
    }

    internal class PressureAdapter : SsiPressureBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiPressureProxy proxy;

        public PressureAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            proxy = ISsiPressureProxy.getSsiPressure(interfaceProxy);
        }

        public override double GetPressure()
        {
            SensorConnection.Check(sensor);
            // Pressure is read fresh from the instrument on each call.
            return proxy.getPressure();
        }
    }

    internal class PpmCorrectionParameterAdapter : SsiPpmCorrectionParameterBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiPpmCorrectionParameterProxy proxy;

        public PpmCorrectionParameterAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            proxy = ISsiPpmCorrectionParameterProxy.getSsiPpmCorrectionParameter(interfaceProxy);
        }

        /// <summary>
        /// Neither property caches: each get checks the connection and asks the instrument again.
        /// </summary>
        public override double CarrierWaveLength
        {
            get
            {
                SensorConnection.Check(sensor);
                return proxy.getCarrierWaveLength();
            }
        }

        public override double RefractiveIndex
        {
            get
            {
                SensorConnection.Check(sensor);
                return proxy.getRefractiveIndex();
            }
        }
    }

    /// <summary>The instrument error corrections: each error kind is read as its native counterpart.</summary>
    internal class CorrectionValuesAdapter : SsiCorrectionValuesBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiCorrectionValuesProxy proxy;

        public CorrectionValuesAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            proxy = ISsiCorrectionValuesProxy.getSsiCorrectionValues(interfaceProxy);
        }

        /// <summary>
        /// The requested error interface selects both the native correction type and the managed
        /// value. For example, GetError&lt;ITrunnionAxisError&gt;() asks for IT_TrunnionAxisError,
        /// reads one angle and returns a TrunnionAxisError. The cast through object is needed
        /// because C# cannot convert a concrete class straight to a type parameter.
        /// </summary>
        public override TInstrumentError GetError<TInstrumentError>()
        {
            SensorConnection.Check(sensor);
            Type type = typeof(TInstrumentError);
            if (type == typeof(IOpticalCollimationError))
            {
                // The native error object is viewed as the optical collimation kind before its
                // horizontal and vertical angles are read.
                var error = IInstrumentErrorProxy.getOpticalCollimationError(proxy.getError(CorrectionValueTypeProxy.IT_OpticalCollimation));
                return (TInstrumentError)(object)new OpticalCollimationError(error.getHorizontalAngle(), error.getVerticalAngle());
            }
            if (type == typeof(ITrackerCollimationError))
            {
                // Tracker collimation follows the same path as optical collimation, using its own
                // correction type.
                var error = IInstrumentErrorProxy.getTrackerCollimationError(proxy.getError(CorrectionValueTypeProxy.IT_TrackerCollimation));
                return (TInstrumentError)(object)new TrackerCollimationError(error.getHorizontalAngle(), error.getVerticalAngle());
            }
            if (type == typeof(IGreenHighPowerLaserCollimationError))
            {
                var error = IInstrumentErrorProxy.getGreenHighPowerLaserCollimationError(proxy.getError(CorrectionValueTypeProxy.IT_GreenHighPowerLaserCollimationError));
                return (TInstrumentError)(object)new GreenHighPowerLaserCollimationError(error.getHorizontalAngle(), error.getVerticalAngle());
            }
            if (type == typeof(ITrunnionAxisError))
            {
                // The trunnion axis error has a single angle, so only getAngle is read.
                var error = IInstrumentErrorProxy.getTrunnionAxisError(proxy.getError(CorrectionValueTypeProxy.IT_TrunnionAxisError));
                return (TInstrumentError)(object)new TrunnionAxisError(error.getAngle());
            }
            // The tilt offset carries trunnion and sighting components instead of angles, passed
            // in that order.
            if (type == typeof(ITiltOffset))
            {
                var offset = IInstrumentErrorProxy.getTiltOffset(proxy.getError(CorrectionValueTypeProxy.IT_TiltOffset));
                return (TInstrumentError)(object)new TiltOffset(offset.getTrunnion(), offset.getSighting());
            }
            // Matching is by exact type, so any other type is rejected here, including a base
            // error interface.
            throw new NotSupportedException("The instrument error " + type.Name + " is not supported.");
        }
    }

    internal class RadioConfigurationAdapter : SsiRadioConfigurationTSBase
    {
        private readonly ProxySensor sensor;
        private readonly ISsiRadioConfigurationTSProxy proxy;

        public RadioConfigurationAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;
            SensorConnection.Check(sensor);
            proxy = ISsiRadioConfigurationTSProxy.getSsiRadioConfiguration(interfaceProxy);
        }

        public override IEnumerable<RadioMode> ListSupportedRadioModes()
        {
            SensorConnection.Check(sensor);
            return proxy.listSupportedRadioModes().Select(RadioModeMap.Map.MapValueToKey).ToList();
        }

        public override IRadioConfigurationTS CreateRadioConfiguration(RadioMode mode)
        {
            SensorConnection.Check(sensor);
            // The requested mode is mapped to its native value, and the native configuration that
            // comes back is rebuilt as a managed one.
            return ToConfiguration(proxy.createRadioConfiguration(RadioModeMap.Map.MapKeyToValue(mode)));
        }

        public override IRadioConfigurationTS GetRadioConfiguration()
        {
            SensorConnection.Check(sensor);
            // The current configuration is read from the instrument, including its allowed channel
            // and network-id ranges.
            return ToConfiguration(proxy.getRadioConfiguration());
        }

        /// <summary>The channel and network go to a native configuration of the same mode, which the instrument then takes.</summary>
        public override void SetRadioConfiguration(IRadioConfigurationTS radioConfiguration)
        {
            SensorConnection.Check(sensor);
            // A fresh native configuration for the mode is made instead of reusing the given
            // object, so only the mode, channel and network id reach the instrument.
            var configuration = proxy.createRadioConfiguration(RadioModeMap.Map.MapKeyToValue(radioConfiguration.Mode));
            configuration.SetChannel(radioConfiguration.Channel);
            configuration.SetNetworkId(radioConfiguration.NetworkId);
            // The configuration is sent only after both values have been set on it.
            proxy.setRadioConfiguration(configuration);
        }

        /// <summary>
        /// Copies the mode, the channel and network-id ranges, and the current channel and network
        /// id, in the order the RadioConfiguration constructor takes them.
        /// </summary>
        private static IRadioConfigurationTS ToConfiguration(IRadioConfigurationTSProxy configuration)
        {
            return new RadioConfiguration(RadioModeMap.Map.MapValueToKey(configuration.GetRadioMode()),
                configuration.GetChannelMin(), configuration.GetChannelMax(), configuration.GetNetworkIdMin(), configuration.GetNetworkIdMax(),
                configuration.GetChannel(), configuration.GetNetworkId());
        }

        /// <summary>
        /// Only Single and Base have native counterparts here.
        /// </summary>
        private class RadioModeMap : MappingTable<RadioModeMap, RadioMode, RadioModeProxy>
        {
            protected override void Fill()
            {
                Add(RadioMode.Single, RadioModeProxy.RM_Single);
                Add(RadioMode.Base, RadioModeProxy.RM_Base);
            }
        }
    }

    /// <summary>The instrument display (beta); the SDK's interface has no calls yet.</summary>
    internal class DisplayAdapter : ISsiDisplayBeta
    {
        /// <summary>
        /// One interface-type instance is shared by all display adapters.
        /// </summary>
        private static readonly InterfaceType<ISsiDisplayBeta> DisplayInterfaceType = new InterfaceType<ISsiDisplayBeta>("DisplayBeta");
        private readonly ISsiDisplayProxy proxy;

        /// <summary>
        /// The sensor is not kept, so the connection is checked only here. The adapter makes no
        /// later native calls.
        /// </summary>
        public DisplayAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            SensorConnection.Check(proxySensor);
            proxy = ISsiDisplayProxy.getSsiDisplay(interfaceProxy);
        }

        /// <summary>
        /// Returns the shared static instance, so two display adapters report the same object.
        /// </summary>
        public InterfaceType InterfaceType
        {
            get { return DisplayInterfaceType; }
        }
    }

    /// <summary>The link quality (beta); the SDK's interface has no calls yet.</summary>
    internal class CommunicationQualityAdapter : ISsiCommunicationQualityBeta
    {
        private static readonly InterfaceType<ISsiCommunicationQualityBeta> CommunicationQualityInterfaceType = new InterfaceType<ISsiCommunicationQualityBeta>("CommunicationQualityBeta");
        private readonly ISsiCommunicationQualityProxy proxy;

        /// <summary>
        /// As with the display adapter, the connection is checked once, at construction, and the
        /// sensor is not stored.
        /// </summary>
        public CommunicationQualityAdapter(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            SensorConnection.Check(proxySensor);
            proxy = ISsiCommunicationQualityProxy.getSsiCommunicationQuality(interfaceProxy);
        }

        public InterfaceType InterfaceType
        {
            get { return CommunicationQualityInterfaceType; }
        }
    }
}
