/*
 * Value type holding three coordinates X, Y and Z for IHasXYZ; only code in the same assembly can
 * set them after construction.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Cogo
{
    [Code(Developers.Peter)]
    internal struct XYZ : Base.Interfaces.IHasXYZ
    {
        public double X { get; internal set; }
        public double Y { get; internal set; }
        public double Z { get; internal set; }

        public XYZ(double x, double y, double z)
            : this()
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
