/*
 * Supplies a TCP communicator whose peer is read from a comma-separated parameter string, and
 * announces it through CommunicatorReady.
 */
namespace Brimeto.Ems.Bsl.Sensors.Tpsdk {
    using System;
    using System.Globalization;
    using Brimeto.Ems.Cross;
    using Brimeto.Ssi.Connection;

    [Code(Developers.Cyclone)]
    internal class TCPCommunicatorProvider : ICommunicatorProvider {
        TCPCommunicator _communicator;

        public TCPCommunicatorProvider() {
            // Makes Communicator non-null before IntializeCommunicator runs, which replaces it.
            _communicator = new TCPCommunicator();
        }
        public EventHandler<CommunicatorArgs> CommunicatorReady { get;set; }

        protected virtual void OnCommunicatorReady(CommunicatorArgs e) {
            var handler = CommunicatorReady;

            if (handler != null) {
                handler(this, e);
            }
        }

        public ICommunicator Communicator {
            get {
                return _communicator;
            }
        }

        public ConnectionType ConnectionType {
            get {
                return ConnectionType.TcpIpConnection;
            }
        }

        public void IntializeCommunicator(String parameters) {

            _communicator = new TCPCommunicator();

            // A blank string skips parsing, so the new communicator keeps IpAddress null and Port
            // 0.
            if (parameters.Trim().Length > 0) {

                // Expects "host,port": "host, 8080" gives IpAddress "host" and Port 8080. A port
                // that does not parse as an integer becomes 0, and any fields after the second are
                // ignored.
                String[] param_array = parameters.Split(new char[] { ',' });

                if (param_array.Length > 0) {
                    _communicator.IpAddress = param_array[0].Trim();
                }

                if (param_array.Length > 1) {
                    Int32 port = 0;
                    if (int.TryParse(param_array[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out port))
                        _communicator.Port = port;
                    else
                        _communicator.Port = 0;
                }
            }

            OnCommunicatorReady(new CommunicatorArgs(_communicator));
        }
    }
}
