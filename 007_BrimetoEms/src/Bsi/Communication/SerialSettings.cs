using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Communication
{
    /// <summary>
    /// Baud rate of a serial link; Baudrate_NONE leaves the instrument's setting unchanged.
    /// </summary>
    [Code(Developers.Peter)]
    public enum BaudRate : byte
    {
        Baudrate_NONE,
        Default,
        Invalid
    }

    /// <summary>
    /// Data bits of a serial link.
    /// </summary>
    [Code(Developers.Peter)]
    public enum CharSize : byte
    {
        Default,
        Bits4,
        Bits8
    }
}
