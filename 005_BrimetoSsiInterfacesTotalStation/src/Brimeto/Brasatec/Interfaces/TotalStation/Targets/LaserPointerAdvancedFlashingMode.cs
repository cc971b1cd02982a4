/*
 * Laser pointer flashing patterns; Steady is the zero member, so an unset value defaults to
 * Steady.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
    public enum LaserPointerAdvancedFlashingMode
    {
        Steady,
        BlackFlicker,
        ShortStrong,
    }
}
