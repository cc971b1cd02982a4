/*
 * Laser pointer power levels; Off is the zero member, so an unset value defaults to Off.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
    public enum LaserPointerAdvancedPowerMode
    {
        Off,
        Low,
        High
    }
}
