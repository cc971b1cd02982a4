// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Request of Supervisor.GetInstrumentInfo.
    /// </summary>
    [Request]
    internal class GetInstrumentInfo_Request : FieldRequest<GetInstrumentInfo_Request>
    {
        /// <summary>
        /// The request has no fields and no Fields override of its own; the Supervisor and
        /// GetInstrumentInfo ids are all it sets.
        /// </summary>
        public GetInstrumentInfo_Request() : base(InterfaceId.Supervisor, FunctionId.GetInstrumentInfo)
        {
        }
    }

    /// <summary>
    /// Response of Supervisor.GetInstrumentInfo.
    /// </summary>
    [Response]
    internal class GetInstrumentInfo_Response : FieldResponse<GetInstrumentInfo_Response>
    {
        /// <summary>
        /// The five response fields are declared in the same order that Fields serializes them.
        /// </summary>
        private TStringA instrumentName = new TStringA();
        private TStringA modelName = new TStringA();
        private TU16 modelNumber = new TU16();
        private TU32 serialNumber = new TU32();
        private TStringA firmwareVersion = new TStringA();

        public GetInstrumentInfo_Response() : base(InterfaceId.Supervisor, FunctionId.GetInstrumentInfo)
        {
        }

        /// <summary>
        /// Every property returns and replaces the field instance directly, and none of them wraps
        /// or converts.
        /// </summary>
        public TStringA InstrumentName { get { return instrumentName; } set { instrumentName = value; } }

        public TStringA ModelName { get { return modelName; } set { modelName = value; } }

        public TU16 ModelNumber { get { return modelNumber; } set { modelNumber = value; } }

        public TU32 SerialNumber { get { return serialNumber; } set { serialNumber = value; } }

        public TStringA FirmwareVersion { get { return firmwareVersion; } set { firmwareVersion = value; } }

        /// <summary>
        /// Sends instrumentName, modelName, modelNumber, serialNumber, firmwareVersion in that
        /// order. The array is rebuilt from the current fields on every access, so moving an entry
        /// changes the response layout.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { instrumentName, modelName, modelNumber, serialNumber, firmwareVersion };
    }
}
