// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.RegisterClientToSupervisor.
    /// </summary>
    [Request]
    internal class RegisterClientToSupervisor_Request : FieldRequest<RegisterClientToSupervisor_Request>
    {
        /// <summary>
        /// This is the request's only field; the parameterless constructor leaves it as a fresh
        /// TStringA until Name or the one-argument constructor sets it.
        /// </summary>
        private TStringA name = new TStringA();

        public RegisterClientToSupervisor_Request() : base(InterfaceId.Supervisor, FunctionId.RegisterClientToSupervisor)
        {
        }

        /// <summary>
        /// Calls this() first so the base receives the interface and function ids, then stores the
        /// caller's name in place of the initial one.
        /// </summary>
        public RegisterClientToSupervisor_Request(TStringA name) : this()
        {
            this.name = name;
        }

        public TStringA Name { get { return name; } set { name = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { name };
    }

    /// <summary>
    /// Response of Supervisor.RegisterClientToSupervisor.
    /// </summary>
    [Response]
    internal class RegisterClientToSupervisor_Response : FieldResponse<RegisterClientToSupervisor_Response>
    {
        /// <summary>
        /// The response body is this single value, whereas RegisterClientToSupervisor2 answers with
        /// a DeviceInstance.
        /// </summary>
        private TU32 supervisorSerial = new TU32();

        public RegisterClientToSupervisor_Response() : base(InterfaceId.Supervisor, FunctionId.RegisterClientToSupervisor)
        {
        }

        /// <summary>
        /// Setting SupervisorSerial replaces the field object, and Fields, rebuilt on each read,
        /// returns the new one.
        /// </summary>
        public TU32 SupervisorSerial { get { return supervisorSerial; } set { supervisorSerial = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { supervisorSerial };
    }
}
