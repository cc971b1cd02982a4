/* Generated File. Do not modify. */

namespace Brimeto.Core.Error
{
    // MetaEnumInternal
    internal enum RuntimeErrorCode : byte
    {
        None = 0,
        ParameterOutOfRange = 1,
        NotImplemented = 2,
        /// <summary>
        /// OutOfMemory is 3 here, but 5 in ClientSwErrorCode and 1 in CriticalExceptionErrorCode,
        /// so codes from different enums must not be mixed.
        /// </summary>
        OutOfMemory = 3,
        UnknownException = 4,
        LostAngle = 5,
        NoConnection = 6,
        ServiceLogFull = 7,
        OneWireReadFailed = 8
    }
}
