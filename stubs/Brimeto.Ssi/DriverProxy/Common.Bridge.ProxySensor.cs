// Stand-in for the instrument maker's common driver-proxy bridge (namespace
// Brimeto.Ssi.DriverProxy.Common.Bridge): the sensor over a native sensor proxy, which forwards the
// connection to it and hands out the feature interfaces its bridges wrap, and the map from feature
// interface types to the native interface types. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.Interfaces;

namespace Brimeto.Ssi.DriverProxy.Common.Bridge
{
    /// <summary>
    /// Maps a feature interface type to the native interface type by name: ISsiX is SsiXInterface,
    /// ISsiXBeta is SsiXInterfaceBeta. A driver's map may add the pairs that do not follow the rule.
    /// </summary>
    public class InterfaceTypeMap
    {
        private readonly Dictionary<Type, SsiInterfaceTypeProxy> pairs = new Dictionary<Type, SsiInterfaceTypeProxy>();

        protected void Add(Type interfaceType, SsiInterfaceTypeProxy proxyType)
        {
            pairs[interfaceType] = proxyType;
        }

        public bool TryGetProxyType(Type interfaceType, out SsiInterfaceTypeProxy proxyType)
        {
            if (pairs.TryGetValue(interfaceType, out proxyType))
                return true;
            string name = interfaceType.Name.StartsWith("I") ? interfaceType.Name.Substring(1) : interfaceType.Name;
            string proxyName = name.EndsWith("Beta") ? name.Substring(0, name.Length - 4) + "InterfaceBeta" : name + "Interface";
            return Enum.TryParse(proxyName, out proxyType);
        }
    }

    /// <summary>
    /// A sensor over the native sensor of a proxy driver. The connection goes to the native sensor;
    /// an interface is offered when the native sensor lists it, and each one is made once per sensor.
    /// </summary>
    public class ProxySensor : SensorBase
    {
        protected readonly IDriverProxy _driverProxy;
        protected readonly ISensorProxy _sensorProxy;
        protected readonly Dictionary<Type, object> _interfaceDictionary = new Dictionary<Type, object>();
        private readonly InterfaceTypeMap interfaceTypeMap;

        protected ProxySensor(IDriverProxy driverProxy, InterfaceTypeMap interfaceTypeMap)
        {
            _driverProxy = driverProxy;
            _sensorProxy = driverProxy.createSensor();
            this.interfaceTypeMap = interfaceTypeMap;
        }

        /// <summary>The id of the driver that made the sensor.</summary>
        public string BrimetoId { get; set; }

        public override IEnumerable<ConnectionType> ListSupportedConnectionTypes()
        {
            return _sensorProxy.listSupportedConnectionTypes().Select(type => (ConnectionType)type).ToList();
        }

        public override IEnumerable<ConnectionParameterType> ListSupportedConnectionParameterTypes(ConnectionType connectionType)
        {
            return connectionType == ConnectionType.Virtual ? new ConnectionParameterType[0] : new[] { ConnectionParameterType.IPSettings };
        }

        public override IConnectionParameter CreateConnectionParameter(ConnectionParameterType connectionParameterType)
        {
            if (connectionParameterType != ConnectionParameterType.IPSettings)
                throw new ArgumentException("Unsupported connection parameter type.", nameof(connectionParameterType));
            return new IPSettings();
        }

        public override IEnumerable<DisconnectMode> ListSupportedDisconnectModes()
        {
            return new[] { DisconnectMode.Asynchronously };
        }

        /// <summary>Connects the native sensor to the address of the settings' IP parameter, if any.</summary>
        public override void Connect(ConnectionSettings connectionSettings)
        {
            if (connectionSettings == null)
                throw new ArgumentNullException(nameof(connectionSettings));
            if (ConnectionState == ConnectionState.Connected)
                throw new AlreadyConnectedException("Already connected.");
            var ip = connectionSettings.ConnectionParameters.OfType<IConnectionParameterIPSettings>().FirstOrDefault();
            ConnectionState = ConnectionState.Connecting;
            try
            {
                _sensorProxy.connect((int)connectionSettings.ConnectionType, ip == null ? string.Empty : ip.Host + ":" + ip.Port);
            }
            catch
            {
                ConnectionState = ConnectionState.Disconnected;
                throw;
            }
            ConnectionSettings = connectionSettings;
            ConnectionState = ConnectionState.Connected;
        }

        public override void CancelConnect()
        {
            _sensorProxy.cancelConnect();
        }

        public override void Disconnect()
        {
            if (ConnectionState != ConnectionState.Connected)
                throw new NotConnectedException();
            ConnectionState = ConnectionState.Disconnecting;
            _sensorProxy.disconnect();
            _interfaceDictionary.Clear();
            ConnectionState = ConnectionState.Disconnected;
        }

        public override void Disconnect(DisconnectMode disconnectMode)
        {
            Disconnect();
        }

        /// <summary>The interfaces the native sensor lists, by their names (IdleAngles for SsiIdleAnglesInterface).</summary>
        public override IEnumerable<InterfaceType> ListSupportedInterfaceTypes()
        {
            return _sensorProxy.listSupportedInterfaceTypes()
                .Select(type => (InterfaceType)new InterfaceType<ISsiInterface>(type.ToString().Substring(3).Replace("Interface", string.Empty)))
                .ToList();
        }

        /// <summary>Whether the native sensor offers the interface of type T.</summary>
        public bool IsSupported<T>()
        {
            SsiInterfaceTypeProxy proxyType;
            return interfaceTypeMap.TryGetProxyType(typeof(T), out proxyType)
                && _sensorProxy.listSupportedInterfaceTypes().Contains(proxyType);
        }

        /// <summary>The interface already made for type T, else none.</summary>
        public override T GetInterface<T>()
        {
            if (ConnectionState != ConnectionState.Connected)
                throw new NotConnectedException();
            object found;
            return _interfaceDictionary.TryGetValue(typeof(T), out found) ? (T)found : default(T);
        }

        private sealed class IPSettings : IConnectionParameterIPSettings
        {
            public ConnectionParameterType Type
            {
                get { return ConnectionParameterType.IPSettings; }
            }

            public string Host { get; set; }

            public int Port { get; set; }
        }
    }
}

namespace Brimeto.Ssi.DriverProxy.Common.Android.Bridge
{
    using Brimeto.Ssi.DriverCommon.Core.Android;

    /// <summary>
    /// A driver over a native driver library: the library's dependencies are loaded first, then the
    /// library's driver is created; its sensors are made by the derived driver.
    /// </summary>
    public abstract class ProxyDriver : DriverBase
    {
        protected readonly IDriverProxy _driverProxy;

        protected ProxyDriver(IApplicationLicense license, string libraryName, IEnumerable<string> dependencies)
            : base(license)
        {
            foreach (var dependency in dependencies ?? Enumerable.Empty<string>())
                NativeDependencyLoader.Instance.LoadLib(dependency);
            NativeDependencyLoader.Instance.LoadLib(libraryName);
            _driverProxy = IDriverProxy.createDriver(libraryName);
        }

        /// <summary>The id the native driver reports for itself.</summary>
        protected string GetBrimetoId()
        {
            return _driverProxy.getBrimetoId();
        }
    }
}
