// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Connection: how a sensor is
// reached (connection kinds, parameters and settings), its connection states and the connection
// errors. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ssi.Connection
{
    public enum ConnectionState
    {
        Close,
        Connecting,
        Open,
        Error,
        Disconnecting,
        Busy,
        Idle,
        Connected,
        Disconnected,
        Restarted,
        Available,
        Unavailable,
        ConnectingToFirmware,
        CONNECTED,
        // The names the portable drivers use for the same states.
        NotConnected = Disconnected,
        PendingConnect = Connecting,
        PendingDisconnect = Disconnecting
    }

    public enum ConnectionType
    {
        Other,
        Serial,
        BluetoothConnection,
        SerialConnectionOncePerBluetoothMethod2,
        OnboardSerialConnection,
        TcpIpConnection,
        IPConnection,
        UsbTcpConnection,
        WifiServerConnection,
        Wifi,
        XnpTcpIpV4OverEthernet,
        XnpTcpIpV4OverWiFi,
        Virtual,
        // Other names of the Bluetooth, onboard serial and TCP/IP links.
        Bluetooth = BluetoothConnection,
        SerialPortOnboard = OnboardSerialConnection,
        Tcp = TcpIpConnection
    }

    public enum DisconnectMode
    {
        Normal,
        Off,
        Immediate,
        Asynchronously,
        CloseTrackingMode,
        DisableAndClose,
        DriverLoadRelease,
        GoToLocalInterface,
        PruneAndSave,
        Restart,
        RestartConnection,
        Wifi_Switch_Complete,
        KeepPowerOn,
        ShutDown,
        None
    }

    public enum ConnectionParameterType
    {
        IPSettings,
        IpAddress,
        UsbIPSettings,
        WifiSettings,
        DiagnosticSettings,
        SerialSettings,
        RadioCommonSettings,
        AndroidServiceSettings,
        Pin,
        Puk,
        BluetoothPin,
        BtMac,
        Bluetooth,
        SerialPort,
        ExternalBluetoothSettings,
        ExternalSerialSettings,
        EmbeddedSdkError,
        XnpProtocolSdkError
    }

    /// <summary>One setting of a connection, created by the sensor for a parameter type.</summary>
    public interface IConnectionParameter
    {
        ConnectionParameterType Type { get; }
    }

    public interface IConnectionParameterIPSettings : IConnectionParameter
    {
        string Host { get; set; }

        int Port { get; set; }
    }

    public interface IConnectionParameterWifiSettings : IConnectionParameter
    {
        string Host { get; set; }

        int Port { get; set; }
    }

    /// <summary>An application-provided link (e.g. Bluetooth or a serial port) the sensor talks over.</summary>
    public interface IConnectionParameterExternalSettings : IConnectionParameter
    {
        ICommunicator Communicator { get; set; }
    }

    /// <summary>The application's link of the given kind (e.g. ExternalBluetoothSettings), as a sensor creates it.</summary>
    public class ConnectionParameterExternalSettings : IConnectionParameterExternalSettings
    {
        public ConnectionParameterExternalSettings(ConnectionParameterType type)
        {
            Type = type;
        }

        public ConnectionParameterType Type { get; private set; }

        public ICommunicator Communicator { get; set; }
    }

    /// <summary>The Android context a driver of an Android service connects with.</summary>
    public interface IConnectionParameterAndroidServiceSettings : IConnectionParameter
    {
        object Context { get; set; }
    }

    public class ConnectionParameterAndroidServiceSettings : IConnectionParameterAndroidServiceSettings
    {
        public ConnectionParameterType Type
        {
            get { return ConnectionParameterType.AndroidServiceSettings; }
        }

        public object Context { get; set; }
    }

    public interface IConnectionParameterPin : IConnectionParameter
    {
        string Pin { get; set; }
    }

    public interface IConnectionParameterPuk : IConnectionParameter
    {
        string Puk { get; set; }
    }

    public interface IConnectionParameterSerialSettings : IConnectionParameter
    {
        /// <summary>The number of the serial port (COM<i>n</i>).</summary>
        int Port { get; set; }
    }

    public interface IConnectionParameterRadioCommonSettings : IConnectionParameter
    {
        int Channel { get; set; }

        int NetworkId { get; set; }
    }

    /// <summary>
    /// A link the application opens for a driver: the driver pushes its messages through it and
    /// receives the instrument's bytes through MessageReceived.
    /// </summary>
    public interface ICommunicator
    {
        event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        EventHandler<MessageReceivedArgs> MessageReceived { get; set; }

        ConnectionState ConnectionState { get; }

        bool Connect();

        bool CancelConnect();

        bool Disconnect();

        void PushMessage(byte[] message);
    }

    /// <summary>A communicator over TCP, such as the link to an NTRIP caster.</summary>
    public interface ITCPCommunicator : ICommunicator
    {
        string IpAddress { get; set; }

        int Port { get; set; }
    }

    /// <summary>
    /// Bytes a communicator received: the first Length bytes of Message. The buffer may be reused
    /// for the next read, so a handler copies what it keeps.
    /// </summary>
    public class MessageReceivedArgs : EventArgs
    {
        public MessageReceivedArgs(byte[] message, int length)
        {
            Message = message;
            Length = length;
        }

        public byte[] Message { get; private set; }

        public int Length { get; private set; }
    }

    /// <summary>Named diagnostic options, such as the folder a driver writes its log to.</summary>
    public class ConnectionParameterDiagnosticSettings : IConnectionParameter
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ConnectionParameterType Type
        {
            get { return ConnectionParameterType.DiagnosticSettings; }
        }

        public void Set(string key, object value)
        {
            values[key] = value;
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public T Get<T>(string key)
        {
            return (T)values[key];
        }
    }

    /// <summary>The kind of connection and the parameters a sensor connects with.</summary>
    public class ConnectionSettings
    {
        public ConnectionSettings(ConnectionType connectionType, IEnumerable<IConnectionParameter> connectionParameters)
        {
            ConnectionType = connectionType;
            ConnectionParameters = connectionParameters.ToList();
        }

        public ConnectionType ConnectionType { get; private set; }

        public IEnumerable<IConnectionParameter> ConnectionParameters { get; private set; }

        /// <summary>The first parameter of the given kind, or null.</summary>
        public T GetParameter<T>() where T : class, IConnectionParameter
        {
            return ConnectionParameters.OfType<T>().FirstOrDefault();
        }
    }

    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionStateChangedEventArgs(ISensor sensor, ConnectionState connectionState)
        {
            Sensor = sensor;
            ConnectionState = connectionState;
        }

        public ISensor Sensor { get; private set; }

        public ConnectionState ConnectionState { get; private set; }
    }

    public class SensorErrorEventArgs : EventArgs
    {
        public SensorErrorEventArgs(ISensor sensor, Exception error)
        {
            Sensor = sensor;
            Error = error;
        }

        public ISensor Sensor { get; private set; }

        public Exception Error { get; private set; }
    }

    public class ConnectionException : SsiException
    {
        public ConnectionException(string message) : base(message) { }
        public ConnectionException(string message, int errorCode) : base(message, errorCode) { }
    }

    public class AlreadyConnectedException : SsiException
    {
        public AlreadyConnectedException(string message) : base(message) { }
    }

    /// <summary>The instrument refused the PIN or PUK, or is locked.</summary>
    public class AuthorizationException : SsiException
    {
        public AuthorizationException(string message, int errorCode, int triesRemaining, bool pinLocked, bool pinLockedAtStart,
            bool pukLocked, bool pukLockedAtStart) : base(message, errorCode)
        {
            TriesRemaining = triesRemaining;
            PinLocked = pinLocked;
            PinLockedAtStart = pinLockedAtStart;
            PukLocked = pukLocked;
            PukLockedAtStart = pukLockedAtStart;
        }

        public int TriesRemaining { get; private set; }

        public bool PinLocked { get; private set; }

        public bool PinLockedAtStart { get; private set; }

        public bool PukLocked { get; private set; }

        public bool PukLockedAtStart { get; private set; }
    }
}
