namespace Brimeto.Ems.Cross {
  using System;

  /// <summary>
  /// Default values for framework uses
  /// </summary>
  [Code(Developers.Peter)]
  public static class Defaults {
    /// <summary>
    /// Default id
    /// </summary>
    public const int Id = 0;

    /// <summary>
    /// Default Guid value
    /// </summary>
    public static readonly Guid Guid = Guid.Empty;

    /// <summary>
    /// Default DateTime value
    /// </summary>
    public static readonly DateTime DateTime = DateTime.MinValue;

    /// <summary>
    /// Default string value
    /// </summary>
    public const string String = "";

    /// <summary>
    /// Default double value
    /// </summary>
    public const double Double = double.NaN;

    /// <summary>
    /// Double value marking a missing CoreX value
    /// </summary>
    public const double Double_CoreX_Missing = -9.99E+27;

    /// <summary>
    /// Limit at or below which a CoreX double value counts as missing
    /// </summary>
    public const Double Double_CoreX_Missing_Limit = -9.99E+26;

    /// <summary>
    /// Default Float value
    /// </summary>
    public const float Float = float.NaN;

    /// <summary>
    /// Default integer value
    /// </summary>
    public const int Int = int.MinValue;

    /// <summary>
    /// Default long value
    /// </summary>
    public const long Long = long.MinValue;

    /// <summary>
    /// Default exception value
    /// </summary>
    public const Exception Exception = null;

    /// <summary>
    /// Default boolean
    /// </summary>
    public const bool Bool = false;

    /// <summary>
    /// Default EPSG
    /// </summary>
    public const int Epsg = 0;

    /// <summary>
    /// Default height filter priority = -100
    /// </summary>
    public const int PositionHeightFilterPriority = -100;

    /// <summary>
    /// Default position filter priority = 100
    /// </summary>
    public const int PositionTranformationFilterPriority = 100;

    /// <summary>
    /// Validate the default value of the specified Int value.
    /// </summary>
    /// <param name="id">int numeric value to check</param>
    /// <returns>true if the specified Int value conforms to default</returns>
    public static bool IsDefaultId(int id) {
      // The Id default is 0, unlike the Int default of int.MinValue. Use this check for
      // identifiers.
      return id == Id;
    }

    /// <summary>
    /// Validate the default value of the specified Int value.
    /// </summary>
    /// <param name="value">int numeric value to check</param>
    /// <returns>true if the specified Int value conforms to default</returns>
    public static bool IsDefaultValue(int value) {
      // Only int.MinValue marks an unset int, so zero counts as a real value here.
      return value == Int;
    }

    /// <summary>
    /// Validate the default value of the specified Guid value.
    /// </summary>
    /// <param name="value">Guid value to check</param>
    /// <returns>true if the specified Guid value conforms to default</returns>
    public static bool IsDefaultValue(Guid value) {
      // Only Guid.Empty counts as default.
      return value == Guid;
    }

    /// <summary>
    /// Validate the default value of the specified DateTime value.
    /// </summary>
    /// <param name="value">DateTime value to check</param>
    /// <returns>true if the specified DateTime value conforms to default</returns>
    public static bool IsDefaultValue(DateTime value) {
      // DateTime equality compares ticks only, so MinValue of any Kind matches.
      return value == DateTime;
    }

    /// <summary>
    /// Validate the default value of the specified string value.
    /// </summary>
    /// <param name="value">string value to check</param>
    /// <returns>true if the specified string value conforms to default</returns>
    public static bool IsDefaultValue(string value) {
      // Only the empty string is default. Null is not, because string == compares values.
      return value == String;
    }

    /// <summary>
    /// Validate the default value of the specified Double value.
    /// </summary>
    /// <param name="value">double value to check</param>
    /// <returns>true if the specified double value conforms to default</returns>
    public static bool IsDefaultValue(this double value) {
      // IsNaN is needed because NaN never equals itself, so comparing with Double would always be
      // false.
      return double.IsNaN(value);
    }

    /// <summary>
    /// Validate the default value of the specified Float value.
    /// </summary>
    /// <param name="value">float value to check</param>
    /// <returns>true if the specified float value conforms to default</returns>
    public static bool IsDefaultValue(float value) {
      // IsNaN is needed because NaN never equals itself, so value == Float would always be false.
      return float.IsNaN(value);
    }

    /// <summary>
    /// Validate the default value of the specified long value.
    /// </summary>
    /// <param name="value">long value to check</param>
    /// <returns>true if the specified long value conforms to default</returns>
    public static bool IsDefaultValue(long value) {
      // Only long.MinValue counts as default, so zero counts as a real value.
      return value == Long;
    }

    /// <summary>
    /// Validate the default value of the specified Exception value.
    /// </summary>
    /// <param name="value">Exception value to check</param>
    /// <returns>true if the specified Exception value conforms to default</returns>
    public static bool IsDefaultValue(Exception value) {
      // Only null counts as default.
      return value == null;
    }

    /// <summary>
    /// Validate the CoreX value of the specified double value.
    /// </summary>
    /// <param name="value">double value to check</param>
    /// <returns>true if the specified double value conforms to CoreX</returns>
    public static bool IsValidCoreXValue(double value) {
      // Values at or below -9.99E+26 count as missing, and the marker -9.99E+27 lies well below
      // that limit. NaN also returns false, since every comparison with NaN is false.
      return value > Double_CoreX_Missing_Limit;
    }

    /// <summary>
    /// Validate the EPSG code is a default one.
    /// </summary>
    /// <param name="epsg">EPSG code</param>
    /// <returns>true if the specified EPSG code os default</returns>
    public static bool IsDefaultEpsg(int epsg) {
      // Only EPSG code 0 counts as default.
      return epsg == Epsg;
    }
  }
}
