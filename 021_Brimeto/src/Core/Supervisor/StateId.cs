/* Generated File. Do not modify. */

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    internal enum StateId : byte
    {
        /// <summary>
        /// The numbering has gaps (5 and 8 are missing), and Idle is 254. These values differ from
        /// DevicePowerState, so do not cast between the two enums.
        /// </summary>
        None = 0,
        Off = 1,
        Boot = 2,
        Configure = 3,
        PowerSave = 4,
        Run = 6,
        Service = 7,
        Update = 9,
        Idle = 254
    }
}
