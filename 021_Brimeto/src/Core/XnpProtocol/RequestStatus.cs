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
        XnpClientError = 14,
        /// <summary>
        /// Statuses the client itself gives, for failures on its side of the link. The device
        /// does not send them; their values are placed apart from the device's.
        /// </summary>
        FailDefault = 0xF0,
        Unknown = 0xF1,
        Error = 0xF2,
        GeneralFailure = 0xF3,
        InterfaceErrors = 0xF4,
        TransmissionError = 0xF5,
        XnpError = 0xF6,
        Canceled = 0xF7,
        InternalError = 0xF8
    }
}
