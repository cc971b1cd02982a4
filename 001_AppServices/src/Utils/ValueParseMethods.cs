using System;
using System.Globalization;
using System.Linq;

namespace App.Services.Utils
{
    /// <summary>
    ///數值解析
    /// </summary>
    public static class ValueParseMethods
    {
        /// <summary>
        /// Doubles the parse.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static double DoubleParse(this string value)
        {
            // Throws on null, empty or badly formatted text; use DoubleTryParse when input may be
            // malformed.
            return double.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Doubles the try parse.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="output">The output.</param>
        /// <returns></returns>
        public static bool DoubleTryParse(string value, out double output)
        {
            // Commas become dots before parsing, so "3,5" reads as 3.5; with NumberStyles.Any a
            // grouped value like "1,234.5" no longer parses.
            return double.TryParse(value.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out output);
        }

        /// <summary>
        /// Ints the parse.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static int IntParse(string value)
        {
            return int.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Ints the try parse.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="output">The output.</param>
        /// <returns></returns>
        public static bool IntTryParse(string value, out int output)
        {
            // NumberStyles.Any also accepts surrounding whitespace, a leading sign and grouping
            // separators in the invariant format.
            return int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out output);
        }
        /// <summary>
        /// Date the time parse.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static DateTime DateTimeParse(string value)
        {
            // Throws FormatException on unrecognised input; the result Kind follows the string, so
            // text without an offset stays Unspecified.
            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 日期時間 TryParse
        /// </summary>
        /// <param name="value"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public static bool DateTimeTryParse(string value, out DateTime output)
        {
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out output);
        }
    }
}
