// Stand-in for the instrument maker's SDK, namespaces Brimeto.Ssi.Interfaces (root), .Power, .Joystick,
// .SensorProperties, .Servo, .Subscriptions and .Tilt: sensor features common to receivers and
// total stations. Written from the callers in this repository.
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces
{
    public interface IBrimetoSsi2Port
    {
    }

    /// <summary>Serial parity; the names match those of the survey core's parity.</summary>
    public enum Parity
    {
        None,
        Odd,
        Even,
        Mark,
        Space
    }

    public enum StreamingState
    {
        Unknown,
        Idle,
        Ready,
        NoLink,
        Starting,
        Started,
        Running,
        Streaming,
        Stopping,
        Stopped
    }

    public class StreamingStateChangedEventArgs : EventArgs
    {
        public StreamingStateChangedEventArgs(StreamingState streamingState)
        {
            StreamingState = streamingState;
        }

        public StreamingState StreamingState { get; private set; }
    }
}

namespace Brimeto.Ssi.Interfaces.Power
{
    public enum BatteryChargingState
    {
        None,
        ChargeStateUnknown,
        Charging,
        Discharging,
        DoneChargingReadyForOperation
    }

    public enum BatteryState
    {
        Unknown,
        Critical,
        ExCritical,
        Extremely,
        Low,
        Normal,
        High,
        Charged,
        AttachedAndCharging
    }

    public enum ExternalPowerState
    {
        Unknown,
        Online,
        Loaded
    }

    public interface IPowerSource
    {
    }

    public interface IBattery : IPowerSource
    {
        /// <summary>Charge in percent.</summary>
        int Level { get; }

        BatteryChargingState ChargingState { get; }

        BatteryState State { get; }
    }

    public interface IInternalBattery : IBattery
    {
    }

    public interface IExternalPower : IPowerSource
    {
        ExternalPowerState State { get; }
    }

    public class PowerSourceEventArgs : EventArgs
    {
        public PowerSourceEventArgs(IPowerSource powerSource)
        {
            PowerSource = powerSource;
        }

        public IPowerSource PowerSource { get; private set; }
    }

    public interface ISsiPower : ISsiInterface
    {
        event EventHandler<PowerSourceEventArgs> CurrentPowerSourceChanged;

        IPowerSource CurrentPowerSource { get; }

        IEnumerable<TPowerSource> GetPowerSources<TPowerSource>() where TPowerSource : class, IPowerSource;
    }
}

namespace Brimeto.Ssi.Interfaces.Joystick
{
    public enum JoystickTurnType
    {
        PresetDirection,
        VariableDirection,
        Preset,
        Variable,
        ByPreset,
        ByValue
    }

    public enum TurningState
    {
        Idle,
        Starting,
        Started,
        Running,
        Turning,
        InProgress,
        Stopping,
        Stopped
    }

    public interface IJoystickTurn
    {
        JoystickTurnType Type { get; }
    }

    public interface ISsiJoystick : ISsiInterface
    {
        TurningState TurningState { get; }

        IEnumerable<JoystickTurnType> ListSupportedTurnTypes();

        IJoystickTurn CreateTurn(JoystickTurnType turnType);

        void StartJoystick(IJoystickTurn turn);
        IAsyncResult BeginStartJoystick(IJoystickTurn turn, AsyncCallback callback, object state);
        void EndStartJoystick(IAsyncResult asyncResult);

        void StopJoystick();
        IAsyncResult BeginStopJoystick(AsyncCallback callback, object state);
        void EndStopJoystick(IAsyncResult asyncResult);
    }
}

namespace Brimeto.Ssi.Interfaces.SensorProperties
{
    /// <summary>A property of the sensor, such as its name or firmware.</summary>
    public interface ISensorProperty
    {
    }

    public interface ISensorProperty<TValue> : ISensorProperty
    {
        TValue Value { get; }
    }

    public interface ISensorNameProperty : ISensorProperty<string> { }
    public interface ISensorModelProperty : ISensorProperty<string> { }
    public interface ISensorSerialNumberProperty : ISensorProperty<string> { }
    public interface ISensorFirmwareProperty : ISensorProperty<string> { }
    public interface ISensorInstalledMemoryProperty : ISensorProperty<long> { }
    public interface ISensorFirmwareExpireDateProperty : ISensorProperty<DateTime> { }
    public interface ISensorFirmwareWarrantyDateProperty : ISensorProperty<DateTime> { }
    public interface ISensorReceiverIdProperty : ISensorProperty<int> { }
    public interface ISensorNumberOfChannelsProperty : ISensorProperty<int> { }

    /// <summary>Names a sensor property; the subclasses add the properties of a kind of sensor.</summary>
    public class SensorPropertyType : NamedType
    {
        protected SensorPropertyType(string name) : base(name)
        {
        }

        public static readonly SensorPropertyType Name = new SensorPropertyType("Name");
        public static readonly SensorPropertyType Model = new SensorPropertyType("Model");
        public static readonly SensorPropertyType SerialNumber = new SensorPropertyType("SerialNumber");
        public static readonly SensorPropertyType Firmware = new SensorPropertyType("Firmware");
        public static readonly SensorPropertyType InstalledMemory = new SensorPropertyType("InstalledMemory");
        public static readonly SensorPropertyType FirmwareExpireDate = new SensorPropertyType("FirmwareExpireDate");
        public static readonly SensorPropertyType FirmwareWarrantyDate = new SensorPropertyType("FirmwareWarrantyDate");
    }

