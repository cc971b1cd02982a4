/*
 * Computes lines and lengths on a sphere of the inherited Radius. It finds a destination from a
 * start, heading and distance, and measures a coordinate sequence as the sum of its great-circle
 * legs. It also gives Mercator meridional parts and meridional arc length. Angles are taken in
 * degrees and turned into radians for Math, and results are cast to Meter in the unit of Radius.
 */
using System;
using System.Linq;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Algorithms.Geodesy
{
    /// <summary>
    /// The sphere model: great-circle lines and lengths on the mean earth radius. It is the
    /// calculator <see cref="GeoContext"/> starts with.
    /// </summary>
    [Code(Developers.Peter)]
    class SphericalCalculator : SphereCalculator
    {
        public override GeodeticLine CalculateOrthodromicLine(IPosition point, double heading, double distance)
        {
            var start = point.GetCoordinate();
            var lat1 = Degree.ToRadian(start.Latitude);
            var lon1 = Degree.ToRadian(start.Longitude);
            var theta = Degree.ToRadian(heading);
            // Angular distance in radians. From (0, 0) with heading 90 and distance Radius·π/2,
            // delta is π/2, lat2 is asin(0) = 0 and lon2 is atan2(1, 0) = π/2, so the end point is
            // (0, 90).
            var delta = distance / Radius;
            var lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(delta) + Math.Cos(lat1) * Math.Sin(delta) * Math.Cos(theta));
            var lon2 = lon1 + Math.Atan2(Math.Sin(theta) * Math.Sin(delta) * Math.Cos(lat1), Math.Cos(delta) - Math.Sin(lat1) * Math.Sin(lat2));
            var lon = Radian.ToDegree(lon2);
            // The atan2 term can carry the longitude past ±180; for example, a start of 170 plus
            // 20 gives 190, which becomes -170.
            Coordinate.NormalizeLongitude(ref lon);
            return new GeodeticLine(start, new Coordinate(Radian.ToDegree(lat2), lon));
        }

        /// <summary>
        /// No intermediate points are computed: both this line and the loxodromic one are made of
        /// just the two end coordinates.
        /// </summary>
        public override GeodeticLine CalculateOrthodromicLine(IPosition point1, IPosition point2)
        {
            return new GeodeticLine(point1.GetCoordinate(), point2.GetCoordinate());
        }

        public override GeodeticLine CalculateLoxodromicLine(IPosition point1, IPosition point2)
        {
            return new GeodeticLine(point1.GetCoordinate(), point2.GetCoordinate());
        }

        public override Meter CalculateLength(CoordinateSequence coordinates)
        {
            double length = 0;
            // Sums the legs between neighbours, so fewer than two coordinates leave the length at
            // 0.
            for (int i = 1; i < coordinates.Count; i++)
                length += Distance(coordinates[i - 1], coordinates[i]);
            return (Meter)length;
        }

        /// <summary>
        /// Distance from the equator on a Mercator chart: R·ln(tan(π/4 + φ/2)).
        /// </summary>
        public override Meter CalculateMeridionalParts(double latitude)
        {
            return (Meter)(Radius * Math.Log(Math.Tan(Math.PI / 4 + Degree.ToRadian(latitude) / 2)));
        }

        /// <summary>
        /// Arc length of the meridian from the equator: R·φ.
        /// </summary>
        public override Meter CalculateMeridionalDistance(double latitude)
        {
            return (Meter)(Radius * Degree.ToRadian(latitude));
        }

        /// <summary>
        /// Great-circle distance by the haversine formula.
        /// </summary>
        private double Distance(Coordinate c1, Coordinate c2)
        {
            var dLat = Degree.ToRadian(c2.Latitude - c1.Latitude);
            var dLon = Degree.ToRadian(c2.Longitude - c1.Longitude);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(Degree.ToRadian(c1.Latitude)) * Math.Cos(Degree.ToRadian(c2.Latitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // Rounding can push sqrt(a) just above 1, where Asin would return NaN, so it is
            // clamped to 1.
            return 2 * Radius * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }
    }
}
