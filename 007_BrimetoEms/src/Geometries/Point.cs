using System;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Geometries
{
    /// <summary>
    /// The Point class represents a vertex in projected space within a Geodatabase.
    /// </summary>
    [Code(Developers.Peter)]
    public class Point : Base.Geometry, IPosition
    {
        /// <summary>
        /// An empty read-only point.
        /// </summary>
        public static readonly Point Empty = new Point();

        /// <summary>
        /// Initializes a new empty instance of the <see cref="Point"/> class.
        /// </summary>
        public Point()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class with the specified values.
        /// </summary>
        /// <param name="x">The X position of this instance.</param>
        /// <param name="y">The Y position of this instance.</param>
        /// <param name="coordinateType">The type of coordinate this instance.</param>
        /// <param name="latitude">The optional latitude this instance.</param>
        /// <param name="longitude">The optional longitude this instance.</param>
        public Point(
            Double x,
            Double y,
            CoordinateType coordinateType,
            Double latitude = Double.NaN,
            Double longitude = Double.NaN)
        {
            // Latitude and longitude default to NaN, so a point built without them carries NaN
            // rather than zero for the geographic position.
            Coordinate = new Coordinate(x, y, coordinateType, latitude, longitude);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class with the specified values.
        /// </summary>
        /// <param name="x">The X position of this instance.</param>
        /// <param name="y">The Y position of this instance.</param>
        /// <param name="z">The Z position of this instance.</param>
        /// <param name="coordinateType">The type of coordinate this instance.</param>
        /// <param name="latitude">The optional latitude this instance.</param>
        /// <param name="longitude">The optional longitude this instance.</param>
        /// <param name="height">The optional height this instance.</param>
        public Point(
            Double x,
            Double y,
            Double z,
            CoordinateType coordinateType,
            Double latitude = Double.NaN,
            Double longitude = Double.NaN,
            Double height = Double.NaN)
        {
            Coordinate = new CoordinateZ(
                x,
                y,
                z,
                coordinateType,
                latitude,
                longitude,
                height);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class with the specified values.
        /// </summary>
        /// <param name="x">The X position of this instance.</param>
        /// <param name="y">The Y position of this instance.</param>
        /// <param name="z">The Z position of this instance.</param>
        /// <param name="measure">The measure of this instance.</param>
        /// <param name="coordinateType">The type of coordinate this instance.</param>
        /// <param name="latitude">The optional latitude this instance.</param>
        /// <param name="longitude">The optional longitude this instance.</param>
        /// <param name="height">The optional height this instance.</param>
        public Point(
            Double x,
            Double y,
            Double z,
            Double measure,
            CoordinateType coordinateType,
            Double latitude = Double.NaN,
            Double longitude = Double.NaN,
            Double height = Double.NaN)
        {
            Coordinate = new CoordinateZM(
                x,
                y,
                z,
                measure,
                coordinateType,
                latitude,
                longitude,
                height);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class with the specified <see cref="Coordinate"/>.
        /// </summary>
        /// <param name="coordinate">The <see cref="Coordinate"/> of this instance.</param>
        public Point(Coordinate coordinate)
        {
            // A null coordinate is accepted and makes the point empty; the parameterless
            // constructor relies on this to build Empty.
            Coordinate = coordinate;
        }

        /// <summary>
        /// Gets this coordinate.
        /// </summary>
        public Coordinate Coordinate { get; set; }

        /// <summary>
        /// Explicit implementation, so the coordinate is reachable through IPosition without adding
        /// a second public member.
        /// </summary>
        Coordinate IPosition.GetCoordinate()
        {
            return Coordinate;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty,
        /// meaning no <see cref="Coordinate"/> exists.
        /// </summary>
        public override Boolean IsEmpty
        {
            get
            {
                return Coordinate == null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a Z ordinate.
        /// </summary>
        public override Boolean Is3D
        {
            get
            {
                // Checks for null first so an empty point reports false instead of throwing.
                return Coordinate != null && Coordinate.Is3D;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has an Measured ordinate.
        /// </summary>
        public override Boolean IsMeasured
        {
            get
            {
                return Coordinate != null && Coordinate.IsMeasured;
            }
        }

        /// <summary>
        /// Gets the coordinates that define the bounding box that describes this instance.
        /// </summary>
        /// <returns>An enevelope in the Latitude-Longitude space for this instance.</returns>
        public override EnvelopeLL GetBoundingBox()
        {
            // Like an empty line, an empty point has no box: callers get null.
            return Coordinate == null ? null : Coordinate.GetBoundingBox();
        }

        /// <summary>
        /// Gets the type of this geometry.
        /// </summary>
        public override GeometryType Type
        {
            get
            {
                return GeometryType.Point;
            }
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="object"/>.</returns>
        public override Int32 GetHashCode()
        {
            // Overridden only alongside Equals to keep the pair consistent; the base decides how
            // both behave.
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
            if (Coordinate == null)
            {
                // Empty points all hash to zero, which matches them comparing equal through
                // SpatialObject.Equals on two null coordinates.
                return 0;
            }

            return Coordinate.GetHashCode(options);
        }

        /// <summary>
        /// Checks if this instance is equal to another instance. 
        /// </summary>
        /// <param name="obj">The object to compare this instance to.</param>
        /// <param name="options">Options to consider when processing equality</param>
        /// <returns>True if these instances are equal, false otherwise.</returns>
        public override Boolean Equals(Object obj, SpatialEqualityOptions options)
        {
            var other = obj as Point;
            // The as-cast makes a non-Point or a null argument unequal instead of throwing.
            return other != null && SpatialObject.Equals(Coordinate, other.Coordinate, options);
        }

        /// <summary>
        /// Returns a value that indicates whether two specified points are the same value.
        /// </summary>
        /// <param name="left"> Point one to compare.</param>
        /// <param name="right">Point two to compare.</param>
        /// <returns>true if point1 and point2 are the same value; otherwise, false.</returns>
        public static Boolean operator ==(Point left, Point right)
        {
            // ReferenceEquals is used because == here would call this operator again and recurse.
            if (Object.ReferenceEquals(left, null) && Object.ReferenceEquals(right, null))
            {
                return true;
            }

            if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
            {
                return false;
            }

            // Uses the single-argument Equals, so the operator follows the base class's default
            // options rather than any caller-supplied ones.
            return left.Equals(right);
        }

        /// <summary>
        /// Returns a value that indicates whether two specified points are not the same value.
        /// </summary>
        /// <param name="left"> Point one to compare.</param>
        /// <param name="right">Point two to compare.</param>
        /// <returns>true if point1 and point2 are not the same value; otherwise, false.</returns>
        public static Boolean operator !=(Point left, Point right)
        {
            return !(left == right);
        }
    }
}
