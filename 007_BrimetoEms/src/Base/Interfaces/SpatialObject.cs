using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base.Interfaces
{
    /// <summary>
    /// Spatial equality of any two values: an ISpatialEquatable decides with the options, anything
    /// else falls back to object.Equals, where two nulls are equal.
    /// </summary>
    [Code(Developers.Peter)]
    public static class SpatialObject
    {
        public static bool Equals(object obj1, object obj2, SpatialEqualityOptions options)
        {
            var obj1Ex = obj1 as ISpatialEquatable;
            if (obj1Ex != null)
                return obj1Ex.Equals(obj2, options);
            return object.Equals(obj1, obj2);
        }

        public static bool Equals2D(object obj1, object obj2)
        {
            return Equals(obj1, obj2, GeoContext.Current.EqualityOptions.To2D());
        }

        public static bool Equals3D(object obj1, object obj2)
        {
            return Equals(obj1, obj2, GeoContext.Current.EqualityOptions.To3D());
        }
    }
}
