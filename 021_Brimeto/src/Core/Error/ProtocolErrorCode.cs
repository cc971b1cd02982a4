/* Generated File. Do not modify. */

namespace Brimeto.Core.Error
{
    // MetaEnumInternal
    internal enum ProtocolErrorCode : byte
    {
        /// <summary>
        /// None (0) means no protocol error; the other byte codes run from 1 to 32.
        /// </summary>
        None = 0,
        Failed = 1,
        Timeout = 2,
        Checksum = 3,
        AccessDenied = 4,
        UnknownInterface = 5,
        UnknownFunction = 6,
        FunctionNotSupported = 7,
        ParameterNotSupported = 8,
        /// <summary>
        /// No code takes 9: the values jump from ParameterNotSupported (8) to ParameterOutOfRange
        /// (10).
        /// </summary>
        ParameterOutOfRange = 10,
        InvalidParameterCombination = 11,
        DeviceNotRegistered = 12,
        DeviceAlreadyRegistered = 13,
        RegistrationAborted = 14,
        ActorNotRegistered = 15,
        WrongCounter = 16,
        ResponseUnpackFailed = 17,
        UnknownMessageType = 18,
        InvalidDataOffset = 19,
        StateNotSupported = 20,
        IllegalStateChange = 21,
        UpdatingInstrumentLocked = 22,
        SessionAlreadyCreated = 23,
        SessionDoesNotExist = 24,
        /// <summary>
        /// Codes 25–28 cover the access lock, the unlock key, the PUK and the PIN/PUK lock.
        /// </summary>
        InstrumentAccessLocked = 25,
        InvalidUnlockKey = 26,
        InvalidPukCode = 27,
        InstrumentPinPukLocked = 28,
        /// <summary>
        /// Codes 29–32 share the LowestAllowedFwVersion prefix with Supervisor functions 47 and 48.
        /// </summary>
        LowestAllowedFwVersionFailure = 29,
        LowestAllowedFwVersionTagIsEmpty = 30,
        LowestAllowedFwVersionLowerThanCurrent = 31,
        LowestAllowedFwVersionTagNotAllowed = 32
    }
}
