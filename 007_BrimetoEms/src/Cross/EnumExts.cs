namespace Brimeto.Ems.Cross {
  using System;
  using System.ComponentModel;
  using System.Reflection;
  using System.Linq;

  /// <summary>
  /// Enumeration extensions
  /// </summary>
  [Code(Developers.Peter)]
  public static class EnumExts {
    /// <summary>Gets the textual description for the value's Enum type if <see cref="DescriptionAttribute"/> is present; default otherwise</summary>
    public static string GetDesc(this Enum value) {
      var type = value.GetType();

      var names = Enum.GetNames(type);
      // Flags values print as comma-separated names, and each one is looked up on its own. A name
      // with no matching field, such as the number of an undefined value, is kept unchanged.
      var result = value.ToString().Split(',').Select(x => {
        var field = type.GetField(x.Trim());
        if (field == null) return x;
        var descs = (DescriptionAttribute[])
          field
          .GetCustomAttributes(typeof(DescriptionAttribute), false);
        return descs.Length > 0 ? descs[0].Text : x;
      });

      return string.Join(" | ", result);
    }
  }
}
