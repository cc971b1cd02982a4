/* Generated File. Do not modify. */
using System;

namespace Brimeto.Core.Supervisor
{
    // MetaEnumInternal
    [Flags ]
    internal enum SubscriptionType : byte
    {
        /// <summary>
        /// The values are sequential, not bits: Server (5) equals Network|Log (1|4), so compare a
        /// value for equality rather than masking it.
        /// </summary>
        None = 0,
        Network = 1,
        Trace = 2,
        Log = 4,
        Server = 5,
        StateChange = 6,
        Session = 7,
        DeviceStateChange = 8,
        PowerChange = 9
    }
}
