/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    /// <summary>
    /// Definition of camera image format type
    /// </summary>
    public enum ImageFormatTypeProxy
    {
        /// <summary>
        /// The numeric order differs from the order used in ImageFormatTypeMap, so translate
        /// through the map and never cast between the two enums.
        /// </summary>
        IFT_Jpeg,
        IFT_Bmp,
        IFT_RgbaPixels32NoHeader,
        IFT_RGB_Tiff,
        IFT_Raw,
        IFT_H264,
    };
}
