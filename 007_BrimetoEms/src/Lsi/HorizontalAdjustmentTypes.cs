/*
 * Horizontal adjustment kinds: None is -1 and Plane is 1.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public enum HorizontalAdjustmentTypes
    {
        None = -1,
        Plane = 1,
    }
}
