/*
 * Mutable pair of plane coordinates; the constructor chains to this() so both properties can be
 * set inside it.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// 2D坐标，包含X，Y字段
    /// </summary>
    [Code(Developers.Joshua)]
    public struct Point2D
    {
        public Point2D(double x, double y)
            : this()
        {
            this.X = x;
            this.Y = y;
        }
        public double X { get; set; }
        public double Y { get; set; }
    }
}
