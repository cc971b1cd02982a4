/*
 * Hands out outgoing connection clients by connection type and parameter pack string, reusing an
 * earlier client whose settings match and otherwise creating one and remembering it. GetOrCreate
 * dispatches to a TCP or Bluetooth path. Each path parses the pack into endpoints or a
 * BluetoothClientDesc, searches the shared client list, and builds and adds a new client only on a
 * miss. Clients stay in the list until the factory is disposed, when each one is disposed with it,
 * and parsing failures surface as a null return.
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
    [Code(Developers.Null)]
    [Shared, Export(typeof(IConnectionClientFactory))]
    public class ConnectionClientFactory : DisposableObject, IConnectionClientFactory
    {
        /// <summary>
        /// Gets all the connection clients.
        /// </summary>
        /// <returns>All the existing connection clients.</returns>
        public IReadOnlyList<IConnectionClient> GetAll()
        {
            // Returns the factory's own list rather than a copy, so clients created later show up
            // through the same reference.
            return _connectionClientList;
        }

        /// <summary>
        /// Gets or creates a new connection client.
        /// </summary>
        /// <param name="connType">Connection type</param>
        /// <param name="parameter">A parameter pack string for this connection.</param>
        /// <returns>
        /// A connection client object.
        /// </returns>
        /// <include file="Doc/common_element.xml" path="elements/element[@name='factory_creation']/*"/>
        /// <example>
        /// Creates a TCP connection client can be done like this:
        /// <code language="C#">
        /// IConnectionClient server = connectionClientFactory.GetOrCreate(ConnectionType.TcpIp, "PeerIp=192.168.198.243; PeerPort=7171;");
        /// </code>
        /// </example>
        public IConnectionClient GetOrCreate(ConnectionType connType, string parameter = "")
        {
            // Only TcpIp and Bluetooth are handled; any other type yields null.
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

        private IConnectionClient GetOrCreateTcp(string parameter)
        {
            //Parse parameter
            IPEndPoint peerEp, localEp;
            int timeout;
            if (!ParseTcpClientParameter(parameter, out peerEp, out localEp, out timeout))
            {
                return null;
            }

            // A TCP client is reused when its peer endpoint matches and its local endpoint matches
            // too; a client without a local endpoint matches only a request without one. The
            // connect timeout plays no part, so a request that differs only in timeout gets the
            // earlier client with its original timeout.
            IConnectionClient client = _connectionClientList.FirstOrDefault(connClient =>
            {
                var client_tcp = connClient as TcpConnectionClient;

                if (client_tcp == null)
                {
                    return false;
                }

                if ((localEp == null) && (client_tcp.LocalEp == null))
                {
                    return client_tcp.PeerEp.Equals(peerEp);
                }
                else if (localEp != null && client_tcp.LocalEp != null)
                {
                    return (client_tcp.PeerEp.Equals(peerEp) && (client_tcp.LocalEp.Equals(localEp)));
                }
                return false;
            });

            // Only a miss creates a client, and that client joins the list so the next identical
            // request finds it.
            if (client == null)
            {
                return NewTcpConnectionClient(peerEp, localEp, timeout);
            }
            
            return client;
        }

        private IConnectionClient GetOrCreateBluetooth(string parameter)
        {
            BluetoothClientDesc desc = ParseBluetoothClientParameter(parameter);

            if (desc == null)
            {
                return null;
            }

            // Reuse is decided by BluetoothClientDesc.Equals, which compares all seven settings
            // including timeouts.
            IConnectionClient client = _connectionClientList.FirstOrDefault(connClient =>
            {
                var client_bluetooth = connClient as BluetoothConnectionClient;

                if (client_bluetooth == null)
                {
                    return false;
                }

                // Each Bluetooth client in this list was built from a description by
                // NewBluetoothConnectionClient, so Description is set here.
                return client_bluetooth.Description.Equals(desc);
            });

            if (client == null)
            {
                return NewBluetoothConnectionClient(desc);
            }

            return client;
        }

        private TcpConnectionClient NewTcpConnectionClient(IPEndPoint peerEp, IPEndPoint localEp, int connect_timeout)
        {
            TcpConnectionClient newClient = null;

            // A null local endpoint means the pack gave neither LocalIp nor LocalPort, so the
            // peer-only constructor is used.
            if (localEp == null)
            {
                newClient = new TcpConnectionClient(peerEp, connect_timeout);
            }
            else
            {
                newClient = new TcpConnectionClient(peerEp, localEp, connect_timeout);
            }

            _connectionClientList.Add(newClient);

            return newClient;
        }

        private BluetoothConnectionClient NewBluetoothConnectionClient(BluetoothClientDesc desc)
        {
            BluetoothConnectionClient newClient = null;

            // If construction throws, null is returned and nothing is added to the list.
            try
            {
               newClient = new BluetoothConnectionClient(desc);
            }
            catch(Exception)
            {
                return null;
            }

            _connectionClientList.Add(newClient);

            return newClient;
        }

        private bool ParseTcpClientParameter(string parameter, 
            out IPEndPoint peerEp, 
            out IPEndPoint localEp, 
            out int connect_timeout)
        {
            // Outputs are filled in stages, and the method returns false at the first problem,
            // leaving later outputs at null or 0.
            peerEp = null;
            localEp = null;
            connect_timeout = 0;
            ParameterPack pack = new ParameterPack();
            if (!pack.Parse(parameter))
            {
                return false;
            }

            // Missing keys fall back to empty strings and 0, which the checks below treat as
            // absent.
            string peer_ip_string = pack.GetEx(ParameterKeysTcp.PeerIp, "");
            string peer_hostname = pack.GetEx(ParameterKeysTcp.PeerHostname, "");
            int peer_port = pack.GetIntegerEx(ParameterKeysTcp.PeerPort, 0);
            connect_timeout = pack.GetIntegerEx(ParameterKeysTcp.ConnectTimeout, 0);

            // A zero port number is not allowed
            if (peer_port == 0)
            {
                return false;
            }

            IPAddress peer_ip = null;

            // PeerIp takes precedence, and PeerHostname is resolved only when no IP string is
            // given. The first address DNS returns is used: a host that resolves to an IPv6 and
            // then an IPv4 address yields the IPv6 one.
            if (peer_ip_string.Equals(""))
            {
                if (!peer_hostname.Equals(""))
                {
                    IPAddress[] ips = null;
                    try
                    {
                        ips = Dns.GetHostAddresses(peer_hostname);
                    }
                    catch (Exception)
                    {
                        return false;
                    }

                    if ((ips == null) || (ips.Length == 0))
                    {
                        return false;
                    }

                    peer_ip = ips[0];
                }
                else
                {
                    // Neither ip nor hostname is specified
                    return false;
                }
            }
            else
            {
                // An unparsable IP string fails the whole parse instead of falling back to the
                // hostname.
                try
                {
                    peer_ip = IPAddress.Parse(peer_ip_string);
                }
                catch (Exception)
                {
                    return false;
                }
            }
                        
            string local_ip_string = pack.GetEx(ParameterKeysTcp.LocalIp, "");
            int local_port = pack.GetIntegerEx(ParameterKeysTcp.LocalPort, 0);

            // A local endpoint is built when either LocalIp or LocalPort is present:
            // LocalPort=5000 alone gives IPAddress.Any on port 5000, while LocalIp alone gives
            // that address with port 0.
            if (local_ip_string.Equals("") && local_port == 0)
            {
                //Only peer address specified
                peerEp = new IPEndPoint(peer_ip, peer_port);
            }
            else
            {
                //Both peer and local specified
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
                        return false;
                    }
                }

                peerEp = new IPEndPoint(peer_ip, peer_port);
                localEp = new IPEndPoint(local_ip, local_port);
            }

            return true;
        }

        private BluetoothClientDesc ParseBluetoothClientParameter(string parameter)
        {
            // Address is the only required key; a pack with no entries, or with no Address, yields
            // null.
            ParameterPack pack = new ParameterPack(parameter);
            if (pack.Count == 0)
            {
                return null;
            }

            string address = pack.GetEx(ParameterKeysBluetooth.Address, "");
            if (address.Equals(""))
            {
                return null;
            }

            // Defaults are the SPP UUID constant, Insecure off, CheckBond on, RFSocket off and
            // both timeouts 0, which the client skips when setting stream timeouts.
            string uuid = pack.GetEx(ParameterKeysBluetooth.Uuid, BluetoothUUid.SPP_UUID);
            bool insecure = pack.GetBoolEx(ParameterKeysBluetooth.Insecure, false);
            bool check_bond = pack.GetBoolEx(ParameterKeysBluetooth.CheckBond, true);
            bool rf = pack.GetBoolEx(ParameterKeysBluetooth.RFSocket, false);
            int read_timeout =  pack.GetIntegerEx(ParameterKeysBluetooth.ReadTimout, 0);
            int write_timeout = pack.GetIntegerEx(ParameterKeysBluetooth.WriteTimout, 0);

            return new BluetoothClientDesc(address, uuid, insecure, check_bond, rf, read_timeout, write_timeout);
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
            // Disposes every client this factory handed out, including ones callers still hold.
            // The list reference is then set to null, so GetAll returns null from then on.
            foreach (IConnectionClient client in _connectionClientList)
            {
                client.Dispose();
            }
            _connectionClientList.Clear();
            _connectionClientList = null;
        }

        /// <summary>
        /// Cache searched by both GetOrCreate paths; entries are added only by the two New methods
        /// and removed only at disposal.
        /// </summary>
        private List<IConnectionClient> _connectionClientList = new List<IConnectionClient>();
    }
}
