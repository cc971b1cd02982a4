/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum ServerEventReason : uint
    {
        /// <summary>
        /// Only one reason is defined, and it starts at 1.
        /// </summary>
        CapabilitiesChanged = 1
    }
}
