/*
 * Byte enum choosing whether angles are added (0) or subtracted (1).
 */
namespace Brimeto.Ems.Cogo
{
    using Cross;

    [Code(Developers.Peter, "2014-11-25, migrate from Plateau_Old")]
    public enum AngleOp : byte
    {
        add = 0, sub = 1,
    }
}
