/*
 * Formats bytes from an array or a stream as hex text, and parses such text back into bytes. Each
 * byte becomes two lowercase digits with an optional prefix, and a separator goes between bytes.
 * The short overloads fill in defaults and pass through to the full index/count versions. GetBytes
 * accepts both separated tokens and one packed run of digits.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Brimeto.Types
{
    class HexConverter
    {
        private HexConverter() { }

        public static bool IsHexString(string val)
        {
            return val.StartsWith("0x", StringComparison.OrdinalIgnoreCase);
        }

        public static string ToString(byte[] bytes)
        {
            // With these defaults, {1, 171} becomes "0x01 0xab".
            return ToString(bytes, " ", "0x");
        }

        public static string ToString(byte[] bytes, int index, int count)
        {
            // No prefix is used here, so {1, 171} becomes "01 ab".
            return ToString(bytes, " ", string.Empty, index, count);
        }

        public static string ToString(byte[] bytes, string separator, string prefix)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return string.Empty;
            }
            return ToString(bytes, separator, prefix, 0, bytes.Length);
        }

        public static string ToString(byte[] bytes, string separator, string prefix, int index, int count)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return string.Empty;
            }

            // An out-of-range request is clamped to the array length, and the loop below also
            // stops at the array's end. For example, length 4, index 2 and count 5 makes count 4,
            // yet only bytes 2 and 3 are written.
            if ((index + count) > bytes.Length)
            {
                count = bytes.Length;
            }
            // The capacity is only a size hint and does not limit the output.
            StringBuilder sb = new StringBuilder(count * (2 + prefix.Length) + separator.Length * (count - 1));
            int n = 0;
            for (var i = index; i < bytes.Length; i++)
            {
                if (n >= count)
                {
                    break;
                }
                var d = bytes[i];
                // The builder is empty only before the first byte, so a separator never leads the
                // output.
                if (sb.Length > 0)
                {
                    sb.Append(separator);
                }
                sb.Append(prefix + d.ToString("x2"));

                n++;
            }
            return sb.ToString();
        }

        public static string ToString(Stream stream)
        {
            if (stream == null || stream.Length == 0)
            {
                return string.Empty;
            }
            return ToString(stream, " ", string.Empty, 0, (int)stream.Length);
        }

        public static string ToString(Stream stream, string separator, string prefix, int index, int count)
        {
            if (stream == null || stream.Length == 0)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            int n = 0;
            // The stream must support Length and Seek, and Seek is outside the try, so its errors
            // reach the caller. The stream is left positioned just after the last byte read.
            stream.Seek(index, SeekOrigin.Begin);
            while (true)
            {
                if (n >= count)
                {
                    break;
                }
                // Reaching end of stream (-1) or a read error ends the output early, and the bytes
                // already formatted are still returned.
                try
                {
                    var d = stream.ReadByte();
                    if (d == -1)
                    {
                        break;
                    }
                    if (sb.Length > 0)
                    {
                        sb.Append(separator);
                    }
                    sb.Append(prefix + d.ToString("x2"));
                }
                catch (Exception)
                {
                    break;
                }
                n++;
            }
            return sb.ToString();
        }

        public static byte[] GetBytes(string input)
        {
            // Spaces, commas, dashes, underscores and "0x" all act as separators, so "0x01, 0x02"
            // splits into "01" and "02" and gives {1, 2}. A null input throws.
            var bytesAr = input.Split(new string[] { " ", "0x", ",", "-", "_" }, StringSplitOptions.RemoveEmptyEntries);
            if (bytesAr == null || bytesAr.Length == 0)
            {

                // Input made only of separators gives null, not an empty array.
                return null;
            }
            // A first token longer than two characters is taken as one packed hex run, e.g.
            // "0102ab" gives {1, 2, 171}; the tokens, joined without prefixes or separators, are sliced in pairs.
            if (bytesAr[0].Length > 2)
            {
                string packed = string.Concat(bytesAr);
                // Integer division drops an odd last digit, so "abc" gives {171}.
                int len = packed.Length / 2;
                byte[] bytes = new byte[len];

                for(int i=0; i <len; ++i)
                {
                    string hexPair = packed.Substring(i * 2, 2);
                    bytes[i] = Convert.ToByte(hexPair, 16);
                }
                return bytes;
            }

            byte[] result = new byte[bytesAr.Length];
            // Each token is read as one hex byte, so "1 ff" gives {1, 255}. A later token worth
            // more than 255, such as "0203", throws OverflowException, and non-hex text throws
            // FormatException.
            for (var i = 0; i < bytesAr.Length; ++i)
            {
                result[i] = Convert.ToByte(bytesAr[i], 16);
            }
            return result;
        }
    }
}
