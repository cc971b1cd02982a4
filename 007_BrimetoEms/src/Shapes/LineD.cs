using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Shapes
{
    /// <summary>
    /// The line of the plane from Point1 through Point2.
    /// </summary>
    [Code(Developers.Joshua)]
    public class LineD
    {
        public LineD(PointD point1, PointD point2)
        {
            Point1 = point1;
            Point2 = point2;
        }

        public PointD Point1 { get; private set; }
        public PointD Point2 { get; private set; }

        public Vector2D Direction
        {
            get { return Point2 - Point1; }
        }

        /// <summary>
        /// Which side of the line, looking from Point1 to Point2 with y up, the point lies on.
        /// </summary>
        public LinePointPosition PositionOfPoint(PointD point)
        {
            var d = Direction;
            var cross = d.X * (point.Y - Point1.Y) - d.Y * (point.X - Point1.X);
            return cross > 0 ? LinePointPosition.Left : cross < 0 ? LinePointPosition.Right : LinePointPosition.On;
        }
    }

    /// <summary>
    /// Side of a line a point lies on.
    /// </summary>
    [Code(Developers.Joshua)]
    public enum LinePointPosition
    {
        On,
        Left,
        Right
    }
}
