/* Generated File. Do not modify. */
using System;

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    [Flags ]
    internal enum TraceMaskSupervisorChannel : uint
    {
        /// <summary>
        /// The flags take the low seven bits; Registrations|LowLevel, for example, is 1+4=5.
        /// </summary>
        None = 0,
        Registrations = 1,
        PowerStates = 2,
        LowLevel = 4,
        ExDebug1 = 8,
        ExDebug2 = 16,
        ExDebug3 = 32,
        ExDebug4 = 64
    }
}
