/*
 * Removes duplicates from a sequence of ISpatialEquatable items through LINQ Distinct, using the
 * 2D or 3D comparer. Evaluation is deferred, and the first of any equal items is kept.
 */
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base.Interfaces
{
    [Code(Developers.Peter)]
    public static class SpatialExts
    {
        public static IEnumerable<TSource> Distinct2D<TSource>(this IEnumerable<TSource> source) where TSource : ISpatialEquatable
        {
            return source.Distinct(new Spatial2DComparer<TSource>());
        }

        public static IEnumerable<TSource> Distinct3D<TSource>(this IEnumerable<TSource> source) where TSource : ISpatialEquatable
        {
            return source.Distinct(new Spatial3DComparer<TSource>());
        }
    }
}