    public interface ISsiSensorProperties : ISsiInterface
    {
        bool HasProperty(SensorPropertyType type);

        TProperty GetProperty<TProperty>(SensorPropertyType type) where TProperty : ISensorProperty;
    }
}

namespace Brimeto.Ssi.Interfaces.Servo
{
    public enum TurnToParameterType
    {
        Angle,
        TurnToAngle,
        TurnToHorizontalAngle,
        TurnToVerticalAngle
    }

    public enum TurnToFeatureType
    {
    }

    public enum TurnToState
    {
        Idle,
        Ready,
        Running,
        InProgress,
        TurningTo,
        Completed
    }

    public interface ITurnToParameter
    {
        TurnToParameterType Type { get; }
    }

    public interface ITurnToFeature
    {
    }

    /// <summary>Where to turn the instrument.</summary>
    public class TurnToSettings
    {
        public TurnToSettings(ITurnToParameter parameter)
        {
            Parameter = parameter;
        }

        public ITurnToParameter Parameter { get; private set; }
    }

    public interface ISsiServo : ISsiInterface
    {
        TurnToState TurnToState { get; }

        IEnumerable<TurnToParameterType> ListSupportedTurnToParameterTypes();

        IEnumerable<TurnToFeatureType> ListSupportedTurnToFeatureTypes(TurnToParameterType parameterType);

        ITurnToParameter CreateTurnToParameter(TurnToParameterType parameterType);

        ITurnToFeature CreateTurnToFeature(TurnToFeatureType featureType);

        void TurnTo(TurnToSettings settings);
        void TurnTo(ITurnToParameter parameter);
        IAsyncResult BeginTurnTo(TurnToSettings settings, AsyncCallback callback, object state);
        IAsyncResult BeginTurnTo(ITurnToParameter parameter, AsyncCallback callback, object state);
        void EndTurnTo(IAsyncResult asyncResult);

        void CancelTurnTo();
        IAsyncResult BeginCancelTurnTo(AsyncCallback callback, object state);
        void EndCancelTurnTo(IAsyncResult asyncResult);
    }
}

namespace Brimeto.Ssi.Interfaces.Subscriptions
{
    public interface ISsiSubscriptions : ISsiInterface
    {
        IEnumerable<SubscriptionType> ListSupportedSubscriptionTypes();

        bool HasSubscription(SubscriptionType type);

        ISubscription GetSubscription(SubscriptionType type);
    }
}

namespace Brimeto.Ssi.Interfaces.Tilt
{
    public enum TiltState
    {
        None,
        Ok,
        Normal,
        Success,
        Warning,
        Error,
        OutOfRange,
        HighTilt,
        Under,
        Over,
        CompensatorOff
    }

    /// <summary>Tilt of the instrument across (trunnion) and along (sighting) the telescope.</summary>
    public class LevelTilt
    {
        public LevelTilt(TiltState state, double trunnion, double sighting)
        {
            State = state;
            Trunnion = trunnion;
            Sighting = sighting;
        }

        public TiltState State { get; private set; }

        public double Trunnion { get; private set; }

        public double Sighting { get; private set; }
    }

    public class TiltChangedEventArgs : EventArgs
    {
        public TiltChangedEventArgs(LevelTilt tilt)
        {
            Tilt = tilt;
        }

        public LevelTilt Tilt { get; private set; }
    }

    public class TiltStateChangedEventArgs : EventArgs
    {
        public TiltStateChangedEventArgs(TiltState tiltState)
        {
            TiltState = tiltState;
        }

        public TiltState TiltState { get; private set; }
    }

    /// <summary>The instrument's tilt sensor: single readings or a stream of them.</summary>
    public interface ISsiTilt : ISsiInterface
    {
        event EventHandler<TiltChangedEventArgs> TiltChanged;

        event EventHandler<TiltStateChangedEventArgs> TiltStateChanged;

        event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

        StreamingState StreamingState { get; }

        void StartStreamingTiltValues();

        void StopStreamingTiltValues();

        LevelTilt GetTilt();
        IAsyncResult BeginGetTilt(AsyncCallback callback, object state);
        LevelTilt EndGetTilt(IAsyncResult asyncResult);
    }

    public interface ISsiTiltCompensator : ISsiInterface
    {
        bool IsCompensatorEnabled { get; }

        void EnableCompensator();
        IAsyncResult BeginEnableCompensator(AsyncCallback callback, object state);
        void EndEnableCompensator(IAsyncResult asyncResult);

        void DisableCompensator();
        IAsyncResult BeginDisableCompensator(AsyncCallback callback, object state);
        void EndDisableCompensator(IAsyncResult asyncResult);
    }

    /// <summary>Air pressure, for the atmospheric correction of distances.</summary>
    public interface ISsiPressure : ISsiInterface
    {
        double GetPressure();
        IAsyncResult BeginGetPressure(AsyncCallback callback, object state);
        double EndGetPressure(IAsyncResult asyncResult);
    }

    /// <summary>Air temperature, for the atmospheric correction of distances.</summary>
    public interface ISsiTemperature : ISsiInterface
    {
        double GetTemperature();
        IAsyncResult BeginGetTemperature(AsyncCallback callback, object state);
        double EndGetTemperature(IAsyncResult asyncResult);
    }

    public interface ISsiPpmCorrectionParameter : ISsiInterface
    {
        double CarrierWaveLength { get; }

        double RefractiveIndex { get; }
    }
}
