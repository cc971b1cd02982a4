// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.RegisterClientToSupervisor2.
    /// </summary>
    [Request]
    internal class RegisterClientToSupervisor2_Request : FieldRequest<RegisterClientToSupervisor2_Request>
    {
        /// <summary>
        /// Unlike RegisterClientToSupervisor, whose request holds only a name, this request puts
        /// two TU32 values, flags then parameter, ahead of the name.
        /// </summary>
        private TU32 flags = new TU32();
        private TU32 parameter = new TU32();
        private TStringA name = new TStringA();

        public RegisterClientToSupervisor2_Request() : base(InterfaceId.Supervisor, FunctionId.RegisterClientToSupervisor2)
        {
        }

        /// <summary>
        /// The arguments come in the same order as Fields: flags, parameter, name; each one
        /// replaces the fresh object its field started with.
        /// </summary>
        public RegisterClientToSupervisor2_Request(TU32 flags, TU32 parameter, TStringA name) : this()
        {
            this.flags = flags;
            this.parameter = parameter;
            this.name = name;
        }

        public TU32 Flags { get { return flags; } set { flags = value; } }

        public TU32 Parameter { get { return parameter; } set { parameter = value; } }

        public TStringA Name { get { return name; } set { name = value; } }

        /// <summary>
        /// Fields lists name last, so any entry added before it would shift where the name sits in
        /// the message.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { flags, parameter, name };
    }

    /// <summary>
    /// Response of Supervisor.RegisterClientToSupervisor2.
    /// </summary>
    [Response]
    internal class RegisterClientToSupervisor2_Response : FieldResponse<RegisterClientToSupervisor2_Response>
    {
        /// <summary>
        /// The reply is a DeviceInstance, where the first version's reply is the single TU32
        /// supervisorSerial.
        /// </summary>
        private DeviceInstance supervisorInstance = new DeviceInstance();

        public RegisterClientToSupervisor2_Response() : base(InterfaceId.Supervisor, FunctionId.RegisterClientToSupervisor2)
        {
        }

        /// <summary>
        /// The setter replaces the whole DeviceInstance object held by the response.
        /// </summary>
        public DeviceInstance SupervisorInstance { get { return supervisorInstance; } set { supervisorInstance = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { supervisorInstance };
    }
}
