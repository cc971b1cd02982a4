/* Generated File. Do not modify. */

namespace Brimeto.Core.XnpProtocol
{
    // MetaEnumInternal
    internal enum TcpMessageType : byte
    {
        /// <summary>
        /// Each type is a distinct bit (1, 2, 4, 8), although the enum is not marked Flags.
        /// </summary>
        Ctrl = 1,
        Udp = 2,
        Xnp = 4,
        Ascii = 8
    }
}
