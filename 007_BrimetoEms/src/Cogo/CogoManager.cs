namespace Brimeto.Ems.Cogo
{
    using System;
    using Base;
    using Cross;
    using Definition;
    using Geometries;
    using Cross.Mathematic;
    using Units;

    /// <summary>
    /// Coordinate geometry on grid coordinates: angles in degrees, distances in metres.
    /// </summary>
    [Code(Developers.Peter)]
    public static class CogoManager
    {
        public static Base.Interfaces.IHasXYZ CreateXYZ(double x, double y, double z = 0)
        {
            return new XYZ(x, y, z);
        }

        public static double CalcHorizontalDistanceByTwoPoints(Base.Interfaces.IHasXYZ point1, Base.Interfaces.IHasXYZ point2)
        {
            return MathTool.Distance(point1.X, point1.Y, point2.X, point2.Y);
        }

        /// <summary>
        /// Turns a cartesian angle (counter-clockwise from east) into an azimuth (clockwise from
        /// north) and back, in [0, 360): 0 gives 90 and 90 gives 0.
        /// </summary>
        public static double TransformCartesianAngleAndGeographicAngle(this double angle)
        {
            return MathTool.ModPositive(90 - angle, 360);
        }

        /// <summary>
        /// Signed distance of (x, y) from the line through (x1, y1) and (x2, y2): positive on the
        /// left looking from the first point to the second, with y up.
        /// </summary>
        public static double GetShortestDistanceToLine(double x1, double y1, double x2, double y2, double x, double y)
        {
            var dx = x2 - x1;
            var dy = y2 - y1;
            return (dx * (y - y1) - dy * (x - x1)) / Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// The point at length along a transition, by its type.
        /// </summary>
        public static Coordinate CalcTransitionCoordinateByLength(Transition transition, double length)
        {
            return transition.TransitionType == TransitionType.Clothoid
                ? CalcClothoidCoordinate(transition, length)
                : CalcCubicParabolaCoordinate(transition, length);
        }

        /// <summary>
        /// Azimuth in degrees at length along a clothoid, whose curvature changes linearly from
        /// 1/StartRadius to 1/EndRadius: θ(s) = θ0 ± (k0·s + (k1 − k0)·s²/(2L)).
        /// </summary>
        public static double CalcClothoidAzimuth(Transition transition, double length)
        {
            return MathTool.ModPositive(Radian.ToDegree(ClothoidHeading(transition, length)), 360);
        }

        /// <summary>
        /// The point at length along a clothoid, integrating (cos θ, sin θ) by Simpson's rule.
        /// </summary>
        public static Coordinate CalcClothoidCoordinate(Transition transition, double length)
        {
            int steps = Math.Max(16, 2 * (int)Math.Ceiling(Math.Abs(length) / 2));
            double h = length / steps, north = 0, east = 0;
            for (int i = 0; i <= steps; i++)
            {
                var w = i == 0 || i == steps ? 1 : (i % 2 == 1 ? 4 : 2);
                var theta = ClothoidHeading(transition, h * i);
                north += w * Math.Cos(theta);
                east += w * Math.Sin(theta);
            }
            return At(transition, transition.StartPoint.X + north * h / 3, transition.StartPoint.Y + east * h / 3);
        }

        /// <summary>
        /// Azimuth in degrees at length along a cubic parabola y = x³/(6RL) leaving the tangent
        /// at the start: θ = θ0 ± atan(x²/(2RL)).
        /// </summary>
        public static double CalcCubicParabolaAzimuth(Transition transition, double length)
        {
            double rl = CubicParabolaRL(transition);
            if (double.IsNaN(rl))
                return CalcClothoidAzimuth(transition, length);
            var turn = Math.Atan(length * length / (2 * rl));
            return MathTool.ModPositive(transition.Azimuth + Side(transition) * Radian.ToDegree(turn), 360);
        }

        /// <summary>
        /// The point at length along a cubic parabola y = x³/(6RL), x measured along the start
        /// tangent and y across it to the turning side.
        /// </summary>
        public static Coordinate CalcCubicParabolaCoordinate(Transition transition, double length)
        {
            double rl = CubicParabolaRL(transition);
            if (double.IsNaN(rl))
                return CalcClothoidCoordinate(transition, length);
            var a = Degree.ToRadian(transition.Azimuth);
            var along = length;
            var across = Side(transition) * length * length * length / (6 * rl);
            return At(transition,
                transition.StartPoint.X + along * Math.Cos(a) - across * Math.Sin(a),
                transition.StartPoint.Y + along * Math.Sin(a) + across * Math.Cos(a));
        }

        private static double Curvature(double radius)
        {
            return radius == 0 || double.IsInfinity(radius) || Math.Abs(radius) >= Definition.Constants.infinity ? 0 : 1 / radius;
        }

        private static int Side(Transition transition)
        {
            return transition.Direction == LineDirection.Left ? -1 : 1;
        }

        private static double ClothoidHeading(Transition transition, double s)
        {
            var k0 = Curvature(transition.StartRadius);
            var k1 = Curvature(transition.EndRadius);
            var turn = k0 * s + (k1 - k0) * s * s / (2 * transition.Length);
            return Degree.ToRadian(transition.Azimuth) + Side(transition) * turn;
        }

        /// <summary>
        /// R·L of a cubic parabola that leaves a straight; NaN when the start is not a straight.
        /// </summary>
        private static double CubicParabolaRL(Transition transition)
        {
            if (Curvature(transition.StartRadius) != 0 || Curvature(transition.EndRadius) == 0)
                return double.NaN;
            return Math.Abs(transition.EndRadius) * transition.Length;
        }

        private static Coordinate At(Transition transition, double north, double east)
        {
            return new Coordinate(north, east, transition.StartPoint.CoordinateType);
        }
    }
}
