/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{
    /// <summary>
    /// Explicit values keep the numeric codes stable across the native boundary.
    /// </summary>
    public enum CameraInformationProxy
    {
        CI_Default = 0,
        CI_Tele = 1,
        CI_Measure = 2,
        CI_Overview = 3,
        CI_Panorama = 4,
        CI_Plummet = 5,
    }
}
