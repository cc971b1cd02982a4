namespace Brimeto.Ems.Cross {
  using System.Globalization;

  /// <summary>
  /// Number extensions to floating point numbers stringization
  /// Useful for floating point to locale independent stringization
  /// </summary>
  [Code(Developers.Peter)]
  public static class NumberExts {
    /// <summary>
    /// General floating point number stringization in locale independent manner
    /// </summary>
    /// <param name="number">number to convert</param>
    /// <param name="format">format to apply</param>
    /// <returns>invariant string representation</returns>
    public static string ToInvariantString(this float number, string format) {
      // InvariantInfo always uses "." as the decimal separator, so 1.5 gives "1.5" in every
      // culture. A null or empty format acts as "G".
      return number.ToString(format, NumberFormatInfo.InvariantInfo);
    }

    /// <summary>
    /// General double floating point number stringization in locale independent manner
    /// </summary>
    /// <param name="number">number to convert</param>
    /// <param name="format">format to apply</param>
    /// <returns>invariant string representation</returns>
    public static string ToInvariantString(this double number, string format) {
      // Culture-independent, like the float overload. NaN formats as "NaN".
      return number.ToString(format, NumberFormatInfo.InvariantInfo);
    }

    /// <summary>
    /// Any number in its default form, in locale independent manner, e.g. for SQL text.
    /// </summary>
    public static string ToInvariantString<T>(this T number) where T : System.IFormattable {
      return number.ToString(null, NumberFormatInfo.InvariantInfo);
    }
  }
}
