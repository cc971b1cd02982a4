/*
 * Hands out listening connection servers by connection type and parameter pack. It reuses a server
 * already on the same TCP local endpoint or with the same Bluetooth name and UUID, and otherwise
 * creates one and keeps it in a list. A Bluetooth server returned here holds no socket until its
 * Start is called. Disposing the factory disposes every server it created.
 */
using System;
using System.Net;
using IPAddress = System.Net.IPAddress;
using IPEndPoint = System.Net.IPEndPoint;
using System.Linq;
using System.Collections.Generic;
using System.Composition;

using Brimeto.Ems.Bsi;
using Brimeto.Ems.Bsi.Util;
using Brimeto.Ems.Bsi.Communication;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;

namespace Brimeto.Ems.Bsl.Communication
{
    /// <summary>
    /// Connection server factory.
    /// <include file="Doc/common_element.xml" path="elements/element[@name='platform_compatibility']/*"/>
    /// </summary>
    [Shared, Export(typeof(IConnectionServerFactory))]
    [Code(Developers.Null)]
    public class ConnectionServerFactory : DisposableObject, IConnectionServerFactory
    {
        /// <summary>
        /// Gets all the connection servers.
        /// </summary>
        /// <returns>All the existing connection severs.</returns>
        public IReadOnlyList<IConnectionServer> GetAll()
        {
            // The live list, not a snapshot, so servers created later appear through the same
            // reference.
            return _connectionServerList;
        }

        /// <summary>
        /// Gets or creates a new connection server.
        /// </summary>
        /// <param name="connType">Connection type</param>
        /// <param name="parameter">A parameter pack string for this connection.</param>
        /// <returns>
        /// A connection server object.
        /// </returns>
        /// <include file="Doc/common_element.xml" path="elements/element[@name='factory_creation']/*"/>
        /// <example>
        /// Creates a TCP connection server can be done like this:
        /// <code language="C#">
        /// IConnectionServer server = connectionServerFactory.GetOrCreate(ConnectionType.TcpIp, "LocalIp=0.0.0.0; LocalPort=7171;");
        /// </code>
        /// </example>
        public IConnectionServer GetOrCreate(ConnectionType connType, string parameter = "")
        {
            // Connection types other than TcpIp and Bluetooth yield null.
            switch (connType)
            {
                case ConnectionType.TcpIp:
                    return GetOrCreateTcp(parameter);
                case ConnectionType.Bluetooth:
                    return GetOrCreateBluetooth(parameter);
                default:
                    return null;
            }
        }

        private IConnectionServer GetOrCreateTcp(string parameter)
        {
            IPEndPoint ep = ParseTcpServerParameter(parameter);

            if (ep == null)
            {
                return null;
            }

            IConnectionServer server = _connectionServerList.FirstOrDefault(connServer =>
            {
                var server_tcp = connServer as TcpConnectionServer;

                if (server_tcp == null)
                {
                    return false;
                }

                return server_tcp.LocalEp.Equals(ep);
            });

            if (server == null) 
            {
                server = NewTcpConnectionServer(ep);
            }

            return server;
        }

        private IConnectionServer GetOrCreateBluetooth(string parameter)
        {
            // The Bluetooth parser always returns a description, so even a pack with no keys
            // yields a server with an empty name and the default UUID.
            BluetoothServerDesc desc = ParseBluetoothServerParameter(parameter);

            if (desc == null)
            {
                return null;
            }
            
            IConnectionServer server = _connectionServerList.FirstOrDefault(connServer =>
            {
                var server_bluetooth = connServer as BluetoothConnectionServer;

                if (server_bluetooth == null)
                {
                    return false;
                }

                // Each Bluetooth server in the list was built from a description by
                // NewBluetoothConnectionServer, so Description is set here.
                return server_bluetooth.Description.Equals(desc);
            });

            if (server == null)
            {
                server = NewBluetoothConnectionServer(desc);
            }

            return server;
        }

        private TcpConnectionServer NewTcpConnectionServer(IPEndPoint ep)
        {
            var newServer = new TcpConnectionServer(ep);

            _connectionServerList.Add(newServer);

            return newServer;
        }

        private BluetoothConnectionServer NewBluetoothConnectionServer(BluetoothServerDesc desc)
        {
            var newServer = new BluetoothConnectionServer(desc);

            _connectionServerList.Add(newServer);

            return newServer;
        }

        /// <summary>
        /// Requires a nonempty pack and a nonzero LocalPort. An empty LocalIp means IPAddress.Any,
        /// and an unparsable one makes the result null.
        /// </summary>
        private IPEndPoint ParseTcpServerParameter(string parameter)
        {
            ParameterPack pack = new ParameterPack(parameter);
            if (pack.Count == 0)
            {
                return null;
            }

            string local_ip_string = pack.GetEx(ParameterKeysTcp.LocalIp, "");
            int local_port = pack.GetIntegerEx(ParameterKeysTcp.LocalPort, 0);
            if (local_port == 0)
            {
                return null;
            }

            IPAddress local_ip = null;

            if (local_ip_string.Equals(""))
            {
                local_ip = IPAddress.Any;
            }
            else
            {
                try
                {
                    local_ip = IPAddress.Parse(local_ip_string);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return new IPEndPoint(local_ip, local_port);
        }

        private BluetoothServerDesc ParseBluetoothServerParameter(string parameter)
        {
            ParameterPack pack = new ParameterPack(parameter);

            // Neither key is required: the name defaults to an empty string and the UUID to the
            // SPP constant.
            string name = pack.GetEx(ParameterKeysBluetooth.ServerName, "");

            string uuid = pack.GetEx(ParameterKeysBluetooth.Uuid, BluetoothUUid.SPP_UUID);

            return new BluetoothServerDesc(name, uuid);
        }

        protected override void ReleaseUnmanagedResources()
        {
        }

        /// <summary>
        /// Called when dispose managed objects in this instance.
        /// <include file="Doc/common_element.xml" path="elements/element[@name='factory_disposable_dispose_managed']/*"/>
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            // Disposes every server, including ones callers still hold, then sets the list
            // reference to null, so GetAll returns null from then on.
            foreach (IConnectionServer server in _connectionServerList)
            {
                server.Dispose();
            }
            _connectionServerList.Clear();
            _connectionServerList = null;
        }

        /// <summary>
        /// Cache searched by both GetOrCreate paths; only the two New methods add to it.
        /// </summary>
        private List<IConnectionServer> _connectionServerList = new List<IConnectionServer>();
    }
}
