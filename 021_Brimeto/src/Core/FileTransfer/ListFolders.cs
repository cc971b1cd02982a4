// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.FileTransfer
{
    /// <summary>
    /// Request of FileTransfer.ListFolders.
    /// </summary>
    [Request]
    internal class ListFolders_Request : FieldRequest<ListFolders_Request>
    {
        /// <summary>
        /// Area wraps this EnumField. Setting Area updates its Value, whereas the two-argument
        /// constructor swaps in a new EnumField.
        /// </summary>
        private EnumField<FileArea> area = new EnumField<FileArea>();
        private TStringA folder = new TStringA();

        public ListFolders_Request() : base(InterfaceId.FileTransfer, FunctionId.ListFolders)
        {
        }

        /// <summary>
        /// Chains to the default constructor first, so the FileTransfer and ListFolders ids are set
        /// before the fields are filled.
        /// </summary>
        public ListFolders_Request(FileArea area, TStringA folder) : this()
        {
            this.area = new EnumField<FileArea>(area);
            this.folder = folder;
        }

        public FileArea Area { get { return area.Value; } set { area.Value = value; } }

        public TStringA Folder { get { return folder; } set { folder = value; } }

        /// <summary>
        /// Returns a fresh array on each call, reading the field references as they are at that
        /// moment. The order area, then folder, is the order on the wire.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { area, folder };
    }

    /// <summary>
    /// Response of FileTransfer.ListFolders.
    /// </summary>
    [Response]
    internal class ListFolders_Response : FieldResponse<ListFolders_Response>
    {
        private TArray<TStringA> folders = new TArray<TStringA>();

        public ListFolders_Response() : base(InterfaceId.FileTransfer, FunctionId.ListFolders)
        {
        }

        /// <summary>
        /// Each get and set goes through an explicit cast between TArray&lt;TStringA&gt; and
        /// TStringA[].
        /// </summary>
        public TStringA[] Folders { get { return (TStringA[])folders; } set { folders = (TArray<TStringA>)value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { folders };
    }
}
