using System;

namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// Describes one file stored on the receiver; Size is unsigned, so it cannot be negative.
    /// </summary>
    [Cross.Code(Cross.Developers.Joshua)]
    public class ReceiverFileInfo
    {
        /// <summary>
        /// get or set the create date
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// get or set the file name
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// get or set the size of the file
        /// </summary>
        public uint Size { get; set; }

        /// <summary>
        /// get or set the bytes of the file the receiver holds
        /// </summary>
        public long BytesAvailable { get; set; }
    }
}
