/* Generated File. Do not modify. */
using System;

namespace Brimeto.Core.WirelessNetworking
{
    // MetaEnumInternal
    [Flags ]
    internal enum RadioFrequency : byte
    {
        /// <summary>
        /// Flags, so 3 means both bands. Invalid = 0 selects no band.
        /// </summary>
        Invalid = 0,
        TwoFourGigaHertz = 1,
        FiveGigaHertz = 2
    }
}
