// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.UnregisterClientFromSupervisor.
    /// </summary>
    [Request]
    internal class UnregisterClientFromSupervisor_Request : FieldRequest<UnregisterClientFromSupervisor_Request>
    {
        public UnregisterClientFromSupervisor_Request() : base(InterfaceId.Supervisor, FunctionId.UnregisterClientFromSupervisor)
        {
        }
    }

    /// <summary>
    /// Response of Supervisor.UnregisterClientFromSupervisor.
    /// </summary>
    [Response]
    internal class UnregisterClientFromSupervisor_Response : FieldResponse<UnregisterClientFromSupervisor_Response>
    {
        public UnregisterClientFromSupervisor_Response() : base(InterfaceId.Supervisor, FunctionId.UnregisterClientFromSupervisor)
        {
        }
    }
}
