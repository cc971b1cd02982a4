/* Generated File. Do not modify. */
using System;

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    [Flags ]
    internal enum ClientRegisterErrorFlags : byte
    {
        /// <summary>
        /// Each flag is its own bit, so several reasons combine; SameName|PinLocked, for example,
        /// is 2+32=34.
        /// </summary>
        None = 0,
        AlreadyRegistered = 1,
        SameName = 2,
        SameAddess = 4,
        Unlocked = 8,
        PinPukEnabled = 16,
        PinLocked = 32,
        PukLocked = 64
    }
}
