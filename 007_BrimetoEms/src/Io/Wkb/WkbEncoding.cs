/*
 * Byte order of well-known binary, valued as that format's leading byte-order flag.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Wkb
{
    [Code(Developers.Peter)]
    public enum WkbEncoding
    {
        BigEndian = 0,
        LittleEndian = 1,
    }
}
