// Stand-in for Xamarin.Android's Mono.Android: the extension that turns a Java collection, such as
// GpsStatus.Satellites, into a .NET sequence. The stand-in's collections are .NET sequences already.
using System.Collections.Generic;

namespace Android.Locations
{
    public static class JavaCollectionExtensions
    {
        public static IEnumerable<T> ToEnumerable<T>(this IEnumerable<T> items)
        {
            return items;
        }
    }
}
