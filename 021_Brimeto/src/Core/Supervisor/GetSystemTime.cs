// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.GetSystemTime.
    /// </summary>
    [Request]
    internal class GetSystemTime_Request : FieldRequest<GetSystemTime_Request>
    {
        public GetSystemTime_Request() : base(InterfaceId.Supervisor, FunctionId.GetSystemTime)
        {
        }
    }

    /// <summary>
    /// Response of Supervisor.GetSystemTime.
    /// </summary>
    [Response]
    internal class GetSystemTime_Response : FieldResponse<GetSystemTime_Response>
    {
        private TSyncTime systemTime = new TSyncTime();

        public GetSystemTime_Response() : base(InterfaceId.Supervisor, FunctionId.GetSystemTime)
        {
        }

        public TSyncTime SystemTime { get { return systemTime; } set { systemTime = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { systemTime };
    }
}
