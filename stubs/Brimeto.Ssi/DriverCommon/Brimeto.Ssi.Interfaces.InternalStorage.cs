// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces: the error an instrument
// reports when its storage card cannot take the data.
namespace Brimeto.Ssi.Interfaces
{
    /// <summary>The storage card is missing, write-protected, unreadable or full.</summary>
    public class InternalStorageException : SsiException
    {
        public InternalStorageException(bool notPresent, bool notWritable, bool fileSystemNotSupported, bool notEnoughSpace)
            : base(string.Format("Internal storage: present {0}, writable {1}, file system supported {2}, enough space {3}.",
                !notPresent, !notWritable, !fileSystemNotSupported, !notEnoughSpace))
        {
            NotPresent = notPresent;
            NotWritable = notWritable;
            FileSystemNotSupported = fileSystemNotSupported;
            NotEnoughSpace = notEnoughSpace;
        }

        public bool NotPresent { get; private set; }

        public bool NotWritable { get; private set; }

        public bool FileSystemNotSupported { get; private set; }

        public bool NotEnoughSpace { get; private set; }
    }
}
