/*
 * Connects to a TCP peer given by IpAddress and Port, then sets stream timeouts once connected.
 */
namespace Brimeto.Ems.Bsl.Sensors.Tpsdk {
    using System;
    using Brimeto.Ems.Bsi.Communication;

    using Brimeto.Ems.Cross;
    using Brimeto.Ssi;
    using Brimeto.Ssi.Connection;
    using Brimeto.Ems.Cross.Types;
    using System.Globalization;

    [Code(Developers.Cyclone)]
    internal class TCPCommunicator : ConnectionCommunicator, ITCPCommunicator {
        public string IpAddress { get; set; }

        public int Port { get; set; }

        public TCPCommunicator() : base(Bsi.Communication.ConnectionType.Tcp) {
        }

        public override bool Connect() {
            Disconnect();
            // A null client from the factory makes the base Connect return false.
            ConnectionClient = ConnectionFactory.GetOrCreate(ConnectionType, MakeConnectParameters());
            var connected = false;

            try {
                connected = base.Connect();

                if (connected) {
                    // Read and write timeouts are 15000 milliseconds. If setting them throws, the
                    // error is logged, but the method still returns true because connected is
                    // already set.
                    ConnectionClient.Stream.ReadTimeout = 15000;
                    ConnectionClient.Stream.WriteTimeout = 15000;
                }
            } catch (Exception ex) {
                Log.Logger<TCPCommunicator>(this).Error("TCPCommunicator: {0}", ex.Message);
            }

            return connected;
        }

        private string MakeConnectParameters() {
            var parameterPack = new ParameterPack();
            parameterPack.Add(ParameterKeysTcp.PeerIp, IpAddress);
            parameterPack.Add(ParameterKeysTcp.PeerPort, Port.ToString(CultureInfo.InvariantCulture));
            // Port is formatted with invariant culture, and the connect timeout is passed as a
            // fixed string.
            parameterPack.Add(ParameterKeysTcp.ConnectTimeout, "3000");
            return parameterPack.ToString();
        }
    }
}
