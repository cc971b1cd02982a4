/*
 * Axis directions in well-known text, backed by short. Other is 0 and the rest count up from 1.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Wkt
{
    [Code(Developers.Peter)]
    internal enum AxisOrientEnum : short
    {
        Other = 0,
        North,
        South,
        East,
        West,
        Up,
        Down,
    }
}
