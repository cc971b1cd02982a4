/*
 * Base class for geodetic measurements on a sphere of radius Radius, defaulting to 6371008.7714 m.
 * It gives lengths and areas of circles, arcs, latitude/longitude boxes and closed rings using
 * spherical-cap formulas, leaving line construction, sequence length and meridional values to
 * derived classes. Arc results are the circle result scaled by the fraction of 360° swept. Static
 * helpers normalize longitudes before subtracting and convert angles to meters with a fixed
 * meters-per-degree factor that does not follow Radius.
 */
using System;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Mathematic;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Algorithms.Geodesy
{
    [Code(Developers.Peter)]
    abstract class SphereCalculator : IGeodeticCalculator
    {
        public SphereCalculator(double radius = 6371008.7714)
        {
            Radius = radius;
        }

        public double Radius { get; protected set; }

        #region virtual functions
        public virtual Meter CalculateLength(Geometries.Circle circle)
        {
            // The circle's radius is a surface distance, so the cap angle is circle.Radius /
            // Radius and h is the cap height; √(h(2R−h)) equals R·sin(angle), the planar radius of
            // the rim, whose circumference is returned.
            double h = Radius * (1 - Math.Cos(circle.Radius / Radius));
            return (Meter)(2 * Math.PI * Math.Sqrt(h * (2 * Radius - h)));
        }

        public virtual Meter CalculateLength(Geometries.Arc arc)
        {
            // The swept angle is reduced modulo 360 and taken as a fraction of the full circle;
            // e.g. a 90° to 180° arc gives a quarter of the circle's length.
            return MathTool.ModPositive(arc.EndAngle - arc.StartAngle, 360) / 360 * CalculateLength(new Geometries.Circle(arc.Center, arc.Radius, arc.Coordinates));
        }

        public virtual Meter CalculateLength(EnvelopeLL boundingBox)
        {
            double latRatio = (boundingBox.Top - boundingBox.Bottom) / 360;
            double lonRatio = (boundingBox.Right - boundingBox.Left) / 360;
            // Left greater than Right means the box crosses the ±180° meridian; e.g. Left 170,
            // Right −170 gives −340/360 + 1 = 20/360.
            if (boundingBox.Left > boundingBox.Right)
                lonRatio = 1 + lonRatio;

            // With h = R(1 − sin φ), √(h(2R−h)) is R·cos φ, so sr1 and sr2 are the full
            // circumferences of the Top and Bottom parallels, and h1c and h2c are the box's two
            // edges along them.
            var height1 = Radius * (1 - Math.Sin(Degree.ToRadian(boundingBox.Top)));
            var height2 = Radius * (1 - Math.Sin(Degree.ToRadian(boundingBox.Bottom)));
            var sr1 = 2 * Math.PI * Math.Sqrt(height1 * (2 * Radius - height1));
            var sr2 = 2 * Math.PI * Math.Sqrt(height2 * (2 * Radius - height2));
            var h1c = sr1 * lonRatio;
            var h2c = sr2 * lonRatio;
            // Both meridian edges, each latRatio of a full great circle.
            var wc = 2 * Math.PI * Radius * latRatio * 2;
            return (Meter)(h1c + h2c + wc);
        }

        public virtual SquareMeter CalculateArea(CoordinateSequence coordinates)
        {
            double area = 0;
            // Fewer than four coordinates or an open ring returns zero; the sum is not made
            // absolute, so its sign follows the ring's direction.
            if (coordinates.Count > 3 && coordinates.IsClosed)
            {
                for (int i = 0; i < coordinates.Count - 1; i++)
                {
                    var c1 = coordinates[i];
                    var c2 = coordinates[i + 1];
                    area += Degree.ToRadian(c2.Longitude - c1.Longitude) * (2 + Math.Sin(Degree.ToRadian(c1.Latitude)) + Math.Sin(Degree.ToRadian(c2.Latitude)));
                }
                area = area * Radius * Radius / 2;
            }
            return (SquareMeter)area;
        }

        public virtual SquareMeter CalculateArea(Geometries.Circle circle)
        {
            // A radius of zero or less, or beyond half a great circle (πR), returns zero.
            if ((circle.Radius <= 0) || (circle.Radius > (Math.PI * Radius)))
                return SquareMeter.Zero;

            var h = Radius * (1 - Math.Cos(circle.Radius / Radius));
            return (SquareMeter)(2d * Math.PI * Radius * h); // S = 2πRh
        }

        public virtual SquareMeter CalculateArea(Geometries.Arc arc)
        {
            return MathTool.ModPositive(arc.EndAngle - arc.StartAngle, 360) / 360 * CalculateArea(new Geometries.Circle(arc.Center, arc.Radius, arc.Coordinates));
        }

        public virtual SquareMeter CalculateArea(EnvelopeLL boundingBox)
        {
            // R(1 + sin φ) is the height of latitude φ above the south pole, so h is the area of
            // the band between Bottom and Top, then scaled by the longitude fraction w.
            var height1 = Radius * (1 + Math.Sin(Degree.ToRadian(boundingBox.Top)));
            var height2 = Radius * (1 + Math.Sin(Degree.ToRadian(boundingBox.Bottom)));
            var h = 2 * Math.PI * Radius * (height1 - height2);
            var w = (boundingBox.Right - boundingBox.Left) / 360;
            if (boundingBox.Left > boundingBox.Right)
                w += 1;
            return (SquareMeter)(h * w);
        }
        #endregion

        public abstract GeodeticLine CalculateOrthodromicLine(IPosition point, double heading, double distance);

        public abstract GeodeticLine CalculateOrthodromicLine(IPosition point1, IPosition point2);

        public abstract GeodeticLine CalculateLoxodromicLine(IPosition point1, IPosition point2);

        public abstract Meter CalculateLength(CoordinateSequence coordinates);

        public abstract Meter CalculateMeridionalParts(double latitude);

        public abstract Meter CalculateMeridionalDistance(double latitude);

        #region static functions
        public static double DiffLongitude(double lon1, double lon2)
        {
            // avoid situation like (179, 181) = 2, (-179, -181) = 2 and (179, -179) = -358
            Coordinate.NormalizeLongitude(ref lon1);
            Coordinate.NormalizeLongitude(ref lon2);
            return lon2 - lon1;
        }

        public static double GreatCircleDistance(double lon1, double lat1, double lon2, double lat2)
        {
            // London holds the longitude difference in degrees.
            var London = DiffLongitude(lon1, lon2);
            var M = Math.Sin(Degree.ToRadian(lat1)) * Math.Sin(Degree.ToRadian(lat2));
            var N = Math.Cos(Degree.ToRadian(lat1)) * Math.Cos(Degree.ToRadian(lat2)) * Math.Cos(Degree.ToRadian(London));
            // Clamping keeps rounding from pushing the cosine outside [−1, 1], where Acos would
            // return NaN.
            var q = Math.Max(-1d, Math.Min(1d, M + N));
            // The arc in degrees is converted with a fixed meters-per-degree factor rather than
            // Radius.
            return 111320.15648544901 * Radian.ToDegree(Math.Acos(q));
        }

        /// <summary>
        /// The longitude difference is shifted by 180, reduced modulo 360 and shifted back so it is
        /// taken the short way round, then scaled by cos(lat) along that parallel.
        /// </summary>
        public static double GreatCircleDistance(double lon1, double lon2, double lat)
        {
            // 球体的赤道周长 = 40075.04 Km; 
            // 球体的子午线长度 = 40008.552 Km;

            // ▲x/360 = d*cosθ/(40075.04 * 1000)   
            // d*cosθ = ▲x * 111319
            // ==> 当 θ = 0时，（纬度为0°，赤道上的点）d = ▲x * 111319.9 = 40075.04 * 1000；
            // ==> 当 θ = 90°时，（纬度为90°，北极和南极上的点），cosθ = 0，此时 d = 0；
            double diffLon = MathTool.ModPositive(DiffLongitude(lon1, lon2) + 180, 360) - 180;
            Coordinate.NormalizeLatitude(ref lat);
            return Math.Abs(Math.Cos(Degree.ToRadian(lat)) * 111320.15648544901 * diffLon);
        }
        #endregion
    }
}
