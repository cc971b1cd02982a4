namespace Brimeto.Ems.Bsl.Sensors.Tpsdk {
    using System;
    using Brimeto.Ems.Cross;
    using Brimeto.Ssi.Connection;

    /// <summary>
    /// Makes the communicator for one kind of connection to an instrument: IntializeCommunicator
    /// builds it for an address and raises CommunicatorReady with it.
    /// </summary>
    [Code(Developers.Cyclone)]
    public interface ICommunicatorProvider {
        EventHandler<CommunicatorArgs> CommunicatorReady { get; set; }

        ICommunicator Communicator { get; }

        ConnectionType ConnectionType { get; }

        void IntializeCommunicator(string address);
    }
}
