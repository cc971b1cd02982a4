/* Generated File. Do not modify. */

namespace Brimeto.Core.Error
{
    // MetaEnumInternal
    internal enum CriticalExceptionErrorCode : byte
    {
        /// <summary>
        /// The codes used when RequestStatus is CriticialExepctionError. Zero means none.
        /// </summary>
        None = 0,
        OutOfMemory = 1,
        NullPointer = 2,
        DivisionByZero = 3
    }
}
