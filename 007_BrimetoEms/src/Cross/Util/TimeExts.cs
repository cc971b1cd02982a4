using System;

namespace Brimeto.Ems.Cross.Util
{
    /// <summary>
    /// Unix time (milliseconds since 1970-01-01 UTC, as platform fixes carry it) as a UTC time.
    /// </summary>
    [Code(Developers.JonayS)]
    public static class TimeExts
    {
        public static DateTime FromUnixTime(long milliseconds)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).UtcDateTime;
        }
    }
}
