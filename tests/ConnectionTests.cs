/*
 * Checks connection clients against local peers. The first test opens a loopback TCP listener,
 * asks ConnectionClientFactory for a TCP client to it, sends three bytes and checks that the same
 * parameters give back the same client. The second test checks that a host name that cannot
 * resolve yields no client. The third test builds the vision UDP communicator by reflection and
 * records its state-change events across Connect and Disconnect.
 */
using System;
using System.Globalization;
using IPAddress = System.Net.IPAddress;
using IPEndPoint = System.Net.IPEndPoint;
using System.Net.Sockets;
using Brimeto.Ems.Bsi.Communication;
using Brimeto.Ems.Bsl.Communication;
using Brimeto.Ems.Cross.Types;
using Xunit;

namespace Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void TcpClientFromTheFactoryCarriesDataAndIsReusedForTheSamePeer()
        {
            // Port 0 lets the operating system choose a free port. LocalEndpoint reports the
            // chosen port only after Start, so the pack reads it after that call.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var pack = new ParameterPack();
                pack.Add(ParameterKeysTcp.PeerIp, IPAddress.Loopback.ToString());
                pack.Add(ParameterKeysTcp.PeerPort, ((IPEndPoint)listener.LocalEndpoint).Port.ToString(CultureInfo.InvariantCulture));
                using (var factory = new ConnectionClientFactory())
                {
                    var client = factory.GetOrCreate(ConnectionType.TcpIp, pack.ToString());

                    // Connect can succeed before AcceptTcpClient runs, because the listener queues
                    // the pending connection.
                    Assert.True(client.Connect());
                    using (var peer = listener.AcceptTcpClient())
                    {
                        client.Stream.Write(new byte[] { 1, 2, 3 }, 0, 3);
                        var received = new byte[3];
                        // The test expects all three bytes to arrive in one Read.
                        Assert.Equal(3, peer.GetStream().Read(received, 0, 3));
                        Assert.Equal(new byte[] { 1, 2, 3 }, received);
                    }
                    // The same connection type and the same pack text must return the very
                    // instance created above.
                    Assert.Same(client, factory.GetOrCreate(ConnectionType.TcpIp, pack.ToString()));
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void TcpClientForACasterNameThatDoesNotResolve_IsNull()
        {
            var pack = new ParameterPack();
            // The .invalid top-level domain is reserved and never resolves, so this test does not
            // depend on what DNS holds.
            pack.Add(ParameterKeysTcp.PeerHostname, "no-such-caster.invalid");
            pack.Add(ParameterKeysTcp.PeerPort, "2101");
            using (var factory = new ConnectionClientFactory())
            {
                Assert.Null(factory.GetOrCreate(ConnectionType.TcpIp, pack.ToString()));
            }
        }

        [Fact]
        public void VisionUdpCommunicatorReportsConnectedOnConnectAndDisconnectedOnDisconnect()
        {
            // Passing true makes GetType throw when the type is missing, instead of returning
            // null.
            var type = typeof(Brimeto.Ssi.DriverProxy.Vision.Bridge.Features.Vision.SsiVision).Assembly.GetType("CaptureParameters.UdpCommunicator", true);
            var communicator = (Brimeto.Ssi.Connection.ICommunicator)Activator.CreateInstance(type, nonPublic: true);
            var states = new System.Collections.Generic.List<Brimeto.Ssi.Connection.ConnectionState>();
            communicator.ConnectionStateChanged += (sender, e) => states.Add(e.ConnectionState);
            type.GetProperty("Port").SetValue(communicator, 0);

            Assert.True(communicator.Connect());
            Assert.Equal(Brimeto.Ssi.Connection.ConnectionState.Connected, communicator.ConnectionState);
            Assert.True(communicator.Disconnect());
            // The handler appends every change in order, so this requires exactly one Connected
            // event followed by one Disconnected event.
            Assert.Equal(new[] { Brimeto.Ssi.Connection.ConnectionState.Connected, Brimeto.Ssi.Connection.ConnectionState.Disconnected }, states);
        }
    }
}
