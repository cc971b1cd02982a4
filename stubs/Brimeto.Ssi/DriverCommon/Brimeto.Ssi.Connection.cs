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
        NotConnected,
        Restarted,
        Available,
        Unavailable,
        ConnectingToFirmware,
        PendingConnect,
        PendingDisconnect,
        CONNECTED
    }

    public enum ConnectionType
    {
        Other,
        Serial,
        Bluetooth,
        BluetoothConnection,
        SerialConnectionOncePerBluetoothMethod2,
        OnboardSerialConnection,
        SerialPortOnboard,
        TcpIpConnection,
        IPConnection,
        Tcp,
        UsbTcpConnection,
        WifiServerConnection,
        Wifi,
        XnpTcpIpV4OverEthernet,
        XnpTcpIpV4OverWiFi,
        Virtual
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
        Wifi_Switch_Complete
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
}
