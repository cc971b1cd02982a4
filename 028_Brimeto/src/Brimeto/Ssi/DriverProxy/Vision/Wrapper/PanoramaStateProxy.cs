/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    /// <summary>
    /// Definiton of panorama state
    /// </summary>
    public enum PanoramaStateProxy
    {
        /// <summary>
        /// Implicit values start at 0, so Panorama_NotRunning is 0.
        /// </summary>
        Panorama_NotRunning,
        Panorama_Running,
    };
}
