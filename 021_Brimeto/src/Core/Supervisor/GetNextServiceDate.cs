// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.GetNextServiceDate.
    /// </summary>
    [Request]
    internal class GetNextServiceDate_Request : FieldRequest<GetNextServiceDate_Request>
    {
        public GetNextServiceDate_Request() : base(InterfaceId.Supervisor, FunctionId.GetNextServiceDate)
        {
        }
    }

    /// <summary>
    /// Response of Supervisor.GetNextServiceDate.
    /// </summary>
    [Response]
    internal class GetNextServiceDate_Response : FieldResponse<GetNextServiceDate_Response>
    {
        private TSyncTime nextServiceDate = new TSyncTime();

        public GetNextServiceDate_Response() : base(InterfaceId.Supervisor, FunctionId.GetNextServiceDate)
        {
        }

        public TSyncTime NextServiceDate { get { return nextServiceDate; } set { nextServiceDate = value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { nextServiceDate };
    }
}
