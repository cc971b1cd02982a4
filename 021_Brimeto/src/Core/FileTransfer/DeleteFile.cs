// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.FileTransfer
{
    /// <summary>
    /// Request of FileTransfer.DeleteFile.
    /// </summary>
    [Request]
    internal class DeleteFile_Request : FieldRequest<DeleteFile_Request>
    {
        /// <summary>
        /// Written at the width of FileArea's underlying type, before the file name.
        /// </summary>
        private EnumField<FileArea> area = new EnumField<FileArea>();
        private TStringA fileName = new TStringA();

        public DeleteFile_Request() : base(InterfaceId.FileTransfer, FunctionId.DeleteFile)
        {
        }

        /// <summary>
        /// Chains to this() so the interface and function ids are set before the fields are
        /// replaced.
        /// </summary>
        public DeleteFile_Request(FileArea area, TStringA fileName) : this()
        {
            this.area = new EnumField<FileArea>(area);
            this.fileName = fileName;
        }

        public FileArea Area { get { return area.Value; } set { area.Value = value; } }

        public TStringA FileName { get { return fileName; } set { fileName = value; } }

        /// <summary>
        /// Rebuilt on each call from the current fields, so a FileName set later is still written;
        /// this order is the wire order.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { area, fileName };
    }

    /// <summary>
    /// Response of FileTransfer.DeleteFile.
    /// </summary>
    [Response]
    internal class DeleteFile_Response : FieldResponse<DeleteFile_Response>
    {
        /// <summary>
        /// With no fields listed, parsing reads no bytes and marks the response Complete.
        /// </summary>
        public DeleteFile_Response() : base(InterfaceId.FileTransfer, FunctionId.DeleteFile)
        {
        }
    }
}
