using System.Collections;
using System.Collections.Generic;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base {
  /// <summary>
  /// Provides an easy way to instantiate an <see cref="IEnumerable{T}"/> using an enumerator.
  /// </summary>
  /// <typeparam name="T">The type of the elements in the enumerator.</typeparam>
  [Code(Developers.Peter)]
  public sealed class SimpleEnumerable<T> : IEnumerable<T> {
    readonly IEnumerator<T> _enumerator;

    internal SimpleEnumerable(IEnumerator<T> enumerator) {
      _enumerator = enumerator;
    }

    /// <summary>
    /// Both GetEnumerator methods return the one stored enumerator, never a new one, so the
    /// sequence can be walked only once.
    /// </summary>
    public IEnumerator<T> GetEnumerator() {
      return _enumerator;
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return _enumerator;
    }
  }
}
