namespace Brimeto.Ssi.Driver.XNPCommon
{
    using System;
    using Brimeto.Core.CommonTypes;

    /// <summary>
    /// Conversions of instrument values for the driver.
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// Converts an instrument time, a UTC file time split into a low and a high 32-bit half,
        /// to a UTC DateTime, plus the delay the time took to arrive.
        /// </summary>
        public static void SyncTimeToUtcDateTime(TSyncTime syncTime, TimeSpan delay, out DateTime utcTime)
        {
            long fileTime = ((long)(uint)syncTime.High << 32) | (uint)syncTime.Low;
            utcTime = DateTime.FromFileTimeUtc(fileTime) + delay;
        }
    }
}
