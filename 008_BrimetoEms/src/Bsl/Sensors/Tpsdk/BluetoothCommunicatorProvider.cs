/*
 * Supplies a Bluetooth communicator, creating it only once an address is given and then announcing
 * it through CommunicatorReady.
 */
namespace Brimeto.Ems.Bsl.Sensors.Tpsdk {
    using System;
    using Brimeto.Ems.Cross;
    using Brimeto.Ssi.Connection;

    [Code(Developers.Cyclone)]
    internal class BluetoothCommunicatorProvider : ICommunicatorProvider {
        BluetoothCommunicator _communicator;

        public BluetoothCommunicatorProvider() {
        }

        public EventHandler<CommunicatorArgs> CommunicatorReady { get;set; }

        protected virtual void OnCommunicatorReady(CommunicatorArgs e) {
            // Copying the delegate to a local keeps the null check and the call on the same value.
            var handler = CommunicatorReady;

            if (handler != null) {
                handler(this, e);
            }
        }

        public ICommunicator Communicator {
            get {
                // Null until IntializeCommunicator has been called.
                return _communicator;
            }
        }

        public ConnectionType ConnectionType {
            get {
                return ConnectionType.BluetoothConnection;
            }
        }

        /// <summary>
        /// Each call replaces the communicator with a new one for the address and raises
        /// CommunicatorReady synchronously.
        /// </summary>
        public void IntializeCommunicator(string address) {
            _communicator = new BluetoothCommunicator(address);
            OnCommunicatorReady(new CommunicatorArgs(_communicator));
        }
    }
}
