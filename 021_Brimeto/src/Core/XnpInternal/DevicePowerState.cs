/* Generated File. Do not modify. */

namespace Brimeto.Core.XnpInternal
{
    // MetaEnumInternal
    internal enum DevicePowerState : byte
    {
        /// <summary>
        /// Code 3 is not assigned. Standby is 4 and Run is 6, which differ from StateId (PowerSave
        /// is 4, Run is 6, Idle is 254).
        /// </summary>
        None = 0,
        Off = 1,
        Boot = 2,
        Standby = 4,
        Configure = 5,
        Run = 6,
        Service = 7,
        Bootloader = 8,
        Update = 9
    }
}
