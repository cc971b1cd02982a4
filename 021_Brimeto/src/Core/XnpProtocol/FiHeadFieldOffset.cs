/* Generated File. Do not modify. */

namespace Brimeto.Core.XnpProtocol
{
    // MetaEnumInternal
    internal enum FiHeadFieldOffset : uint
    {
        InterfaceId = 0,
        MessageType = 1,
        MessageId = 2,
        /// <summary>
        /// Timeout takes positions 3 and 4, since CommandHandle starts at 5; Data begins after an
        /// 8-position header.
        /// </summary>
        Timeout = 3,
        CommandHandle = 5,
        RequestStatus = 6,
        DataOffset = 7,
        Data = 8
    }
}
