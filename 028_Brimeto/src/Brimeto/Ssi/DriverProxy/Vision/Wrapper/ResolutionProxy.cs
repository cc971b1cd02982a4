/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    /// <summary>
    /// Definition of camera resolution
    /// </summary>
    public enum ResolutionProxy
    {
        /// <summary>
        /// Values are implicit indexes, not pixel counts, so R_FiveMP is 0 and R_FULLHD_1920_1080
        /// is 11.
        /// </summary>
        R_FiveMP, // 5MegaPixel
        R_QXGA,   // 2048 x 1536
        R_XGA,    // 1024 X 768
        R_XGA4TH, // 256 x 192
        R_XGA16TH, // 128 x 96 
        R_WVGA752x480,
        R_WVGA4TH376x240,
        R_WVGA16TH184x120, 
        R_VGA, //640x480
        R_QQVGA160x120,
        R_QVGA320x240,
        R_FULLHD_1920_1080
    };
}
