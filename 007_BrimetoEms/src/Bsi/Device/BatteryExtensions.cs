/*
 * Takes a snapshot of an IBattery as a BatteryStatus, stamped with the current UTC time, with its
 * charging flag and level.
 */
using System;

namespace Brimeto.Ems.Bsi.Device
{
    static class BatteryExtensions
    {
        public static Definition.BatteryStatus GetStatus(this IBattery battery)
        {
            return new Definition.BatteryStatus
            {
                Time = new DateTimeOffset(DateTime.UtcNow),
                ChargerConnected = battery.Charging,
                Level = battery.Level
            };
        }
    }
}
