/*
 * Provides a TCP client link and a holder for a listening endpoint. The client keeps the peer
 * endpoint and an optional local endpoint from construction. Each ConnectAsync first drops any
 * earlier socket and stream through Disconnect, then opens a new TcpClient. On success it keeps
 * that client and its NetworkStream, which Stream exposes until Disconnect or disposal. Connect
 * blocks until ConnectAsync finishes. The server class only holds its local endpoint.
 */
using System;
using System.IO;
using IPEndPoint = System.Net.IPEndPoint;
using System.Net.Sockets;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi.Communication;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Communication
{
    /// <summary>
    /// TCP/IP client link made by ConnectionClientFactory; the stream is usable once Connect succeeds.
    /// A zero timeout waits as long as the socket does.
    /// </summary>
    [Code(Developers.Null)]
    internal class TcpConnectionClient : DisposableObject, IConnectionClient
    {
        public TcpConnectionClient(IPEndPoint peerEp, int connectTimeout)
            : this(peerEp, null, connectTimeout)
        {
        }

        public TcpConnectionClient(IPEndPoint peerEp, IPEndPoint localEp, int connectTimeout)
        {
            PeerEp = peerEp ?? throw new ArgumentNullException(nameof(peerEp));
            LocalEp = localEp;
            _connectTimeout = connectTimeout;
        }

        public IPEndPoint PeerEp { get; private set; }

        public IPEndPoint LocalEp { get; private set; }

        public Stream Stream => _stream;

        public bool Connect()
        {
            return ConnectAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> ConnectAsync()
        {
            Disconnect();
            // Without a local endpoint, the socket takes the peer's address family; with one, the
            // TcpClient binds to that endpoint before connecting.
            var client = LocalEp == null ? new TcpClient(PeerEp.AddressFamily) : new TcpClient(LocalEp);
            try
            {
                var connect = client.ConnectAsync(PeerEp.Address, PeerEp.Port);
                // With a positive timeout, the connect races a delay; for example, 3000 gives up
                // after 3 s, disposes the client and returns false. A zero or negative timeout
                // skips the race.
                if (_connectTimeout > 0 && await Task.WhenAny(connect, Task.Delay(_connectTimeout)) != connect)
                {
                    client.Dispose();
                    return false;
                }
                // Awaiting rethrows a connect failure, and the catch turns it into false.
                await connect;
            }
            catch (Exception)
            {
                client.Dispose();
                return false;
            }
            // The fields are set only after success, so a failed attempt leaves the link
            // disconnected.
            _client = client;
            _stream = client.GetStream();
            return true;
        }

        public void Disconnect()
        {
            _stream?.Dispose();
            _client?.Dispose();
            _stream = null;
            _client = null;
        }

        protected override void ReleaseManagedResources()
        {
            Disconnect();
            base.ReleaseManagedResources();
        }

        private readonly int _connectTimeout;
        private TcpClient _client;
        private NetworkStream _stream;
    }

    /// <summary>
    /// TCP/IP listening end made by ConnectionServerFactory, found again by its local endpoint.
    /// </summary>
    [Code(Developers.Null)]
    internal class TcpConnectionServer : DisposableObject, IConnectionServer
    {
        public TcpConnectionServer(IPEndPoint localEp)
        {
            LocalEp = localEp ?? throw new ArgumentNullException(nameof(localEp));
        }

        public IPEndPoint LocalEp { get; private set; }
    }
}
