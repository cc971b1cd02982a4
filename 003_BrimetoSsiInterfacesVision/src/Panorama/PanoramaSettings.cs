/*
 * Names the exposure modes and resolutions a panorama capture takes.
 */
namespace Brimeto.Ssi.Interfaces.Vision.Panorama
{
    public enum PanoramaExposureMode
    {
        AutomaticActive,
        Manual
    }

    public enum PanoramaResolution
    {
        P360x240
    }
}
