using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Shapes
{
    /// <summary>
    /// An affine map of the plane: x' = M11·x + M12·y + DX, y' = M21·x + M22·y + DY.
    /// </summary>
    [Code(Developers.Joshua)]
    public class Matrix2D
    {
        public Matrix2D(double m11, double m12, double m21, double m22, double dx, double dy)
        {
            M11 = m11;
            M12 = m12;
            M21 = m21;
            M22 = m22;
            DX = dx;
            DY = dy;
        }

        public double M11 { get; private set; }
        public double M12 { get; private set; }
        public double M21 { get; private set; }
        public double M22 { get; private set; }
        public double DX { get; private set; }
        public double DY { get; private set; }

        public void Apply(double x, double y, out double newX, out double newY)
        {
            newX = M11 * x + M12 * y + DX;
            newY = M21 * x + M22 * y + DY;
        }
    }
}
