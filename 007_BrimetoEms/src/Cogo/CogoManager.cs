namespace Brimeto.Ems.Cogo
{
    using System;
    using System.Collections.Generic;
    using Base;
    using Base.Interfaces;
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
        public static IHasXYZ CreateXYZ(double x, double y, double z = 0)
        {
            return new XYZ(x, y, z);
        }

        public static double CalcHorizontalDistanceByTwoPoints(IHasXYZ point1, IHasXYZ point2)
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

        /// <summary>
        /// From point1 to point2 (X east, Y north): horizontal distance, height difference,
        /// azimuth in degrees clockwise from north, slope distance and the slope angle in degrees
        /// above the horizontal.
        /// </summary>
        public static void CalcDistanceAndAzimuth(IHasXYZ point1, IHasXYZ point2, out Meter distance, out Meter deltaZ,
            out Degree azimuth, out Meter slopeDistance, out double slopeAngle)
        {
            var dx = point2.X - point1.X;
            var dy = point2.Y - point1.Y;
            var dz = double.IsNaN(point2.Z - point1.Z) ? 0 : point2.Z - point1.Z;
            var horizontal = Math.Sqrt(dx * dx + dy * dy);
            distance = new Meter(horizontal);
            deltaZ = new Meter(dz);
            azimuth = new Degree(Radian.ToDegree(Math.Atan2(dx, dy)).ModPositive(360));
            slopeDistance = new Meter(Math.Sqrt(horizontal * horizontal + dz * dz));
            slopeAngle = Radian.ToDegree(Math.Atan2(dz, horizontal));
        }

        /// <summary>
        /// The point hDistance away from start along azimuth (degrees from north), vDistance
        /// higher.
        /// </summary>
        public static IHasXYZ CalcPoint(IHasXYZ start, Degree azimuth, Meter hDistance, Meter vDistance)
        {
            var a = Degree.ToRadian(azimuth.Value);
            return new XYZ(start.X + hDistance.Value * Math.Sin(a), start.Y + hDistance.Value * Math.Cos(a), start.Z + vDistance.Value);
        }

        /// <summary>
        /// The point hDistance away from start in the direction turned by turnAngle (clockwise)
        /// from the line start to reference, vDistance higher.
        /// </summary>
        public static IHasXYZ CalcPoint(IHasXYZ start, IHasXYZ reference, Degree turnAngle, Meter hDistance, Meter vDistance)
        {
            var azimuth = Radian.ToDegree(Math.Atan2(reference.X - start.X, reference.Y - start.Y)) + turnAngle.Value;
            return CalcPoint(start, new Degree(azimuth), hDistance, vDistance);
        }

        /// <summary>
        /// The two plan intersections of the circles around center0 and center1; false when the
        /// circles do not meet (or share their center).
        /// </summary>
        public static bool CalcPoint(IHasXYZ center0, Meter radius0, IHasXYZ center1, Meter radius1, out IHasXYZ point1, out IHasXYZ point2)
        {
            point1 = point2 = null;
            double dx = center1.X - center0.X, dy = center1.Y - center0.Y;
            double d = Math.Sqrt(dx * dx + dy * dy);
            if (d < double.Epsilon || d > radius0.Value + radius1.Value || d < Math.Abs(radius0.Value - radius1.Value))
                return false;
            double a = (radius0.Value * radius0.Value - radius1.Value * radius1.Value + d * d) / (2 * d);
            double h = Math.Sqrt(Math.Max(0, radius0.Value * radius0.Value - a * a));
            double x = center0.X + a * dx / d, y = center0.Y + a * dy / d;
            point1 = new XYZ(x + h * dy / d, y - h * dx / d, center0.Z);
            point2 = new XYZ(x - h * dy / d, y + h * dx / d, center0.Z);
            return true;
        }

        /// <summary>
        /// Plan area of the polygon through the points (shoelace formula), whatever their order.
        /// </summary>
        public static SquareMeter Calc2DArea(List<IHasXYZ> points)
        {
            double twice = 0;
            for (int i = 0; i < points.Count; i++)
            {
                var p = points[i];
                var q = points[(i + 1) % points.Count];
                twice += p.X * q.Y - q.X * p.Y;
            }
            return new SquareMeter(Math.Abs(twice) / 2);
        }

        /// <summary>
        /// Plan perimeter of the polygon through the points, the closing side included.
        /// </summary>
        public static Meter Calc2DPerimeter(List<IHasXYZ> points)
        {
            double length = 0;
            for (int i = 0; points.Count > 1 && i < points.Count; i++)
                length += CalcHorizontalDistanceByTwoPoints(points[i], points[(i + 1) % points.Count]);
            return new Meter(length);
        }

        /// <summary>
        /// True when going from start through arcPoint to end turns clockwise (X east, Y north).
        /// </summary>
        public static bool IsClockwise(IHasXYZ start, IHasXYZ end, IHasXYZ arcPoint)
        {
            return Cross2D(start, arcPoint, end) < 0;
        }

        /// <summary>
        /// Arc angles (cartesian degrees, counter-clockwise from east) and radius from its ends and
        /// center; the start and end angles are swapped for a clockwise arc so that the arc always
        /// runs counter-clockwise from StartAngle to EndAngle.
        /// </summary>
        public static bool CalcArcByTwoPointsAndCenterPoint(bool clockwise, IHasXYZ start, IHasXYZ end, IHasXYZ center,
            out double startAngle, out double endAngle, out double radius)
        {
            radius = CalcHorizontalDistanceByTwoPoints(center, start);
            ArcAngles(clockwise, start, end, center, out startAngle, out endAngle);
            return radius > 0 && !double.IsNaN(radius);
        }

        /// <summary>
        /// Arc center and angles from its ends and radius, the center lying right or left of the
        /// chord looking from start to end; false when the chord is longer than the diameter.
        /// </summary>
        public static bool CalcArcByTwoPointsAndRadius(bool clockwise, bool centerOnRight, IHasXYZ start, IHasXYZ end, double radius,
            out IHasXYZ center, out double startAngle, out double endAngle)
        {
            center = null;
            startAngle = endAngle = double.NaN;
            var dx = end.X - start.X;
            var dy = end.Y - start.Y;
            var chord = Math.Sqrt(dx * dx + dy * dy);
            if (chord == 0 || radius <= 0 || chord > 2 * radius)
                return false;
            var h = Math.Sqrt(radius * radius - chord * chord / 4) * (centerOnRight ? 1 : -1);
            center = new XYZ((start.X + end.X) / 2 + h * dy / chord, (start.Y + end.Y) / 2 - h * dx / chord, start.Z);
            ArcAngles(clockwise, start, end, center, out startAngle, out endAngle);
            return true;
        }

        /// <summary>
        /// Arc through start, arcPoint and end: its center (circumcenter), angles, radius and turn;
        /// false when the points lie on one line.
        /// </summary>
        public static bool CalcArcByThreePoints(IHasXYZ start, IHasXYZ end, IHasXYZ arcPoint,
            out IHasXYZ center, out double startAngle, out double endAngle, out double radius, out bool clockwise)
        {
            center = null;
            startAngle = endAngle = radius = double.NaN;
            var d = 2 * Cross2D(start, arcPoint, end);
            clockwise = d < 0;
            if (Math.Abs(d) < 1e-12)
                return false;
            double ax = start.X, ay = start.Y, bx = arcPoint.X, by = arcPoint.Y, cx = end.X, cy = end.Y;
            double a2 = ax * ax + ay * ay, b2 = bx * bx + by * by, c2 = cx * cx + cy * cy;
            var ux = (a2 * (by - cy) + b2 * (cy - ay) + c2 * (ay - by)) / d;
            var uy = (a2 * (cx - bx) + b2 * (ax - cx) + c2 * (bx - ax)) / d;
            center = new XYZ(ux, uy, start.Z);
            radius = CalcHorizontalDistanceByTwoPoints(center, start);
            ArcAngles(clockwise, start, end, center, out startAngle, out endAngle);
            return true;
        }

        private static double Cross2D(IHasXYZ a, IHasXYZ b, IHasXYZ c)
        {
            return (b.X - a.X) * (c.Y - b.Y) - (b.Y - a.Y) * (c.X - b.X);
        }

        private static void ArcAngles(bool clockwise, IHasXYZ start, IHasXYZ end, IHasXYZ center, out double startAngle, out double endAngle)
        {
            var a1 = Radian.ToDegree(Math.Atan2(start.Y - center.Y, start.X - center.X)).ModPositive(360);
            var a2 = Radian.ToDegree(Math.Atan2(end.Y - center.Y, end.X - center.X)).ModPositive(360);
            startAngle = clockwise ? a2 : a1;
            endAngle = clockwise ? a1 : a2;
        }
    }
}
