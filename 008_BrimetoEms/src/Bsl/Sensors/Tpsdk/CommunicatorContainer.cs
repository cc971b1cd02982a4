/*
 * Base for a process-wide factory of communicator providers, reached through the static Instance,
 * which stays null until a subclass assigns it.
 */
namespace Brimeto.Ems.Bsl.Sensors.Tpsdk {
    using Brimeto.Ems.Cross;
    using Brimeto.Ssi.Connection;

    [Code(Developers.Cyclone)]
    public abstract class CommunicatorContainer {
        public static CommunicatorContainer Instance;

        public abstract ICommunicatorProvider CreateCommunicatorProvider(ConnectionType connectionType);
    }
}
