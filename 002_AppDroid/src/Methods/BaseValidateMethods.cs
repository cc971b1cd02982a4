using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Java.Util;

namespace App.Droid.Methods
{
    /// <summary>
    /// validate class
    /// </summary>
    public static class BaseValidateMethods
    {
        /// <summary>
        /// Parses the text, then checks it against min and max, each bound inclusive or exclusive
        /// by its flag. An unparsable string is reported as out of range with the raw text in the
        /// message, and false is returned.
        /// </summary>
        public static bool IsInRange(this Context context, string input, double min, double max, string name = "", bool isMinClosed = true, bool isMaxClosed = true)
        {
            bool ret = false;

            double inputValue;
            // A parse failure is not an empty check: blank or non-numeric text lands in the else
            // branch and shows the range warning, not the empty-input warning.
            if (ValueParseMethods.DoubleTryParse(input, out inputValue))
            {
                ret = IsLargerThan(inputValue, min, isMinClosed) && IsLessThan(inputValue, max, isMaxClosed);

                if (!ret)
                {
                    ShowOutOfRange(context, inputValue, min, max, name, isMinClosed, isMaxClosed);
                }
            }
            else
            {
                ShowOutOfRange(context, input, min, max, name, isMinClosed, isMaxClosed);
            }
            return ret;
        }

        /// <summary>
        /// NaN stands for "no value entered" here and passes without a warning, so callers must
        /// check emptiness separately if the field is required.
        /// </summary>
        public static bool IsInRange(this Context context, double inputValue, double min, double max, string name = "", bool isMinClosed = true, bool isMaxClosed = true)
        {
            //If input value is NaN, no need to check range, directly return success.
            if (double.IsNaN(inputValue))
            {
                return true;
            }

            // A double NaN would fail every CompareTo against a real bound, which is why NaN is
            // filtered out above instead of reaching this line.
            bool ret = IsLargerThan(inputValue, min, isMinClosed) && IsLessThan(inputValue, max, isMaxClosed);

            if (!ret)
            {
                ShowOutOfRange(context, inputValue, min, max, name, isMinClosed, isMaxClosed);
            }
            return ret;
        }

        /// <summary>
        /// The double bounds are clamped into decimal's range before casting, because casting a
        /// double outside that range, such as double.MinValue, throws an OverflowException.
        /// </summary>
        public static bool IsInRange(this Context context, decimal inputValue, double min, double max, string name = "", bool isMinClosed = true, bool isMaxClosed = true)
        {
            decimal minValue;
            // Uses the closed comparison, so a min equal to decimal.MinValue as a double also
            // takes the clamped path instead of the cast.
            if (IsLessThan(min, decimal.ToDouble(decimal.MinValue), true))
            {
                minValue = decimal.MinValue;
            }
            else
            {
                minValue = (decimal)min;
            }

            decimal maxValue;
            if (IsLargerThan(max, decimal.ToDouble(decimal.MaxValue), true))
            {
                maxValue = decimal.MaxValue;
            }
            else
            {
                maxValue = (decimal)max;
            }
            bool ret = IsLargerThan(inputValue, minValue, isMinClosed) && IsLessThan(inputValue, maxValue, isMaxClosed);

            if (!ret)
            {
                // The message shows the original double bounds, not the clamped decimal ones, so a
                // range like double.MinValue prints as written by the caller.
                ShowOutOfRange(context, inputValue, min, max, name, isMinClosed, isMaxClosed);
            }
            return ret;
        }

        /// <summary>
        /// IsInRange: Check if input value is in range of min and max
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="input">string input value </param>
        /// <param name="min">left boundary of range</param>
        /// <param name="max">right boundary of range</param>
        /// <param name="name">value name</param>
        /// <param name="isMinClosed">to indicate min boundary is open or closed, true by default</param>
        /// <param name="isMaxClosed">to indicate max boundary is open or closed, true by default</param>
        public static bool IsInRange(this Context context, string input, int min, int max, string name = "", bool isMinClosed = true, bool isMaxClosed = true)
        {
            bool ret = false;
            int inputValue;
            // Text with a fraction such as "1.5", or a number beyond int range, fails to parse
            // here and is reported with the range warning.
            if (ValueParseMethods.IntTryParse(input, out inputValue))
            {
                ret = IsLargerThan(inputValue, min, isMinClosed) && IsLessThan(inputValue, max, isMaxClosed);
                if (!ret)
                {
                    // The int is widened to double only to reuse the shared message formatter.
                    // Every int converts to double exactly.
                    ShowOutOfRange(context, (double)inputValue, min, max, name, isMinClosed, isMaxClosed);
                }
            }
            else
            {
                ShowOutOfRange(context, input, min, max, name, isMinClosed, isMaxClosed);
            }
            return ret;
        }

