/* Generated File. Do not modify. */
using System;

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    [Flags ]
    internal enum SubscriptionFlag : byte
    {
        /// <summary>
        /// Unlike SubscriptionType, these are single bits that combine; all eight set gives 255.
        /// </summary>
        None = 0,
        Network = 1,
        Trace = 2,
        Log = 4,
        DeviceStateChange = 8,
        Server = 16,
        StateChange = 32,
        Session = 64,
        PowerChange = 128
    }
}
