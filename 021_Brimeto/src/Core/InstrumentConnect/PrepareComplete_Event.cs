// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Core;
using Brimeto.Core.Supervisor;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.InstrumentConnect
{
    /// <summary>
    /// Event InstrumentConnect.PrepareComplete, raised by the instrument.
    /// </summary>
    [global::Brimeto.Types.DeviceEvent]
    internal class PrepareComplete_Event : FieldEvent<PrepareComplete_Event>
    {
        private TStringA clientId = new TStringA();
        private EnumField<StateId> currentState = new EnumField<StateId>();
        private TArray<DeviceHandlerInfo> devices = new TArray<DeviceHandlerInfo>();

        /// <summary>
        /// Passes an EventId, not a FunctionId, to the base along with
        /// InterfaceId.InstrumentConnect. There is no constructor that takes values, so they are
        /// set through the properties.
        /// </summary>
        public PrepareComplete_Event() : base(InterfaceId.InstrumentConnect, EventId.PrepareComplete)
        {
        }

        public TStringA ClientId { get { return clientId; } set { clientId = value; } }

        public StateId CurrentState { get { return currentState.Value; } set { currentState.Value = value; } }

        /// <summary>
        /// Converts between the TArray field and a DeviceHandlerInfo array by cast on each get and
        /// set.
        /// </summary>
        public DeviceHandlerInfo[] Devices { get { return (DeviceHandlerInfo[])devices; } set { devices = (TArray<DeviceHandlerInfo>)value; } }

        /// <summary>
        /// Sends clientId, currentState and devices, in that order. The array is rebuilt from the
        /// current field references on each access.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { clientId, currentState, devices };
    }
}
