/*
 * Describes a circle by center and radius in metres and turns it into a latitude/longitude box or
 * a polygon. The bounding box is a flat degree estimate from the radius. ToPolygon instead walks
 * geodesic lines from the center through the current geodetic calculator. Equality and hashing use
 * only radius and center, not the stored coordinates.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cogo;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Geometries
{
    /// <summary>
    /// A full circle: a center coordinate and a radius in metres, with the coordinates it was
    /// defined by.
    /// </summary>
    [Code(Developers.Peter)]
    public class Circle : Geometry, ISurface, IHasArea
    {
        public Circle(Coordinate center, double radius, List<Coordinate> coordinates)
        {
            Center = center;
            Radius = radius;
            // A null coordinate list becomes an empty one, so Coordinates is not null right after
            // construction. A null center is kept and makes the circle empty.
            Coordinates = coordinates ?? new List<Coordinate>();
        }

        public Circle(double x, double y, double z, double radius, CoordinateType coordinateType, List<Coordinate> coordinates,
            double latitude = Double.NaN, double longitude = Double.NaN, double height = Double.NaN)
            : this(new CoordinateZ(x, y, z, coordinateType, latitude, longitude, height), radius, coordinates)
        {
        }

        public Coordinate Center { get; private set; }
        public double Radius { get; private set; }
        public List<Coordinate> Coordinates { get; set; }

        public override GeometryType Type
        {
            get { return GeometryType.Circle; }
        }

        public override bool IsEmpty
        {
            get { return Center == null; }
        }

        public override bool Is3D
        {
            get { return Center != null && Center.Is3D; }
        }

        public override bool IsMeasured
        {
            get { return Center != null && Center.IsMeasured; }
        }

        /// <summary>
        /// The square around the center, taking 111120 m as one degree of latitude.
        /// </summary>
        public override EnvelopeLL GetBoundingBox()
        {
            // Example: a radius of 1111.2 m gives 0.01 degrees of latitude. At latitude 60 the
            // cosine is 0.5, so the longitude half-width is 0.02 degrees.
            var latDelta = Radius / 111120;
            // Needs a center. Near the poles the cosine nears zero and the longitude half-width
            // grows without bound.
            var lonDelta = latDelta / Math.Cos(Center.Latitude.ToRadian());
            return new EnvelopeLL(Center.Longitude - lonDelta, Center.Latitude - latDelta, Center.Longitude + lonDelta, Center.Latitude + latDelta);
        }

        /// <summary>
        /// The polygon through segments points on the circle, taken on the earth from the center
        /// at equal cartesian angles starting east.
        /// </summary>
        public Polygon ToPolygon(int segments)
        {
            var coordinates = new List<Coordinate>();
            for (int i = 0; i <= segments; i++)
            {
                // i % segments makes the last point repeat the first and close the ring; segments
                // = 4 gives angles 0, 90, 180, 270, 0. Segments must be positive, because zero
                // throws DivideByZeroException.
                var angle = 360.0 * (i % segments) / segments;
                coordinates.Add(GeoContext.Current.GeodeticCalculator.CalculateOrthodromicLine(Center, angle.TransformCartesianAngleAndGeographicAngle(), Radius).Coordinate2);
            }
            return new Polygon(coordinates);
        }

        public override bool Equals(object obj, SpatialEqualityOptions options)
        {
            var that = obj as Circle;
            return that != null && Radius.Equals(that.Radius) && SpatialObject.Equals(Center, that.Center, options);
        }

        public override int GetHashCode(SpatialEqualityOptions options)
        {
            return (Radius.GetHashCode() * 397) ^ (Center != null ? Center.GetHashCode(options) : 0);
        }
    }
}
