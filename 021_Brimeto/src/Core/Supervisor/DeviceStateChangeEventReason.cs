/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum DeviceStateChangeEventReason : uint
    {
        /// <summary>
        /// Only one reason is defined, and it starts at 1.
        /// </summary>
        EnteredToState = 1
    }
}
