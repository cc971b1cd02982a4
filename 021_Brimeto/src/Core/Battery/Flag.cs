/* Generated File. Do not modify. */
using System;

namespace Brimeto.Core.Battery
{
    // MetaEnumInternal
    [Flags ]
    internal enum Flag : uint
    {
        /// <summary>
        /// Bit flags, but UnknownBatteryFlag is 255, which covers every bit from High to NoBattery.
        /// Compare it for equality before testing single bits, because 255 &amp; High is non-zero.
        /// </summary>
        High = 1,
		Low = 2,
		Critical = 4,
        Charging = 8,
		NoBattery = 128,
		UnknownBatteryFlag = 255,
		/// <summary>
		/// The heat and power-off bits sit above the low byte (4096, 8192, 65536, 131072), so they
		/// never collide with the 255 marker.
		/// </summary>
		SystemHeatWarm = 4096,
		SystemHeatCritical = 8192,
		ButtonPowerOff = 65536,
		SoftwarePowerOff = 131072
    }
}
