/*
 * Formats byte counts as text with three decimals and a unit suffix from B up to TB, using 1024 as
 * the step between units. ShowSize picks the unit and hands the count to the matching single-unit
 * formatter; the int overload widens to long and reuses it.
 */
using System;
using System.Globalization;

namespace App.Services.Utils
{
    /// <summary>
    /// 單位轉換共用類別
    /// </summary>
    public static class UtilsUnitMethods
    {

        public static string ByteToByteString(long bytes)
        {
            return bytes + "B";
        }

        public static string ByteToKByteString(long bytes)
        {
            // The invariant culture always gives a period as the decimal separator, so 1536 gives
            // "1.500KB".
            return ((double)bytes / 1024).ToString("F3", CultureInfo.InvariantCulture) + "KB";
        }

        /// <summary>
        /// Byte to m byte
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ByteToMByteString(long bytes)
        {
            // Dividing the long by the double from Math.Pow is done in floating point, so no
            // fraction is lost.
            return ((bytes) / Math.Pow(1024, 2)).ToString("F3", CultureInfo.InvariantCulture) + "MB";
        }

        /// <summary>
        /// Byte to g byte
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ByteToGByteString(long bytes)
        {
            return ((bytes) / Math.Pow(1024, 3)).ToString("F3", CultureInfo.InvariantCulture) + "GB";
        }

        /// <summary>
        /// Byte to t byte
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ByteToTByteString(long bytes)
        {
            return (((double)bytes)/ Math.Pow(1024, 4)).ToString("F3",CultureInfo.InvariantCulture) + "TB";
        }

        /// <summary>
        /// 轉換空間單位
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ShowSize(this long bytes)
        {
            // Every test is strictly greater than 1, so an exact power falls to the next unit
            // down: 1048576 gives "1024.000KB", not "1.000MB". A negative count fails every test
            // and prints in bytes, as "-5B".
            if (((double)bytes) / Math.Pow(1024, 4) > 1)
            {
                return ByteToTByteString(bytes);
            }
            else if (((double)bytes) / Math.Pow(1024, 3) > 1)
            {
                return ByteToGByteString(bytes);
            }
            else if (((double)bytes) / Math.Pow(1024, 2) > 1)
            {
                return ByteToMByteString(bytes);
            }
            else if (bytes / 1024 > 1)
            {
                return ByteToKByteString(bytes);
            }
            else
            {
                return ByteToByteString(bytes);
            }
        }

        public static string ShowSize(this int bytes)
        {
            return ShowSize((long)bytes);
        }
    }
}
