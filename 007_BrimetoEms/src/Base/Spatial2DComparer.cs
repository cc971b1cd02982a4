using System.Collections.Generic;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base {
  /// <summary>
  /// A custom comparer that can be used to check for spatial equality. It assumes that the underlying object
  /// uses <see cref="SpatialObject.Equals2D(object,object)"/> for equality.
  /// </summary>
  [Code(Developers.Peter)]
  public class Spatial2DComparer<T> : IEqualityComparer<T> where T : ISpatialEquatable {
    /// <summary>
    /// Checks whether two spatial objects are spatially equal.
    /// </summary>
    /// <param name="x">The object to compare.</param>
    /// <param name="y">The object to compare with.</param>
    /// <returns>True or False</returns>
    public bool Equals(T x, T y) {
      return SpatialObject.Equals2D(x, y);
    }

    public int GetHashCode(T obj) {
      // The options are read from GeoContext.Current on each call and reduced to 2D to match
      // Equals2D. Changing them while keys are stored changes those keys' hashes.
      return obj.GetHashCode(GeoContext.Current.EqualityOptions.To2D());
    }
  }
}
