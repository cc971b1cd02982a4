using System;
using System.Collections.Generic;
using System.Linq;

using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Geometries
{
    /// <summary>
    /// The fundamental 2-dimensional geometry primitive in the SQL geometry data type.
    /// </summary>
    [Code(Developers.Peter)]
    public class Polygon : Base.Geometry, ISurface
    {
        /// <summary>
        /// A read-only empty <see cref="Polygon"/> instance.
        /// </summary>
        public static readonly Polygon Empty = new Polygon();

        /// <summary>
        /// Initializes a new empty instance of the <see cref="Polygon"/> class.
        /// </summary>
        public Polygon()
            : this(null, new LinearRing[0])
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class with the specified shell exterior and hole interiors.
        /// </summary>
        /// <param name="shell">The <see cref="LinearRing"/> to use as the shell exterior.</param>
        /// <param name="holes">An <see cref="IEnumerable{T}"/> of <see cref="LinearRing">LinearRings</see> to use as the hole interiors.</param>
        public Polygon(LinearRing shell, IEnumerable<LinearRing> holes)
        {
            Shell = shell;
            // A null holes argument becomes an empty collection, so Holes is never null after
            // construction.
            Holes = new SpatialReadOnlyCollection<LinearRing>(holes ?? new LinearRing[0]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class with the specified shell exterior and hole interiors.
        /// </summary>
        /// <param name="shell">The <see cref="LinearRing"/> to use as the shell exterior.</param>
        /// <param name="holes">An <see cref="IEnumerable{T}"/> of <see cref="LinearRing">LinearRings</see> to use as the hole interiors.</param>
        public Polygon(LinearRing shell, params LinearRing[] holes)
            : this(shell, holes.AsEnumerable())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class with the specified shell exterior and no hole interiors.
        /// </summary>
        /// <param name="shell">The <see cref="LinearRing"/> to use as the shell exterior.</param>
        public Polygon(params Coordinate[] shell)
            : this(new LinearRing(shell), new LinearRing[0])
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon"/> class with the specified shell exterior and no hole interiors.
        /// </summary>
        /// <param name="shell">The <see cref="LinearRing"/> to use as the shell exterior.</param>
        public Polygon(IEnumerable<Coordinate> shell)
            : this(new LinearRing(shell), new LinearRing[0])
        {
        }

        /// <summary>
        /// Returns <see cref="LinearRing"/> representing the exterior boundary of the polygon.
        /// </summary>
        public LinearRing Shell { get; private set; }

        /// <summary>
        /// Returns an array of <see cref="LinearRing"/>, representing the interior boundaries of the polygon.
        /// </summary>
        public SpatialReadOnlyCollection<LinearRing> Holes { get; private set; }

        /// <summary>
        /// Gets a value indicating whether or not this instance is empty.
        /// </summary>
        public override Boolean IsEmpty
        {
            get
            {
                // LineString's operator (LinearRing has none of its own) compares against null,
                // so a null shell is caught before IsEmpty is read.
                return Shell == null || Shell.IsEmpty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a Z ordinate.
        /// </summary>
        public override Boolean Is3D
        {
            get
            {
                return !IsEmpty && Shell.Is3D;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a Measured ordinate.
        /// </summary>
        public override Boolean IsMeasured
        {
            get
            {
                return !IsEmpty && Shell.IsMeasured;
            }
        }

        /// <summary>
        /// Gets the type of this geometry.
        /// </summary>
        public override GeometryType Type
        {
            get
            {
                return GeometryType.Polygon;
            }
        }

        /// <summary>
        /// Gets the coordinates that define the bounding box that describes this instance.
        /// </summary>
        /// <returns>An envelope in the Latitude-Longitude space for this instance.</returns>
        public override EnvelopeLL GetBoundingBox()
        {
            // Only the shell is used because holes lie inside it and cannot widen the box. Throws
            // when Shell is null.
            return Shell.GetBoundingBox();
        }

        /// <summary>
        /// Gets the calculated area of this instance.
        /// </summary>
        public SquareMeter Area
        {
            get
            {
                var calculator = GeoContext.Current.GeodeticCalculator;
                SquareMeter start = calculator.CalculateArea(Shell.Coordinates);
                // Subtracts each hole's geodetic area from the shell's area. For example, a 1000
                // square meter shell with holes of 100 and 50 gives 850.
                return Holes.Aggregate(start, (current, hole) => current - calculator.CalculateArea(hole.Coordinates));
            }
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="object"/>.</returns>
        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Checks if this instance is equal to another instance. 
        /// </summary>
        /// <param name="obj">The object to compare this instance to.</param>
        /// <returns>True if these instances are equal, false otherwise.</returns>
        public override Boolean Equals(Object obj)
        {
            return base.Equals(obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <param name="options">Options to consider when processing hash code</param>
        /// <returns>A hash code for the current <see cref="object"/>.</returns>
        public override Int32 GetHashCode(SpatialEqualityOptions options)
        {
            // Multiplying the shell hash by 397 before the XOR keeps swapped shell and hole hashes
            // from cancelling out.
            return (Shell != null ? Shell.GetHashCode(options) : 0) * 397 ^ (Holes != null ? Holes.GetHashCode(options) : 0);
        }

        /// <summary>
        /// Checks if this instance is equal to another instance. 
        /// </summary>
        /// <param name="obj">The object to compare this instance to.</param>
        /// <param name="options">Options to consider when processing equality</param>
        /// <returns>True if these instances are equal, false otherwise.</returns>
        public override Boolean Equals(Object obj, SpatialEqualityOptions options)
        {
            var other = obj as Polygon;
            if (other == null)
            {
                return false;
            }

            if (IsEmpty && other.IsEmpty)
            {
                // Both empty means equal even if their hole lists differ, because emptiness
                // depends only on the shell.
                return true; // Equal since they're empty.
            }

            // If the shells are equal, check the count and compare the holes.
            return
                !IsEmpty && !other.IsEmpty
                && Shell.Equals(other.Shell, options)
                && Holes.Count == other.Holes.Count
                && !Holes.Where((t, i) => !t.Equals(other.Holes[i], options)).Any();
        }

        /// <summary>
        /// Returns a value that indicates whether two specified polygons are the same value.
        /// </summary>
        /// <param name="left"> Point one to compare.</param>
        /// <param name="right">Point two to compare.</param>
        /// <returns>true if point1 and point2 are the same value; otherwise, false.</returns>
        public static Boolean operator ==(Polygon left, Polygon right)
        {
            if (Object.ReferenceEquals(left, null) && Object.ReferenceEquals(right, null))
            {
                return true;
            }

            if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Returns a value that indicates whether two specified polygons are not the same value.
        /// </summary>
        /// <param name="left"> Point one to compare.</param>
        /// <param name="right">Point two to compare.</param>
        /// <returns>true if point1 and point2 are not the same value; otherwise, false.</returns>
        public static Boolean operator !=(Polygon left, Polygon right)
        {
            return !(left == right);
        }
    }
}
