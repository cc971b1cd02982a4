/*
 * Byte orientation values from Portrait (0, the default) to Other (6), covering both broad and
 * specific directions.
 */
namespace Brimeto.Ems.Definition
{
    using Cross;

    [Code(Developers.Peter)]
    public enum DeviceOrientation : byte
    {
        Portrait = 0,
        Landscape = 1,
        PortraitUp = 2,
        PortraitDown = 3,
        LandscapeLeft = 4,
        LandscapeRight = 5,
        Other = 6,
    }
}
