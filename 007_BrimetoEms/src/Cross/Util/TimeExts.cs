using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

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

    /// <summary>
    /// A platform collection (such as a satellite list) walked as typed items.
    /// </summary>
    [Code(Developers.JonayS)]
    public static class EnumerableExts
    {
        public static IEnumerable<T> ToEnumerable<T>(this IEnumerable items)
        {
            return items.Cast<T>();
        }
    }
}
