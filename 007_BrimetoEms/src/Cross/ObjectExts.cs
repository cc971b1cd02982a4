namespace Brimeto.Ems.Cross {

  using System;

  /// <summary>
  /// Object extension
  /// </summary>
  [Code(Developers.Peter)]
  public static class ObjectExts {
    /// <summary>
    /// Conversion from one <see cref="object"/> type to another
    /// </summary>
    /// <typeparam name="T">type to convert to</typeparam>
    /// <param name="obj">object to convert</param>
    /// <returns>converted object to T</returns>
    public static T To<T>(this object obj) {
      // Null gives default(T), for example 0 for int. Any other value goes through
      // Convert.ChangeType, which throws when it can't convert.
      return (obj == null) ? default(T) : (T)Convert.ChangeType(obj, typeof(T));
    }
  }
}
