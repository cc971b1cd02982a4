/*
 * Which ordinates a well-known binary geometry carries beyond X and Y.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Wkb
{
    [Code(Developers.Peter)]
    internal enum WkbDimensions
    {
        XY = 0,
        XYZ = 1,
        XYM = 2,
        XYZM = 3,
    }
}
