/*
 * Routes every equality entry point to the two abstract methods that take SpatialEqualityOptions:
 * the parameterless Equals and GetHashCode, Equals2D and Equals3D. A subclass therefore implements
 * only those two and stays consistent across all the others. ToWktString hands the geometry to
 * Wkt.Serialize, which adds the SRID prefix.
 */
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Geometries;

namespace Brimeto.Ems.Base
{
    /// <summary>
    /// Base of all geometries; equality and hashing follow the current <see cref="GeoContext"/>
    /// options unless options are given.
    /// </summary>
    [Code(Developers.Peter)]
    public abstract class Geometry : IGeometry
    {
        public abstract bool IsEmpty { get; }
        public abstract bool Is3D { get; }
        public abstract bool IsMeasured { get; }
        public abstract GeometryType Type { get; }
        public abstract EnvelopeLL GetBoundingBox();
        public abstract bool Equals(object obj, SpatialEqualityOptions options);
        public abstract int GetHashCode(SpatialEqualityOptions options);

        public bool Equals2D(object obj)
        {
            return Equals(obj, GeoContext.Current.EqualityOptions.To2D());
        }

        public bool Equals3D(object obj)
        {
            return Equals(obj, GeoContext.Current.EqualityOptions.To3D());
        }

        public override bool Equals(object obj)
        {
            return Equals(obj, GeoContext.Current.EqualityOptions);
        }

        /// <summary>
        /// The hash follows the current options, so a geometry kept in a hash set or dictionary is
        /// found again only while those options stay unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            return GetHashCode(GeoContext.Current.EqualityOptions);
        }

        public string ToWktString()
        {
            return Wkt.Serialize(this);
        }
    }
}
