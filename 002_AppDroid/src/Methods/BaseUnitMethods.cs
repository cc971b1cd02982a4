/*
 * Converts and checks numbers shown with units: degree-minute-second angle text to and from
 * decimal degrees, numbers with a unit suffix to doubles and back, and text checks for the
 * number-plus-suffix pattern. The unit symbols come from UnitSymbol, number parsing goes through
 * ValueParseMethods, and output text uses the invariant culture. DmsToDegree and both
 * UnitValueWithUnitToUnitValue overloads return zero or NaN on failure instead of throwing. The
 * two FormatString families differ: one cuts extra decimals, the other rounds them.
 */
using App.Droid.Utils;
using App.Services.Utils;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace App.Droid.Methods
{
    public static class BaseUnitMethods
    {

        /// <summary>
        ///  DMS格式 度° 分′ 秒″
        /// </summary>
        /// <param name="value">Value.</param>
        public static decimal DmsToDegree(string value)
        {
            try
            {
                // Each part is the text between two symbols. A missing symbol makes IndexOf return
                // -1, so Substring throws and the method returns zero, which looks the same as a
                // real zero angle.
                var deg = Convert.ToDecimal(value.Substring(0, value.IndexOf(UnitSymbol.degree)), CultureInfo.InvariantCulture);
                var min = Convert.ToDecimal(value.Substring(value.IndexOf(UnitSymbol.degree) + 1, value.IndexOf(UnitSymbol.minute) - value.IndexOf(UnitSymbol.degree) - 1), CultureInfo.InvariantCulture);
                var sec = Convert.ToDecimal(value.Substring(value.IndexOf(UnitSymbol.minute) + 1, value.IndexOf(UnitSymbol.second) - value.IndexOf(UnitSymbol.minute) - 1), CultureInfo.InvariantCulture);
                // The sign comes from a leading "-", not from deg, so "-0" degrees with 30 minutes
                // gives -0.5 even though deg parses as 0. Degrees 12, minutes 30 and seconds 36
                // give 12 + 0.5 + 0.01 = 12.51, and the same text with a leading "-" gives -12.51.
                return value.StartsWith("-") ? deg - (min / new decimal(60)) - (sec / new decimal(3600)) : deg + (min / new decimal(60)) + (sec / new decimal(3600));
            }
            catch (Exception e)
            {
                e.ToString();
                return decimal.Zero;
            }
        }

        /// <summary>
        ///  DMS格式 度° 分′ 秒″
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string DegreeToDms(double value)
        {
            // Trace for 12.51: deg is 12, mins is 30.6, min is 30 and sec is 36.0. The output is
            // "012", "30" and "36.000000", joined by the UnitSymbol degree, minute and second
            // symbols. A negative value is negative in every part, and the sign branch below
            // merges that into one leading minus.
            int deg = (int)value;
            var mins = ((Convert.ToDecimal(value, CultureInfo.InvariantCulture) - deg)) * new decimal(60);
            int min = (int)mins;
            var sec = (mins - min) * new decimal(60);
            // Seconds that round to 60 at nine decimals carry into the minutes, and 60 minutes
            // carry into the degrees. So 59.9999999999 seconds never prints as 60.
            if (Math.Abs(Math.Round(sec * 1000000000, MidpointRounding.AwayFromZero)) >= 60000000000m)
            {
                min += Math.Sign(sec);
                sec = decimal.Zero;
            }
            if (Math.Abs(min) >= 60)
            {
                deg += Math.Sign(min);
                min = 0;
            }

            var degStr = deg.ToString("D3", CultureInfo.InvariantCulture);
            var minStr = min.ToString("D2", CultureInfo.InvariantCulture);
            // Seconds are rounded to nine decimals and formatted with two integer digits. The next
            // line cuts the last three digits, which leaves six decimals.
            var secStr = string.Format(CultureInfo.InvariantCulture, "{0:00.000000000}", (Math.Round(sec * 1000000000, MidpointRounding.AwayFromZero) / 1000000000));

            secStr = secStr.Substring(0, secStr.Length - 3);
            // Any negative part makes the whole result negative. All three parts must be checked
            // because deg is 0 for values between -1 and 0. For example, -0.5 gives deg 0 and min
            // -30, printed as "-000" degrees and "30" minutes.
            if (deg.CompareTo(0) < 0 || min.CompareTo(0) < 0 || sec.CompareTo(decimal.Zero) < 0)
            {
                return "-" + degStr.TrimStart('-') + UnitSymbol.degree + minStr.TrimStart('-') + UnitSymbol.minute + secStr.TrimStart('-') + UnitSymbol.second;
            }
            else
            {
                return degStr + UnitSymbol.degree + minStr.TrimStart('-') + UnitSymbol.minute + secStr.TrimStart('-') + UnitSymbol.second;
            }
        }

        /// <summary>
        /// 带单位的数值转不带单位的数值
        /// </summary>
        /// <param name="unit">带单位的数值的单位</param>
        /// <param name="value">带单位的数值，例如 10m</param>
        /// <param name="isPercent">是否百分比</param>
        /// <returns></returns>
        public static double UnitValueWithUnitToUnitValue(this string unit, string value, bool isPercent = false)
        {
            try
            {
                double result;
                // The number is the text before the first occurrence of unit. Unit "m" with "10m"
                // gives 10, and with isPercent, "%" with "50%" gives 0.5. A value without the unit
                // makes Substring throw, and the method returns NaN.
                if (ValueParseMethods.DoubleTryParse(value.Substring(0, value.IndexOf(unit)), out result))
                {
                    return isPercent ? result / 100 : result;
                }
                else
                {
                    return double.NaN;
                }
            }
            catch (Exception e)
            {
                e.ToString();
                return double.NaN;
            }
        }

        /// <summary>
        /// 带单位的数值转不带单位的数值
        /// </summary>
        /// <param name="unit">带单位的数值的单位</param>
        /// <param name="value">带单位的数值，例如 10m</param>
        /// <param name="decimalCount">保留的小数位数</param>
        /// <param name="zeroEndChanged">保留小数位数后是否对数据进行格式化</param>
        /// <param name="isPercent">是否百分比</param>
        /// <returns></returns>
        public static double UnitValueWithUnitToUnitValue(this string unit, string value, int decimalCount, out bool zeroEndChanged, bool isPercent = false)
        {
            try
            {
                string valueStr = value.Substring(0, value.IndexOf(unit));
                // zeroEndChanged is true when the number has a point, ends in 0 and has more
                // decimals than decimalCount. "1.2300" with decimalCount 2 has 4 decimals and
                // gives true, while "1.230" with 3 gives false. The out value is assigned on every
                // path, including the catch.
                zeroEndChanged = valueStr.Contains(".") && valueStr.EndsWith("0") && (valueStr.Length - 1 - valueStr.IndexOf('.')) > decimalCount;
                double result;
                if (ValueParseMethods.DoubleTryParse(valueStr, out result))
                {
                    return isPercent ? result / 100 : result;
                }
                else
                {
                    return double.NaN;
                }
            }
            catch (Exception e)
            {
                e.ToString();
                zeroEndChanged = false;
                return double.NaN;
            }
        }

        /// <summary>
        /// 不带单位的数值转带单位的数值
        /// </summary>
        /// <param name="unit">带单位的数值的单位</param>
        /// <param name="value">不带单位的数值，例如 10</param>
        /// <param name="isPercent">是否百分比</param>
        /// <returns></returns>
        public static string UnitValueToUnitValueWithUnit(this string unit, double value, bool isPercent = false)
        {
            // With isPercent, the value is multiplied by 100 before formatting, so 0.5 with "%"
            // gives "50%".
            return (isPercent ? value * 100 : value).ToString(CultureInfo.InvariantCulture) + unit;
        }

        /// <summary>
        /// 不带单位的数值转带单位的数值
        /// </summary>
        /// <param name="unit">带单位的数值的单位</param>
        /// <param name="value">不带单位的数值，例如 10</param>
        /// <param name="isPercent">是否百分比</param>
        /// <returns></returns>
        public static string UnitValueToUnitValueWithUnit(this string unit, string value, bool isPercent = false)
        {
            // Without isPercent, the text is kept as given and only the unit is appended. With
            // isPercent, it is parsed, multiplied by 100 and reformatted in the invariant culture.
            return (isPercent ? (ValueParseMethods.DoubleParse(value) * 100).ToString(CultureInfo.InvariantCulture) : value) + unit;
        }

        /// <summary>
        /// 在指定范围内转换角度范围(角度转换)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="modRange"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public static double TransAngle(double value, double modRange, double range = 0)
        {
            // The result is MathTool.ModPositive(value, modRange) with range subtracted. With the
            // default range of 0 it is returned unchanged.
            return Brimeto.Ems.Cross.Mathematic.MathTool.ModPositive(value, modRange) - range;
        }

        /// <summary>
        /// 验证文本是否符合数值型+单位后缀格式
        /// </summary>
        /// <param name="unitStr"></param>
        /// <param name="text"></param>
        /// <param name="minusOnly">仅输入负号</param>
        /// <param name="positiveOnly">仅正数</param>
        /// <returns></returns>
        public static bool IsUnitFormat(this string unitStr, string text, out bool minusOnly, bool positiveOnly = false)
        {
            // The checks run in order. The bare unit is valid with no number. "-" plus the unit is
            // valid and sets minusOnly, meaning a sign with no digits yet. Any other text ending
            // in "-" plus the unit is refused. Everything else must parse as a double once the
            // unit is cut off.
            if (IsRegMatch(unitStr, text, positiveOnly))
            {
                if (text == unitStr)
                {
                    minusOnly = false;
                    return true;
                }
                if (text == "-" + unitStr)
                {
                    minusOnly = true;
                    return true;
                }
                if (text.EndsWith("-" + unitStr))
                {
                    minusOnly = false;
                    return false;
                }
                // The regex has already required text to end with the unit, ignoring case, so
                // cutting unitStr.Length characters leaves only the number part.
                string num = text.Substring(0, text.Length - unitStr.Length);
                minusOnly = false;
                double temp;
                if (ValueParseMethods.DoubleTryParse(num, out temp))
                {
                    return true;
                }
            }
            minusOnly = false;
            return false;
        }

        /// <summary>
        /// 验证文本是否符合数值型+单位后缀格式
        /// </summary>
        /// <param name="unitStr"></param>
        /// <param name="text"></param>
        /// <param name="positiveOnly"></param>
        /// <returns></returns>
        public static bool IsUnitFormat(this string unitStr, string text, bool positiveOnly = false)
        {
            // Works like the overload above without the minus-only cases. Apart from the bare
            // unit, the number part must parse as a double.
            if (IsRegMatch(unitStr, text, positiveOnly))
            {
                if (text == unitStr)
                {
                    return true;
                }
                string num = text.Substring(0, text.Length - unitStr.Length);
                double temp;
                if (ValueParseMethods.DoubleTryParse(num, out temp))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsRegMatch(string unitStr, string text, bool positiveOnly = false)
        {
            // Every number part of the pattern is optional, so the regex mainly requires the unit
            // at the very end, ignoring case. The real number check is left to DoubleTryParse in
            // the callers.
            string reg = @"\d*.?\d*(E-)?(E\+)?(e-)?(e\+)?\d*" + unitStr + "$";
            if (!positiveOnly)
            {
                // A leading sign is allowed only when positiveOnly is false. When it is true the
                // pattern is anchored at the start and refuses a leading '-', which the '.' would
                // otherwise take, so "-5m" does not match.
                reg = @"^-?" + reg;
            }
            else
            {
                reg = "^(?!-)" + reg;
            }
            return new Regex(reg, RegexOptions.IgnoreCase).IsMatch(text);
        }

        /// <summary>
        /// 保留小数位数，剩下直接抛弃,赋值到控件上，输出为Invariant的字符串
        /// </summary>
        /// <param name="inputValue"></param>
        /// <param name="decimalCount">The decimal places.</param>
        public static string FormatStringCut(this string inputValue, int decimalCount)
        {
            // Parses the text with ValueParseMethods.DoubleParse before truncating.
            return FormatStringCut(ValueParseMethods.DoubleParse(inputValue), decimalCount);
        }

        /// <summary>
        /// 保留小数位数，剩下直接抛弃,赋值到控件上，输出为Invariant的字符串
        /// </summary>
        /// <param name="inputValue"></param>
        /// <param name="decimalCount">The decimal places.</param>
        public static string FormatStringCut(this double inputValue, int decimalCount)
        {
            if (double.IsNaN(inputValue))
            {
                return double.NaN.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // Digits past decimalCount are dropped toward zero, not rounded: 3.14159 with 2
                // becomes 314.159, then 314, then "3.14", and -3.149 gives "-3.14". Trailing zeros
                // are not kept, so 2.5 with 2 gives "2.5". Converting to decimal throws
                // OverflowException for infinities or values outside decimal's range.
                var temp = Convert.ToDecimal(Math.Pow(10, decimalCount), CultureInfo.InvariantCulture);
                return System.Convert.ToDouble(Math.Truncate(System.Convert.ToDecimal(inputValue) * temp) / temp, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }
        }

        public static string FormatString(this string inputValue, int decimalCount)
        {
            return FormatString(ValueParseMethods.DoubleParse(inputValue), decimalCount);
        }

        public static string FormatString(this double inputValue, int decimalCount)
        {
            // The invariant text is used only to detect an exponent. 1.5E-07 keeps its exponent,
            // and its mantissa 1.5 formatted with decimalCount 2 gives "1.50E-07". Without an
            // exponent, "F" rounds to fixed decimals and pads with zeros, so 2.5 with 2 gives
            // "2.50".
            var valueStr = inputValue.ToString(CultureInfo.InvariantCulture);
            if (valueStr.Contains("E") || valueStr.Contains("e"))
            {
                if (valueStr.Contains("E"))
                {
                    return ValueParseMethods.DoubleParse(valueStr.Substring(0, valueStr.IndexOf("E"))).ToString("F" + decimalCount, CultureInfo.InvariantCulture) + valueStr.Substring(valueStr.IndexOf("E"));
                }
                return ValueParseMethods.DoubleParse(valueStr.Substring(0, valueStr.IndexOf("e"))).ToString("F" + decimalCount, CultureInfo.InvariantCulture) + valueStr.Substring(valueStr.IndexOf("e"));
            }
            return inputValue.ToString("F" + decimalCount, CultureInfo.InvariantCulture);
        }
    }
}
