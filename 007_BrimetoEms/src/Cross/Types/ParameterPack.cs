/*
 * Holds string key/value pairs and converts them to and from text of the form key=value joined by
 * '&'. Parse clears the pack and refills it from such text, and ToString writes the current pairs
 * back out in the same form. The extension class adds typed access on top: it writes numbers with
 * invariant-culture formatting and reads them back with invariant-culture parsing, so text
 * produced under one culture parses the same under another.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimeto.Ems.Cross.Types
{
    [Code(Developers.Joshua)]
    public class ParameterPack
    {
        private static readonly char kParameterDel = '&';
        private static readonly char kKeyValueDel = '=';

        private Dictionary<string, string> _dict = new Dictionary<string, string>();

        public ParameterPack()
        {
        }

        public ParameterPack(string content)
        {
            Parse(content);
        }

        public int Count { get { return _dict.Count; } }

        /// <summary>
        /// Unlike Set, keeps an existing value and returns false when the key is already present.
        /// </summary>
        public bool Add(string key, string value)
        {
            if (_dict.ContainsKey(key))
                return false;

            _dict[key] = value;
            return true;
        }

        public bool Remove(string key)
        {
            return _dict.Remove(key);
        }

        public void Set(string key, string value)
        {
            _dict[key] = value;
        }

        public bool TryGet(string key, out string value)
        {
            return _dict.TryGetValue(key, out value);
        }

        /// <summary>
        /// Returns the default, an empty string unless another is given, only when the key is
        /// absent. A stored empty value is returned as is.
        /// </summary>
        public string GetEx(string key, string defaultValue = "")
        {
            string value = null;
            return (TryGet(key, out value)) ? value : defaultValue;
        }

        public void Clear()
        {
            _dict.Clear();
        }

        /// <summary>
        /// Text is split on '&amp;', then each piece on '='. Only pieces with exactly one '=' are
        /// kept, so "a=1&amp;flag&amp;b=x=y" yields only a=1. Keys and values are trimmed, and a
        /// repeated key keeps its last value. Returns whether any pair was kept.
        /// </summary>
        public bool Parse(string content)
        {
            Clear();
            var pairs = content.Trim().Split(kParameterDel);
            foreach (var pair in pairs)
            {
                var cols = (pair.Trim()).Split(kKeyValueDel);
                if (cols.Length == 2)
                    Set(cols[0].Trim(), cols[1].Trim());
            }
            return Count > 0;
        }

        public override string ToString()
        {
            // Pairs are written without escaping, so a value containing '&' or '=' is split
            // differently when parsed back.
            var list = new List<string>();
            var enumerator = _dict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                list.Add(enumerator.Current.Key + kKeyValueDel.ToString() + enumerator.Current.Value);
            }

            return string.Join(string.Format(CultureInfo.InvariantCulture, "{0}", kParameterDel), list);
        }
    }

    [Code(Developers.Joshua)]
    public static class ParameterPackExtensions
    {
        #region add extension

        /// <summary>
        /// Add variants leave an existing key unchanged and return false, like Add.
        /// </summary>
        public static bool AddInteger(this ParameterPack parameterPack, string key, int value)
        {
            return parameterPack.Add(key, value.ToString(NumberFormatInfo.InvariantInfo));
        }

        public static bool AddDouble(this ParameterPack parameterPack, string key, double value)
        {
            return parameterPack.Add(key, value.ToString(NumberFormatInfo.InvariantInfo));
        }

        /// <summary>
        /// bool.ToString writes "True" or "False", which bool.TryParse reads back regardless of
        /// case.
        /// </summary>
        public static bool AddBool(this ParameterPack parameterPack, string key, bool value)
        {
            return parameterPack.Add(key, value.ToString());
        }

        #endregion add extension

        #region set extension

        /// <summary>
        /// Set variants overwrite any existing value.
        /// </summary>
        public static void SetInteger(this ParameterPack parameterPack, string key, int value)
        {
            parameterPack.Set(key, value.ToString(NumberFormatInfo.InvariantInfo));
        }

        public static void SetDouble(this ParameterPack parameterPack, string key, double value)
        {
            parameterPack.Set(key, value.ToString(NumberFormatInfo.InvariantInfo));
        }

        public static void SetBool(this ParameterPack parameterPack, string key, bool value)
        {
            parameterPack.Set(key, value.ToString());
        }

        #endregion set extension

        #region try-get extension

        /// <summary>
        /// Returns false with a zero value both when the key is missing and when its text is not a
        /// valid integer, for example "1.5".
        /// </summary>
        public static bool TryGetInteger(this ParameterPack parameterPack, string key, out int value)
        {
            string strValue = null;
            if (parameterPack.TryGet(key, out strValue))
            {
                return int.TryParse(strValue, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value);
            }
            else
            {
                value = 0;
                return false;
            }
        }

        public static bool TryGetDouble(this ParameterPack parameterPack, string key, out double value)
        {
            string strValue = null;
            if (parameterPack.TryGet(key, out strValue))
            {
                // Invariant parsing expects '.' as the decimal separator and allows no group
                // separators, so "1,5" fails here.
                return double.TryParse(strValue, NumberStyles.Float | NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo, out value);
            }
            else
            {
                value = 0.0;
                return false;
            }
        }

        public static bool TryGetBool(this ParameterPack parameterPack, string key, out bool value)
        {
            string strValue = null;
            if (parameterPack.TryGet(key, out strValue))
            {
                return bool.TryParse(strValue, out value);
            }
            else
            {
                value = false;
                return false;
            }
        }

        #endregion try-get extension

        #region get-ex extension

        /// <summary>
        /// Falls back to the default on a missing key or unparsable text. With "n=abc",
        /// GetIntegerEx("n", 5) returns 5.
        /// </summary>
        public static int GetIntegerEx(this ParameterPack parameterPack, string key, int defaultValue = 0)
        {
            int value = 0;
            return (parameterPack.TryGetInteger(key, out value)) ? value : defaultValue;
        }

        public static double GetDoubleEx(this ParameterPack parameterPack, string key, double defaultValue = 0.0)
        {
            double value = 0.0;
            return (parameterPack.TryGetDouble(key, out value)) ? value : defaultValue;
        }

        public static bool GetBoolEx(this ParameterPack parameterPack, string key, bool defaultValue = false)
        {
            bool value = false;
            return (parameterPack.TryGetBool(key, out value)) ? value : defaultValue;
        }

        #endregion get-ex extension
    }
}