        public static bool IsInRange(this Context context, int inputValue, int min, int max, string name = "", bool isMinClosed = true, bool isMaxClosed = true)
        {
            bool ret = IsLargerThan(inputValue, min, isMinClosed) && IsLessThan(inputValue, max, isMaxClosed);

            if (!ret)
            {
                ShowOutOfRange(context, (double)inputValue, min, max, name, isMinClosed, isMaxClosed);
            }
            return ret;
        }
        /// <summary>
        /// Is input value larger than min value
        /// </summary>
        /// <param name="min">min value</param>
        /// <param name="isMinClosed">to indicate min boundary is open or closed</param>
        /// <returns>bool</returns>
        private static bool IsLargerThan(int inputValue, int min, bool isMinClosed = true)
        {
            if (isMinClosed)
            {
                // CompareTo returns the sign of the difference, so >= 0 includes the boundary
                // itself. For example 5 with min 5 passes when closed and fails when open.
                return inputValue.CompareTo(min) >= 0;
            }
            return inputValue.CompareTo(min) > 0;
        }
        /// <summary>
        /// check if input value is smaller than max value
        /// </summary>
        /// <param name="max">max value</param>
        /// <param name="isMaxClosed">to indicate max boundary is open or closed</param>
        /// <returns>bool</returns>
        private static bool IsLessThan(int inputValue, int max, bool isMaxClosed = true)
        {
            if (isMaxClosed)
            {
                return inputValue.CompareTo(max) <= 0;
            }
            return inputValue.CompareTo(max) < 0;
        }
        /// <summary>
        /// Is input value larger than min value
        /// </summary>
        /// <param name="inputValue">input value</param>
        /// <param name="min">min value</param>
        /// <param name="isMinClosed">to indicate min boundary is open or closed</param>
        /// <returns></returns>
        private static bool IsLargerThan(double inputValue, double min, bool isMinClosed = true)
        {
            if (isMinClosed)
            {
                // double.CompareTo treats NaN as smaller than every number, so a NaN input fails a
                // min check here instead of throwing.
                return inputValue.CompareTo(min) >= 0;
            }
            return inputValue.CompareTo(min) > 0;
        }
        /// <summary>
        /// check if input value is smaller than max value
        /// </summary>
        /// <param name="max">max value</param>
        /// <param name="isMaxClosed">to indicate max boundary is open or closed</param>
        /// <returns>bool</returns>
        private static bool IsLessThan(double inputValue, double max, bool isMaxClosed = true)
        {
            if (isMaxClosed)
            {
                return inputValue.CompareTo(max) <= 0;
            }
            return inputValue.CompareTo(max) < 0;
        }

        /// <summary>
        /// Is input value larger than min value
        /// </summary>
        /// <param name="inputValue">input value</param>
        /// <param name="min">min value</param>
        /// <param name="isMinClosed">to indicate min boundary is open or closed</param>
        /// <returns></returns>
        private static bool IsLargerThan(decimal inputValue, decimal min, bool isMinClosed = true)
        {
            if (isMinClosed)
            {
                return inputValue.CompareTo(min) >= 0;
            }
            return inputValue.CompareTo(min) > 0;
        }
        /// <summary>
        /// check if input value is smaller than max value
        /// </summary>
        /// <param name="max">max value</param>
        /// <param name="isMaxClosed">to indicate max boundary is open or closed</param>
        /// <returns>bool</returns>
        private static bool IsLessThan(decimal inputValue, decimal max, bool isMaxClosed = true)
        {
            if (isMaxClosed)
            {
                return inputValue.CompareTo(max) <= 0;
            }
            return inputValue.CompareTo(max) < 0;
        }

        /// <summary>
        /// IsLessLength: Check if length of input value exceed length
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="input">input value</param>
        /// <param name="length">length need to check</param>
        public static bool IsLessLength(Context context, string input, int length)
        {
            // Throws on a null input. The length counts UTF-16 code units, not visible characters.
            bool ret = input.Length <= length;

            if (!ret)
            {
                ShowExceedLength(context, input, length);
            }
            return ret;
        }

