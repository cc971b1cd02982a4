/* Generated File. Do not modify. */

namespace Brimeto.Core.XnpProtocol
{
    // MetaEnumInternal
    internal enum XnpHeadFieldOffset : byte
    {
        CoreVersion = 0,
        Type = 1,
        /// <summary>
        /// The gaps give the field widths: addresses, size and counter take 2 each, Checksum takes
        /// 4, and Data starts at 14.
        /// </summary>
        ToAddress = 2,
        FromAddress = 4,
        PackageSize = 6,
        Counter = 8,
        Checksum = 10,
        Data = 14
    }
}
