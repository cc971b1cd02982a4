/* Generated File. Do not modify. */

namespace Brimeto.Core.SupervisorManagement
{
    // MetaEnumInternal
    internal enum PinPukStatus : byte
    {
        /// <summary>
        /// Invalid = 0 is the unset value. PinLocked and PukLocked are separate lock states.
        /// </summary>
        Invalid = 0,
        ServiceUnlocked = 1,
        Disabled = 2,
        Unlocked = 3,
        PinLocked = 4,
        PukLocked = 5
    }
}
