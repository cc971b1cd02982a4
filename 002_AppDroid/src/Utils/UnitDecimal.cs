using App.Services.Utils;

namespace App.Droid.Utils
{
    /// <summary>
    /// The units and decimal counts of the system settings, read at start-up (and after the
    /// settings are saved) so every view shows values the same way.
    /// </summary>
    public static class UnitDecimal
    {
        public static Unit Unit;
        public static DecimalCount DecimalCount;
    }
}
