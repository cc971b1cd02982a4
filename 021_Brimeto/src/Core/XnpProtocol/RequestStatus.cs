/* Generated File. Do not modify. */

namespace Brimeto.Core.XnpProtocol
{
    // MetaEnumInternal
    internal enum RequestStatus : byte
    {
        /// <summary>
        /// Ok = 0 is success. Several failures have a detail enum: for example ProtocolError goes
        /// with ProtocolErrorCode and RuntimeError with RuntimeErrorCode.
        /// </summary>
        Ok = 0,
        Failed = 1,
        Busy = 2,
        Aborted = 3,
        Timeout = 4,
        ProtocolError = 5,
        HardwareError = 6,
        RuntimeError = 7,
        PermanentHardwareError = 8,
        CriticialExepctionError = 9,
        ClientSoftwareError = 10,
        CapabilityError = 11,
        FunctionError = 12,
        LinkDown = 13,
        XnpClientError = 14
    }
}