        /// <summary>
        ///     IsFileNameValid: Check if entered Filename contains invalid charecters
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="fileName">return file name</param>
        public static bool IsFileNameValid(Context context, string fileName)
        {
            bool ret = true;
            // The set of forbidden characters comes from the runtime platform, so on Android it
            // may be smaller than the set a Windows path would reject.
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            // Null, empty or whitespace-only names are rejected and also get the file-name
            // warning.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                ret = false;
            }
            else
            {
                for (int i = 0; i < invalidFileNameChars.Length; i++)
                {
                    if (fileName.Contains(invalidFileNameChars[i].ToString()))
                    {
                        ret = false;
                        break;
                    }
                }
            }
            if (!ret)
            {
                ShowFileNameValid(context, fileName);
            }
            return ret;
        }


        /// <summary>
        ///     IsValidateFileName: This method check if user input valid file name  which not contains invalid  charaters : "|""\""?""*""<"":"">"
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        public static bool IsValidateFileName(Context context, string inputValue)
        {
            // The return value is inverted relative to the method name: true means a forbidden
            // character was found and the name is rejected. Callers must treat true as invalid.
            bool ret = inputValue.Contains(@"|") || inputValue.Contains(@"\") ||
                       inputValue.Contains("?") || inputValue.Contains("*") ||
                       inputValue.Contains("<") || inputValue.Contains(":") ||
                       inputValue.Contains(">");
            if (ret)
            {
                ShowInvalidateName(context, inputValue);
            }
            return ret;
        }


        /// <summary>
        ///  IsIPValid: This method check whether a string is a valid IPAddress
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="ip">ip address</param>
        /// <returns>bool, IP legal or not</returns>
        public static bool IsIPValid(Context context, string ip)
        {
            bool ret = false;
            // Each octet accepts one or two digits, 100 to 199, 200 to 249, or 250 to 255, so 0 to
            // 255 overall. Leading zeros such as "01" are allowed, and there must be exactly four
            // dotted parts with no spaces.
            const String regex = @"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$";
            // Regex.IsMatch throws on a null ip string instead of returning false.
            if (Regex.IsMatch(ip, regex))
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
            if (!ret)
            {
                ShowIPValid(context, ip);
            }
            return ret;
        }

        public static bool IsNullWhiteSpaceOrNaN(this string value)
        {
            // Also treats the literal "NaN" text as empty, because the NaN value used for "no
            // number" elsewhere round-trips to that string.
            return string.IsNullOrWhiteSpace(value) || value == double.NaN.ToString(CultureInfo.InvariantCulture);
        }

        public static bool IsNullWhiteSpaceOrNaNPopup(this Context context, string inputValue, int inputNameId)
        {
            return IsNullWhiteSpaceOrNaNPopup(context, inputValue, context.GetString(inputNameId));
        }

        public static bool IsNullWhiteSpaceOrNaNPopup(this Context context, string inputValue, string inputName)
        {
            bool ret = false;
            // Shows the empty-input warning naming the field, and returns true when the value
            // counts as missing.
            if (IsNullWhiteSpaceOrNaN(inputValue))
            {
                ret = true;
            }
            if(ret)
            {
                ShowEmptyInput(context, inputName);
            }
            return ret;
        }

        public static bool IsInputEmptyOrOnlySpacePopup(this Context context, string inputValue, int inputNameId)
        {
            return IsInputEmptyOrOnlySpacePopup(context, inputValue, context.GetString(inputNameId));
        }

        public static bool IsInputEmptyOrOnlySpacePopup(this Context context, string inputValue, string inputName)
        {
            bool ret = false;
            if (string.IsNullOrWhiteSpace(inputValue))
            {
                ret = true;
            }
            if (ret)
            {
                ShowEmptyInput(context, inputName);
            }
            return ret;
        }

        public static bool IsInputEmptyOrOnlySpace(Context context, object inputValue, int inputNameId)
        {
            return IsInputEmptyOrOnlySpace(context, inputValue, context.GetString(inputNameId));
        }

        public static bool IsInputEmptyOrOnlySpace(Context context, object inputValue, string inputName)
        {
            bool ret = false;
            // Only a null object counts as empty here. An empty or blank string passed as object
            // is not caught, despite the method name.
            if (inputValue == null)
            {
                ret = true;
            }
            if (ret)
            {
                ShowEmptyInput(context, inputName);
            }
            return ret;
        }

        public static bool IsStringExist(this List<string> list, string obj)
        {
            // Ordinal, case-sensitive comparison with no trimming, unlike IsInputExist below.
            foreach (string t in list)
            {
                if (t == obj)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsInputExist(this Context context, string inputValue, List<string> exists)
        {
            // Both sides are trimmed before comparing, so "A " matches "A". The comparison is
            // still case-sensitive. A null entry in the list would throw.
            string input = inputValue.Trim();
            if (exists.Exists(x => x.Trim() == input))
            {
                ShowInputHasExist(context, input);
                return true;
            }
            return false;
        }

        private static void ShowOutOfRange(Context context, double inputValue, double min, double max, string name = "", bool isMinClosed = true, bool isMaxClosed = true)
        {
            // The invariant culture keeps a dot as the decimal separator in the message whatever
            // the device locale is.
            ShowOutOfRange(context, inputValue.ToString(CultureInfo.InvariantCulture), min, max, name, isMinClosed, isMaxClosed);
        }

        private static void ShowOutOfRange(Context context, decimal inputValue, double min, double max, string name = "", bool isMinClosed = true, bool isMaxClosed = true)
        {
            ShowOutOfRange(context, inputValue.ToString(CultureInfo.InvariantCulture), min, max, name, isMinClosed, isMaxClosed);
        }

        private static void ShowOutOfRange(Context context, string inputValue, double min, double max, string name = "", bool isMinClosed = true, bool isMaxClosed = true)
        {
            string nameValue = string.Empty;
            // Falls back to the generic "value" label when no field name is given.
            if (string.IsNullOrWhiteSpace(name))
            {
                nameValue = context.GetString(Resource.String.tvValue);
            }
            else
            {
                nameValue = name;
            }
            // The resource text holds placeholder tokens that are swapped in sequence. The token
            // for each piece differs from the one NameNotRange_tip uses, so the two templates must
            // stay matched to their own order.
            string msg = context.GetString(Resource.String.NotRange_tip)
                .Replace(ConstValue.StringReplaceX, nameValue)
                .Replace(ConstValue.StringReplaceY, inputValue)
                .Replace(ConstValue.StringReplaceZ, GetMinSymbol(isMinClosed))
                .Replace(ConstValue.StringReplaceA, min.ToString(CultureInfo.InvariantCulture))
                .Replace(ConstValue.StringReplaceB, max.ToString(CultureInfo.InvariantCulture))
                .Replace(ConstValue.StringReplaceC, GetMaxSymbol(isMaxClosed));

            // Shows a modal alert with an OK button, unlike the toast variant below.
            BasePopupMethods.AlertOK(context, msg);
        }

        /// <summary>
        /// ShowNameOutOfRange
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="name">name</param>
        /// <param name="min">min</param>
        /// <param name="max">max</param>
        ///  <param name="isMinClosed">to indicate min boundary is open or closed</param>
        /// <param name="isMaxClosed">to indicate max boundary is open or closed</param>
        public static void ShowNameOutOfRange(Context context, string name, double min, double max, bool isMinClosed = true, bool isMaxClosed = true)
        {
            // Same bounds message as ShowOutOfRange, but without the entered value, so the
            // placeholder letters shift by one.
            string msg = context.GetString(Resource.String.NameNotRange_tip)
                .Replace(ConstValue.StringReplaceX, name)
                .Replace(ConstValue.StringReplaceY, GetMinSymbol(isMinClosed))
                .Replace(ConstValue.StringReplaceZ, min.ToString(CultureInfo.InvariantCulture))
                .Replace(ConstValue.StringReplaceA, max.ToString(CultureInfo.InvariantCulture))
                .Replace(ConstValue.StringReplaceB, GetMaxSymbol(isMaxClosed));
            BasePopupMethods.AlertOK(context, msg);
        }

        /// <summary>
        /// ShowNameOutOfRangeToast
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="name">name</param>
        /// <param name="min">min</param>
        /// <param name="max">max</param>
        ///  <param name="isMinClosed">to indicate min boundary is open or closed</param>
        /// <param name="isMaxClosed">to indicate max boundary is open or closed</param>
        public static void ShowNameOutOfRangeToast(this Context context, string name, double min, double max, bool isMinClosed = true, bool isMaxClosed = true)
        {
            string msg = context.GetString(Resource.String.NameNotRange_tip)
                .Replace(ConstValue.StringReplaceX, name)
                .Replace(ConstValue.StringReplaceY, GetMinSymbol(isMinClosed))
                .Replace(ConstValue.StringReplaceZ, min.ToString(CultureInfo.InvariantCulture))
                .Replace(ConstValue.StringReplaceA, max.ToString(CultureInfo.InvariantCulture))
                .Replace(ConstValue.StringReplaceB, GetMaxSymbol(isMaxClosed));
            BasePopupMethods.ToastShow(context, msg, ToastLength.Short);
        }

        /// <summary>
        /// GetMinSymbol: Get Symbol based on minClosed symbol
        /// </summary>
        /// <param name="isMinClosed">to indicate min boundary is open or closed</param>
        /// <returns></returns>
        private static string GetMinSymbol(bool isMinClosed)
        {
            // Interval notation for the message: "(" marks an excluded minimum and "[" an included
            // one, so an open min of 0 with a closed max of 90 reads (0, 90].
            if (!isMinClosed)
            {
                return "(";
            }
            return "[";
        }

        /// <summary>
        /// GetMaxSymbol: Get Symbol based on maxClosed symbol
        /// </summary>
        /// <param name="isMaxClosed">to indicate max boundary is open or closed</param>
        /// <returns></returns>
        private static string GetMaxSymbol(bool isMaxClosed)
        {
            if (!isMaxClosed)
            {
                return ")";
            }
            return "]";
        }

        /// <summary>
        /// ShowExceedLength
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="input">input</param>
        /// <param name="length">max length</param>
        private static void ShowExceedLength(Context context, string input, int length)
        {
            string msg = context.GetString(Resource.String.InputExceed_Length)
                 .Replace(ConstValue.StringReplaceX, input.ToString(CultureInfo.InvariantCulture))
                 .Replace(ConstValue.StringReplaceY, length.ToString(CultureInfo.InvariantCulture));

            BasePopupMethods.AlertOK(context, msg);
        }

        /// <summary>
        /// ShowFileNameValid
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="fileName">file name</param>
        private static void ShowFileNameValid(Context context, string fileName)
        {
            string msg = context.GetString(Resource.String.FileNameVaild)
                 .Replace(ConstValue.StringReplaceX, fileName.ToString(CultureInfo.InvariantCulture));

            BasePopupMethods.AlertOK(context, msg);
        }

        /// <summary>
        /// ShowIPValid
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="ip">ip</param>
        private static void ShowIPValid(Context context, string ip)
        {
            string msg = context.GetString(Resource.String.IPVaild)
                 .Replace(ConstValue.StringReplaceX, ip.ToString(CultureInfo.InvariantCulture));

            BasePopupMethods.AlertOK(context, msg);
        }


        private static void ShowInvalidateName(Context context,string input)
        {
            string msg = context.GetString(Resource.String.click_import_button).Replace(ConstValue.StringReplaceX, input.ToString(CultureInfo.InvariantCulture));
            BasePopupMethods.AlertOK(context, msg);
        }

        public static void ShowEmptyInput(Context context, string inputName)
        {
            string msg = context.GetString(Resource.String.EmptyInput_Errror_tip)
                .Replace(ConstValue.StringReplaceX, inputName);
            BasePopupMethods.AlertOK(context, msg);
        }

        private static void ShowInputHasExist(Context context, string input)
        {
            string msg = context.GetString(Resource.String.HasExist_tip)
                .Replace(ConstValue.StringReplaceX, input.ToString(CultureInfo.InvariantCulture));
            BasePopupMethods.AlertOK(context, msg);
        }

        public static void ShowSaveFailResult(this Context context, NamePoco ret, int failString)
        {
            // A 409 Conflict from the save call means the name is already taken, so the
            // duplicate-name warning is shown instead of the generic failure text.
            if ((int)ret.Status == (int)HttpStatusCode.Conflict)
            {
                ShowInputHasExist(context, ret.Name.Trim());
            }
            else
            {
                BasePopupMethods.AlertOK(context, failString);
            }
        }

        /// <summary>
        /// Check if a certain language is Chinese
        /// </summary>
        /// <returns></returns>
        public static bool IsChineseLang()
        {
            // Only the language part of the locale is compared, so every Chinese variant,
            // simplified or traditional, gives true.
            bool isChineseLang = (Locale.Default.Language == Locale.Chinese.Language)
                                 || (Locale.Default.Language == Locale.China.Language)
                                 || (Locale.Default.Language == Locale.Prc.Language)
                                 || (Locale.Default.Language == Locale.SimplifiedChinese.Language)
                                 || (Locale.Default.Language == Locale.Taiwan.Language)
                                 || (Locale.Default.Language == Locale.TraditionalChinese.Language);
            return isChineseLang;
        }
    }
}
