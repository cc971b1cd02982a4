/*
 * Computes flat X/Y distances from a point to an unbounded line, a segment or a chain of points,
 * using plain analytic geometry with no shared state. The three-point overload measures to the
 * infinite line through two points, and the array overload keeps the smallest of those values over
 * each consecutive pair. PerpendicularDistance1 reaches the same line distance through a
 * triangle's area, while PerpendicularDistance2 clamps to the segment and falls back to endpoint
 * distances.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Algorithms.Geodesy
{
    [Code(Developers.Peter)]
    static class DistanceCalculator
    {
        public static double PerpendicularDistance(PointD pt, PointD startPt, PointD endPt)
        {
            // The line through startPt and endPt is written as (y2−y1)x + (x1−x2)y + x2·y1 − x1·y2
            // = 0, and the distance is |value at pt| over the length of its (x, y) coefficients;
            // e.g. start (0,0), end (2,0), pt (1,3) gives |−6| / 2 = 3.
            return Math.Abs((endPt.Y - startPt.Y) * pt.X + (startPt.X - endPt.X) * pt.Y + endPt.X * startPt.Y - startPt.X * endPt.Y)
                                     / Math.Sqrt(Math.Pow(endPt.Y - startPt.Y, 2) + Math.Pow(startPt.X - endPt.X, 2));
        }

        public static double PerpendicularDistance(PointD pt, PointD[] pts)
        {
            // An empty array skips both branches and returns double.MaxValue.
            double dist = double.MaxValue;
            if (pts.Length >= 1)
            {
                if (pts.Length == 1)
                {
                    double dx = (pts[0].X - pt.X);
                    double dy = (pts[0].Y - pt.Y);
                    dist = Math.Sqrt(dx * dx + dy * dy);
                }
                else
                {
                    // Each pair is measured as an unbounded line, not clamped to the segment
                    // between the two points.
                    for (int i = 0; i < pts.Length - 1; i++)
                    {
                        double d = PerpendicularDistance(pt, pts[i], pts[i + 1]);
                        if (d < dist)
                            dist = d;
                    }
                }
            }
            return dist;
        }

        public static double PerpendicularDistance1(double x1, double y1, double x2, double y2, double x, double y)
        {
            // Shoelace area of the triangle formed by the two line points and (x, y); the height
            // over the base is 2·area / base length.
            double area = Math.Abs(0.5 * (x1 * y2 + x2 * y + x * y1 - x2 * y1 - x * y2 - x1 * y));
            double den = Math.Sqrt(Math.Pow((x1 - x2), 2) + Math.Pow((y1 - y2), 2));
            return (area / den * 2);
        }

        /// <summary>
        /// 计算两点位置的距离，返回两点的距离
        /// </summary>
        public static double DistancePointPoint(double x1, double y1, double x2, double y2)
        {
            // 计算两点位置的距离，返回两点的距离
            double dx = x1 - x2;
            double dy = y1 - y2;
            return System.Math.Sqrt(dx * dx + dy * dy);
        }

        public static double PerpendicularDistance2(double x1, double y1, double x2, double y2, double x, double y)
        {
            // Both endpoints coincide, so there is no direction and the result is plain point
            // distance.
            if (System.Math.Abs(x1 - x2) < double.Epsilon && System.Math.Abs(y1 - y2) < double.Epsilon)
                return DistancePointPoint(x, y, x1, y1); 

            // r is the projection parameter along the segment: 0 at (x1,y1) and 1 at (x2,y2); e.g.
            // segment (0,0)–(4,0) with point (6,3) gives r = 24/16 = 1.5, so the distance is to
            // (4,0), √13.
            double r = ((x - x1) * (x2 - x1) + (y - y1) * (y2 - y1)) /
                       ((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));

            if (r <= 0)
                return DistancePointPoint(x, y, x1, y1);
            if (r >= 1)
                return DistancePointPoint(x, y, x2, y2); ;

            // 点到直线的距离
            return System.Math.Abs(((y1 - y) * (x2 - x1) - (x1 - x) * (y2 - y1)) / 
                                   ((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1))) *
                                   System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }
    }
}
