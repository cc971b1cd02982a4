// Wire layout derived from the callers in this assembly: the fields in the order listed.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.FileTransfer
{
    /// <summary>
    /// Request of FileTransfer.ListFiles.
    /// </summary>
    [Request]
    internal class ListFiles_Request : FieldRequest<ListFiles_Request>
    {
        /// <summary>
        /// The area is held in an EnumField. The Area setter changes its Value in place, while the
        /// full constructor replaces the field.
        /// </summary>
        private EnumField<FileArea> area = new EnumField<FileArea>();
        private TStringA folder = new TStringA();

        /// <summary>
        /// The InterfaceId and FunctionId passed to the base identify this message, and both
        /// constructors end up here through this().
        /// </summary>
        public ListFiles_Request() : base(InterfaceId.FileTransfer, FunctionId.ListFiles)
        {
        }

        public ListFiles_Request(FileArea area, TStringA folder) : this()
        {
            this.area = new EnumField<FileArea>(area);
            this.folder = folder;
        }

        public FileArea Area { get { return area.Value; } set { area.Value = value; } }

        public TStringA Folder { get { return folder; } set { folder = value; } }

        /// <summary>
        /// Built anew on every access from the current field references, so a Folder assigned
        /// through the setter is what gets sent. Area goes out before folder.
        /// </summary>
        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { area, folder };
    }

    /// <summary>
    /// Response of FileTransfer.ListFiles.
    /// </summary>
    [Response]
    internal class ListFiles_Response : FieldResponse<ListFiles_Response>
    {
        private TArray<TStringA> files = new TArray<TStringA>();

        public ListFiles_Response() : base(InterfaceId.FileTransfer, FunctionId.ListFiles)
        {
        }

        /// <summary>
        /// Converts between the TArray field and a plain array by explicit cast on each get and
        /// set.
        /// </summary>
        public TStringA[] Files { get { return (TStringA[])files; } set { files = (TArray<TStringA>)value; } }

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { files };
    }
}
