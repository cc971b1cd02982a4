/* Generated File. Do not modify. */

namespace Brimeto.Core.XnpProtocol
{
    // MetaEnumInternal
    internal enum TcpCmdMessage : byte
    {
        /// <summary>
        /// Control message codes. LinkOk = 63 and LinkMissing = 127 are set apart from the
        /// handshake codes 1–6.
        /// </summary>
        WhoAreYou = 1,
        Goodbye = 2,
        Negotiate = 3,
        Agree = 4,
        InvalidToken = 5,
        Greet = 6,
        LinkOk = 63,
        LinkMissing = 127
    }
}
