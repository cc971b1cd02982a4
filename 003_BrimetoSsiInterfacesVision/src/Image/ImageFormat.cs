/*
 * Defines image formats, white-balance choices and exposure modes. IImageFormat and IExposure each
 * expose a type tag, and derived interfaces add the values that tag needs, such as JPEG quality or
 * a manual exposure time.
 */
namespace Brimeto.Ssi.Interfaces.Vision.Image
{
    public enum ImageFormatType
    {
        Jpeg,
        Bmp,
        Gray,
        Tiff,
        RgbTiff,
        Raw,
        RgbaPixels32NoHeader,
        H264
    }

    /// <summary>The format an image is captured in.</summary>
    public interface IImageFormat
    {
        ImageFormatType FormatType { get; }
    }

    public enum WhiteBalanceType
    {
        None,
        Auto,
        /// <summary>
        /// Members with similar names remain distinct values; none has an explicit value, so None =
        /// 0 and each later one counts up.
        /// </summary>
        Automatic,
        AutomaticWhiteBalance,
        CustomTemperature,
        Daylight,
        Cloudy,
        Fluorescent,
        FluorescentLamp,
        Incandescent,
        IncandescentLamp,
        LightBulb,
        Neon
    }

    public interface IImageFormatJpeg : IImageFormat
    {
        /// <summary>Quality from 0 to 1.</summary>
        double Quality { get; set; }
    }

    public enum ExposureType
    {
        Automatic,
        Manual
    }

    /// <summary>How the exposure of a capture is chosen.</summary>
    public interface IExposure
    {
        ExposureType ExposureType { get; }
    }

    /// <summary>
    /// Declares nothing beyond ExposureType, because automatic exposure has no value to set.
    /// </summary>
    public interface IExposureAutomatic : IExposure
    {
    }

    public interface IExposureManual : IExposure
    {
        /// <summary>
        /// A duration in milliseconds, read only through the manual mode.
        /// </summary>
        double Milliseconds { get; set; }
    }
}
