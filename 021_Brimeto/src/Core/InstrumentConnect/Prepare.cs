// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Core;
using Brimeto.Core.Supervisor;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.InstrumentConnect
{
    /// <summary>
    /// Request of InstrumentConnect.Prepare.
    /// </summary>
    [Request]
    internal class Prepare_Request : FieldRequest<Prepare_Request>
    {
        private TStringA clientId = new TStringA();
        private TU32 subscriptions = new TU32();
        private EnumField<StateId> state = new EnumField<StateId>();
        private TU32 sessionTimeout = new TU32();
        /// <summary>
        /// Reservations are kept as a TArray so they serialize as one field. The array property
        /// converts by cast in each direction.
        /// </summary>
        private TArray<DeviceInstance> reservations = new TArray<DeviceInstance>();

        public Prepare_Request() : base(InterfaceId.InstrumentConnect, FunctionId.Prepare)
        {
        }

        /// <summary>
        /// Takes reservations as a plain DeviceInstance array and casts it to TArray. State is
        /// wrapped in a new EnumField, and the other values are stored directly.
        /// </summary>
        public Prepare_Request(TStringA clientId, TU32 subscriptions, StateId state, TU32 sessionTimeout, DeviceInstance[] reservations) : this()
        {
            this.clientId = clientId;
            this.subscriptions = subscriptions;
            this.state = new EnumField<StateId>(state);
            this.sessionTimeout = sessionTimeout;
            this.reservations = (TArray<DeviceInstance>)reservations;
        }

        public TStringA ClientId { get { return clientId; } set { clientId = value; } }

        public TU32 Subscriptions { get { return subscriptions; } set { subscriptions = value; } }

        /// <summary>
        /// State reads and writes the EnumField's Value; only the constructor replaces the
        /// EnumField itself.
        /// </summary>
        public StateId State { get { return state.Value; } set { state.Value = value; } }

        public TU32 SessionTimeout { get { return sessionTimeout; } set { sessionTimeout = value; } }

        public DeviceInstance[] Reservations { get { return (DeviceInstance[])reservations; } set { reservations = (TArray<DeviceInstance>)value; } }

        /// <summary>
        /// Sends five fields in the order clientId, subscriptions, state, sessionTimeout,
        /// reservations. A new array is made on each access, so changes made through the setters
        /// are picked up.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { clientId, subscriptions, state, sessionTimeout, reservations };
    }

    /// <summary>
    /// Response of InstrumentConnect.Prepare.
    /// </summary>
    [Response]
    internal class Prepare_Response : FieldResponse<Prepare_Response>
    {
        /// <summary>
        /// The response declares no fields and no Fields override of its own; only the
        /// InstrumentConnect and Prepare ids are set here.
        /// </summary>
        public Prepare_Response() : base(InterfaceId.InstrumentConnect, FunctionId.Prepare)
        {
        }
    }
}
