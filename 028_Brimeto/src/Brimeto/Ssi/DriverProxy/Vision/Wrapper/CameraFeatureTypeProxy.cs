/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{
    /// <summary>
    /// Explicit values fix the numbers shared with the native side.
    /// </summary>
    public enum CameraFeatureTypeProxy
    {
        CFT_Image = 0,
        CFT_Panorama = 1,
        CFT_Video = 2,
        CFT_Focus = 3,
    }
}
