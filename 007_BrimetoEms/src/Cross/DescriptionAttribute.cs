namespace Brimeto.Ems.Cross {
  using System;

  /// <summary>
  /// DescriptionAttribute to be applied to the corresponding meta data
  /// </summary>
  [Code(Developers.Peter)]
  [AttributeUsage(AttributeTargets.Field)]
  public class DescriptionAttribute : Attribute {
    /// <summary>
    /// Description Text itself
    /// </summary>
    public string Text { get; private set; }

    /// <summary>
    /// Description Attribute constructor
    /// </summary>
    /// <param name="text">Topic text</param>
    public DescriptionAttribute(string text) {
      // EnumExts.GetDesc reads this from enum fields, and Text replaces the member name in its
      // output.
      this.Text = text;
    }
  }
}
