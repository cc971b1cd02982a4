/*
 * Ordinate sets a well-known text geometry can carry, from XY to XYZM.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Wkt
{ 
    [Code(Developers.Peter)]
    internal enum WktDimensions
    {
        XY = 0,
        XYZ = 1,
        XYM = 2,
        XYZM = 3,
    }
}
