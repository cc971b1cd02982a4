namespace Brimeto.Ems.Cross {
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Some generic help for comparision
  /// </summary>
  [Code(Developers.Peter)]
  public static class Comparison {
    /// <summary>
    /// array comparision
    /// </summary>
    /// <typeparam name="T">any array type to be compared</typeparam>
    /// <param name="a1">array 1</param>
    /// <param name="a2">array 2</param>
    /// <returns>true if two arrays are identical in items count and their values</returns>
    public static bool ArraysEqual<T>(T[] a1, T[] a2) {
      // The same reference is equal, including two nulls. A single null is not.
      if (ReferenceEquals(a1, a2)) return true;
      if (a1 == null || a2 == null) return false;
      if (a1.Length != a2.Length) return false;

      // Items use the default comparer, so nested arrays compare by reference, not by content.
      EqualityComparer<T> comparer = EqualityComparer<T>.Default;
      for (int i = 0; i < a1.Length; ++i) {
        if (!comparer.Equals(a1[i], a2[i])) return false;
      }
      return true;
    }
  }
}
