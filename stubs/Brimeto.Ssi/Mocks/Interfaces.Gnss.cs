// Stand-in for the instrument maker's SDK, namespaces Brimeto.Ssi.Interfaces.Gnss, .ElectronicBubble,
// .NMEAOutput, .Subscriptions: the receiver's tilt values and electronic bubble, option codes, NMEA
// output, correction data formats and GNSS subscriptions. Written from the callers in this
// repository.
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces.Gnss
{
    /// <summary>The tilt of the receiver's pole along two axes.</summary>
    public class TiltValues
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    public class TiltValuesChangedEventArgs : EventArgs
    {
        public TiltValuesChangedEventArgs(TiltValues tiltValues)
        {
            TiltValues = tiltValues;
        }

        public TiltValues TiltValues { get; private set; }
    }

    public enum SensorCommonState
    {
        Initialized,
        DeviceReady
    }

    public enum CorrectionDataFormat
    {
        CMR,
        CMRplus,
        CMRx,
        RTCM2,
        RTCM23,
        RTCM3,
        RTCM30,
        RTCM32,
        NativeBin
    }

    /// <summary>Installs option codes that enable features of the receiver.</summary>
    public interface ISsiOptionCode : ISsiInterface
    {
        void InstallOptionCode(string code);
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.ElectronicBubble
{
    public class ElectronicBubbleStateChangedEventArgs : EventArgs
    {
        public ElectronicBubbleStateChangedEventArgs(SensorCommonState electronicBubbleState)
        {
            ElectronicBubbleState = electronicBubbleState;
        }

        public SensorCommonState ElectronicBubbleState { get; private set; }
    }

    public interface ISsiElectronicBubbleBeta : ISsiInterface
    {
        event EventHandler<TiltValuesChangedEventArgs> TiltValuesChanged;

        event EventHandler<ElectronicBubbleStateChangedEventArgs> ElectronicBubbleStateChanged;

        SensorCommonState ElectronicBubbleState { get; }

        StreamingState StreamingState { get; }

        TiltValues GetTiltValues();

        void StartStreamingTiltValues();

        void StopStreamingTiltValues();

        /// <summary>Sets how many days a calibration stays valid.</summary>
        void SetCalibrationAgeLimit(int calibrationAgeLimit);
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.NMEAOutput
{
    public enum NmeaDevicePort
    {
        SerialOne,
        SerialTwo,
        BluetoothOne,
        BluetoothTwo,
        BluetoothThree
    }

    public interface INmeaOutputSettings
    {
        NmeaDevicePort DevicePort { get; }
    }

    /// <summary>The NMEA output of one port of the receiver.</summary>
    public class OutputSettings : INmeaOutputSettings
    {
        public OutputSettings(NmeaDevicePort devicePort)
        {
            DevicePort = devicePort;
        }

        public NmeaDevicePort DevicePort { get; private set; }
    }

    public interface ISsiNmeaOutputBeta : ISsiInterface
    {
        IEnumerable<NmeaDevicePort> ListSupportedNmeaDevicePort();

        INmeaOutputSettings CreateNmeaOutputSettings(NmeaDevicePort nmeaDevicePort);

        void ConfigureNmeaOutput(INmeaOutputSettings outputSettings);
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Subscriptions
{
    using Brimeto.Ssi.Interfaces.Subscriptions;

    /// <summary>The subscriptions a GNSS receiver can hold.</summary>
    public class SubscriptionTypeGnss : SubscriptionType
    {
        protected SubscriptionTypeGnss(string name) : base(name)
        {
        }

        public static readonly SubscriptionType RTX = new SubscriptionTypeGnss("RTX");
        public static readonly SubscriptionType xFill = new SubscriptionTypeGnss("xFill");
    }
}
