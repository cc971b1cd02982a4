/* Generated File. Do not modify. */

namespace Brimeto.Core.Battery
{
    // MetaEnumInternal
    internal enum Ac : uint
    {
        /// <summary>
        /// Wire values of the AC power state. UnknownAcPower is 255 rather than the next free
        /// number, so new states can go between 2 and 254.
        /// </summary>
        Offline = 0,
        Online = 1,
        BackupPower = 2,
        UnknownAcPower = 255
    }
}
