/*
 * Byte-sized enumerations for serial-line settings and events: parity, stop bits, the kind of data
 * received and the kind of line error.
 */
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Communication
{
    [Code(Developers.Peter)]
    public enum Parity : byte
    {
        None,
        Odd,
        Even,
        Mark,
        Space,
        Default,
        /// <summary>
        /// These upper-case names are aliases that share the values above (NONE is 0, SPACE is 4),
        /// so ToString on such a value may return either name.
        /// </summary>
        NONE = None,
        ODD = Odd,
        EVEN = Even,
        MARK = Mark,
        SPACE = Space
    }
    [Code(Developers.Peter)]
    public enum SerialData : byte
    {
        Chars,
        Eof
    }
    [Code(Developers.Peter)]
    public enum SerialError : byte
    {
        /// <summary>
        /// Members are numbered 0 to 4 in order rather than as bit flags, so errors cannot be
        /// combined, and Frame (0) is also the type's default value.
        /// </summary>
        Frame,
        Overrun,
        RXOver,
        RXParity,
        TXFull
    }
    [Code(Developers.Peter)]
    public enum StopBits : byte
    {
        None,
        One,
        Two,
        OnePointDive,
        Default,
        ONE = One,
        S1 = One,
        TWO = Two,
        ONE_POINT_FIVE = OnePointDive
    }
}
