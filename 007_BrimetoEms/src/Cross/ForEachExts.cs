namespace Brimeto.Ems.Cross {
  using System;
  using System.Collections.Generic;
  [Code(Developers.Peter)]
  public static class ForEachExts {
    /// <typeparam name="T">any type</typeparam>
    /// <param name="source">container instance</param>
    /// <param name="action">operation</param>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) {
      // This runs at once in source order. An exception from action stops the loop.
      foreach (var item in source) action(item);
    }
  }
}
