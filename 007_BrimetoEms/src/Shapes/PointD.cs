using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Shapes
{
    /// <summary>
    /// A point of the plane (screen or projected map units).
    /// </summary>
    [Code(Developers.Joshua)]
    public struct PointD
    {
        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public static PointD operator +(PointD point, Vector2D offset)
        {
            return new PointD(point.X + offset.X, point.Y + offset.Y);
        }

        public static Vector2D operator -(PointD to, PointD from)
        {
            return new Vector2D(to.X - from.X, to.Y - from.Y);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0}, {1})", X, Y);
        }
    }
}
