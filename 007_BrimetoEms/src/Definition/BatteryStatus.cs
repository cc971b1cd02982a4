/*
 * Holds one battery sample (time, level and charger state) and renders it as a tab-separated line,
 * formatted with the invariant culture so output does not vary by locale.
 */
using System;
using System.Globalization;

namespace Brimeto.Ems.Definition
{
    [Cross.Code(Cross.Developers.Peter)]
    public class BatteryStatus
    {
        public DateTimeOffset Time { get; set; }
        public int Level { get; set; }
        public bool ChargerConnected { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "{0}\tLevel\t{1}\tCharger\t{2}",
                Time, Level, ChargerConnected);
        }
    }
}
