using System;
using System.Globalization;

namespace App.Droid.Methods
{
    /// <summary>
    /// Values in the rational text form of EXIF GPS tags. Only magnitudes are written; the sign
    /// goes into the matching Ref tag.
    /// </summary>
    public static class ExifUnits
    {
        /// <summary>
        /// Degrees as "d/1,m/1,s/1000", e.g. 12.5 gives "12/1,30/1,0/1000".
        /// </summary>
        public static string ConvertToDmsForImage(double degrees)
        {
            long milliSeconds = (long)Math.Round(Math.Abs(degrees) * 3600000, MidpointRounding.AwayFromZero);
            long deg = milliSeconds / 3600000;
            long min = milliSeconds % 3600000 / 60000;
            long sec = milliSeconds % 60000;
            return string.Format(CultureInfo.InvariantCulture, "{0}/1,{1}/1,{2}/1000", deg, min, sec);
        }

        /// <summary>
        /// A single value as "v/1000", e.g. 123.4567 gives "123457/1000".
        /// </summary>
        public static string ConvertAltitudeToDmsForImage(double value)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}/1000", (long)Math.Round(Math.Abs(value) * 1000, MidpointRounding.AwayFromZero));
        }
    }
}
