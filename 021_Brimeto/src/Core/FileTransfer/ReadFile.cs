// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.FileTransfer
{
    /// <summary>
    /// Request of FileTransfer.ReadFile.
    /// </summary>
    [Request]
    internal class ReadFile_Request : FieldRequest<ReadFile_Request>
    {
        /// <summary>
        /// The constructor takes its arguments in the same order that Fields sends them: count,
        /// area, fileName, offset.
        /// </summary>
        private TU32 count = new TU32();
        private EnumField<FileArea> area = new EnumField<FileArea>();
        private TStringA fileName = new TStringA();
        private TU32 offset = new TU32();

        public ReadFile_Request() : base(InterfaceId.FileTransfer, FunctionId.ReadFile)
        {
        }

        /// <summary>
        /// Only area is wrapped in a new EnumField; the other arguments are assigned to the fields
        /// directly.
        /// </summary>
        public ReadFile_Request(TU32 count, FileArea area, TStringA fileName, TU32 offset) : this()
        {
            this.count = count;
            this.area = new EnumField<FileArea>(area);
            this.fileName = fileName;
            this.offset = offset;
        }

        public TU32 Count { get { return count; } set { count = value; } }

        /// <summary>
        /// Reads and writes the Value of the area EnumField, so the field object itself is kept.
        /// </summary>
        public FileArea Area { get { return area.Value; } set { area.Value = value; } }

        public TStringA FileName { get { return fileName; } set { fileName = value; } }

        public TU32 Offset { get { return offset; } set { offset = value; } }

        /// <summary>
        /// Changing the order of this array changes the request layout. Each access builds a new
        /// array from the current fields.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { count, area, fileName, offset };
    }

    /// <summary>
    /// Response of FileTransfer.ReadFile.
    /// </summary>
    [Response]
    internal class ReadFile_Response : FieldResponse<ReadFile_Response>
    {
        private TU32 count = new TU32();
        private TBlob buffer = new TBlob();

        /// <summary>
        /// There is only a parameterless constructor, so values are set through Count and Buffer.
        /// </summary>
        public ReadFile_Response() : base(InterfaceId.FileTransfer, FunctionId.ReadFile)
        {
        }

        public TU32 Count { get { return count; } set { count = value; } }

        public TBlob Buffer { get { return buffer; } set { buffer = value; } }

        /// <summary>
        /// Count comes before buffer on the wire, taking the same leading position that count has
        /// in the request.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { count, buffer };
    }
}
