/*
 * Holds the string keys for TCP and Bluetooth connection parameters, plus small value holders for
 * an IP address, an endpoint and a received UDP datagram. The holders store what they are given
 * without parsing or range checks.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Communication
{
    [Code(Developers.Joshua)]
    public class ParameterKeysTcp
    {
        public static readonly string LocalIp = "local_ip";
        public static readonly string LocalPort = "local_port";

        public static readonly string PeerIp = "peer_ip";
        public static readonly string PeerHostname = "peer_hosname";
        public static readonly string PeerPort = "peer_port";
        public static readonly string ConnectTimeout = "connect_timeout";
    }

    [Code(Developers.Joshua)]
    public class ParameterKeysBluetooth
    {
        public static readonly string ServerName = "server_name";
        public static readonly string Uuid = "uuid";
        public static readonly string Address = "address";
        public static readonly string Insecure = "insecure";
        public static readonly string CheckBond = "check_bond";
        public static readonly string RFSocket = "rf_socket";
        public static readonly string ReadTimout = "read_timeout";
        public static readonly string WriteTimout = "write_timeout";
    }

    /// <summary>
    /// Keeps the address as a string; it is not parsed, so any text, including null, is accepted.
    /// </summary>
    [Code(Developers.Joshua)]
    public class IPAddress
    {
        public IPAddress(string ip)
        {
            Ip = ip;
        }

        public string Ip { get; set; }
    }

    [Code(Developers.Joshua)]
    public class IPEndPoint
    {
        /// <summary>
        /// Port is stored as given, with no check against the 0–65535 range.
        /// </summary>
        public IPEndPoint(IPAddress ipAddress, int port)
        {
            IpAddress = ipAddress;
            Port = port;
        }

        public IPAddress IpAddress { get; set; }

        public int Port { get; set; }
    }

    [Code(Developers.Joshua)]
    public class UdpReceiveResult
    {
        /// <summary>
        /// The buffer reference is kept as passed, so later writes to the caller's array show
        /// through Buffer.
        /// </summary>
        public UdpReceiveResult(byte[] buffer, IPEndPoint remoteEndPoint)
        {
            Buffer = buffer;
            RemoteEndPoint = remoteEndPoint;
        }

        public byte[] Buffer { get; private set; }
        public IPEndPoint RemoteEndPoint { get; private set; }
    }
}
