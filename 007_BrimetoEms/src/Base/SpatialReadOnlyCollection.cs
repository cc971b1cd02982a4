/*
 * Gives a read-only list of spatial elements equality and hashing that work element by element, in
 * order, under SpatialEqualityOptions. The parameterless overrides and the 2D and 3D variants take
 * their options from GeoContext.Current, so their results follow any change to those options.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base
{
    [Code(Developers.Peter)]
    public partial class SpatialReadOnlyCollection<TElement> : ReadOnlyCollection<TElement>, ISpatialEquatable where TElement : ISpatialEquatable
    {
        public bool Equals(object obj, SpatialEqualityOptions options)
        {
            var other = obj as SpatialReadOnlyCollection<TElement>;
            if (other == null)
                return false;

            if (Count != other.Count)
                return false;

            // Equal only if every element matches the one at the same index; the lambda looks for
            // any mismatch. Two empty collections are equal.
            return !this.Where((t, i) => !SpatialObject.Equals(t, other[i], options)).Any();
        }

        public bool IsEmpty
        {
            get { return Count == 0; }
        }

        public int GetHashCode(SpatialEqualityOptions options)
        {
            // An order-sensitive fold seeded with 0. For element hashes h1 and h2, the result is
            // (h1*397)^h2. An empty collection hashes to 0.
            return
                this.Select(x => x.GetHashCode(options))
                    .Aggregate(0, (current, result) => (current)*397 ^ result);
        }

        public override int GetHashCode()
        {
            return GetHashCode(GeoContext.Current.EqualityOptions);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj, GeoContext.Current.EqualityOptions);
        }

        public bool Equals2D(object obj)
        {
            return Equals(obj, GeoContext.Current.EqualityOptions.To2D());
        }

        public bool Equals3D(object obj)
        {
            return Equals(obj, GeoContext.Current.EqualityOptions.To3D());
        }

        public static bool Equals(object obj1, object obj2, SpatialEqualityOptions options)
        {
            var obj1Ex = obj1 as ISpatialEquatable;
            if (obj1Ex != null)
            {
                return obj1Ex.Equals(obj2, options);
            }

            // A null or non-spatial obj1 falls back to object.Equals, where two nulls compare
            // equal.
            return Equals(obj1, obj2);
        }
    }
}
