/*
 * Parses an int from text, accepting leading punctuation and a 0x hex prefix.
 */
using System;
using System.Globalization;

namespace Brimeto.Types
{
	internal class NumericHelper
	{
		public static bool TryReadValue(string val, ref int outValue)
		{
			if (string.IsNullOrEmpty(val))
			{
				return false;
			}
			NumberStyles style = NumberStyles.Any;
			string value = val.TrimStart(';', ' ', '=', '\'', '"');
			if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			{
				value = value.Remove(0, 2);
				style = NumberStyles.HexNumber;
			}
			try
			{
				// Hex text is read as two's complement, so "0xFFFFFFFF" gives -1.
				outValue = int.Parse(value, style, null);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
