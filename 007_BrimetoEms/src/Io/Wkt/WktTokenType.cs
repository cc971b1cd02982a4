/*
 * Token kinds for well-known text, held in one byte. None is 0 and means no token.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Wkt
{
    [Code(Developers.Peter)]
    internal enum WktTokenType : byte
    {
        None = 0,

        String = 1,
        Number = 2,
        Whitespace = 3,

        LeftParenthesis = 4,
        RightParenthesis = 5,

        Comma = 6,
    }
}
