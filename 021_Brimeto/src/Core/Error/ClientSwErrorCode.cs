/* Generated File. Do not modify. */

namespace Brimeto.Core.Error
{
    // MetaEnumInternal
    internal enum ClientSwErrorCode : byte
    {
        /// <summary>
        /// The codes used when RequestStatus is ClientSoftwareError. None = 0 means no error.
        /// </summary>
        None = 0,
        UnspecifiedError = 1,
        InvalidParameter = 2,
        NotImplemented = 3,
        Exception = 4,
        OutOfMemory = 5
    }
}
