/*
 * Event data carrying the communicator that a provider has just created, passed to
 * CommunicatorReady handlers.
 */
namespace Brimeto.Ems.Bsl.Sensors.Tpsdk {
    using System;
    using Brimeto.Ems.Cross;
    using Brimeto.Ssi.Connection;

    [Code(Developers.Cyclone)]
    public class CommunicatorArgs : EventArgs {
        public CommunicatorArgs(ICommunicator communicator) {
            Communicator = communicator;
        }

        public ICommunicator Communicator { get; private set; }
    }

}
