/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    /// <summary>
    /// Definition of camera capture parameter type
    /// </summary>
    public enum CaptureParameterTypeProxy
    {
        /// <summary>
        /// Implicit values start at 0 in declaration order, so reordering or inserting changes the
        /// numbers every parameter uses.
        /// </summary>
        CPT_Focus,
        CPT_WhiteBalance,
        CPT_Brightness,
        CPT_Sharpness,
        CPT_VideoDigitalZoom,
        CPT_OpticalZoom,
        CPT_ImageFormat,
        CPT_Frame,
        CPT_ImageResolution,
        CPT_VideoResolution,
        CPT_FrameRateMaximum,
        CPT_VideoStreamMode,
        CPT_VideoQuality,
        CPT_PanoramaOverlap,
    };
}
