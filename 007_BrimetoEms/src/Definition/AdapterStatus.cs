/*
 * Adapter power states numbered 10 to 13: off, turning on, on, turning off. No member has 0.
 */
namespace Brimeto.Ems.Definition
{
    using Cross;

    [Code(Developers.Peter)]
    public enum AdapterStatus
    {
        Off = 10,
        TurningOn = 11,
        On = 12,
        TurningOff = 13,
    };
}
