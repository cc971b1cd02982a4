/*
 * Defines the keys and shapes of capture settings. CaptureParameterType names each setting, and
 * several extra names share their values. Each setting interface carries its Type and inherits the
 * kind interfaces (image, panorama, video) whose captures accept it. A single setting can
 * therefore serve several capture kinds. The small enums DynamicRange and FrameRate give the
 * values two of the settings hold.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Panorama;

namespace Brimeto.Ssi.Interfaces.Vision.CaptureParameter
{
    /// <summary>
    /// The settings a camera feature takes for a capture: image, panorama or video.
    /// </summary>
    public enum CaptureParameterType
    {
        /// <summary>
        /// The primary names take implicit values in order from 0, and the aliases below copy them,
        /// so reordering these lines renumbers the aliases too.
        /// </summary>
        Brightness,
        BrightnessReferenceWindow,
        Camera,
        Compression,
        DynamicRange,
        Exposure,
        ExposureMode,
        Frame,
        FrameRateMaximum,
        ImageFormat,
        ImageResolution,
        OpticalZoom,
        Panorama,
        PanoramaOverlap,
        Resolution,
        Sharpness,
        VideoDigitalZoom,
        VideoQuality,
        VideoResolution,
        WhiteBalance,

        // Other names the drivers use for the same settings.
        ManualDynamicRange = DynamicRange,
        /// <summary>
        /// Because it shares a value, FirstMosaicOverlap == PanoramaOverlap is true. A switch
        /// cannot list both as case labels, since they are the same constant. ToString on such a
        /// value returns one of the sharing names, and which one is not fixed.
        /// </summary>
        FirstMosaicOverlap = PanoramaOverlap,
        ImageResolutionProperty = ImageResolution,
        VideoResoultion = VideoResolution,
        CaptureParameterMagnificationFactor = OpticalZoom,
        CaptureParameterMagnificationFactorVideo = VideoDigitalZoom,
        CaptureParameterPanoramaExposureMode = ExposureMode,
        CaptureParameterPanoramaOverlap = PanoramaOverlap,
        /// <summary>
        /// The panorama resolution alias maps to Resolution, not to ImageResolution or
        /// VideoResolution.
        /// </summary>
        CaptureParameterPanoramaResolution = Resolution,
        CaptureParameterSharpness = Sharpness,
        CaptureParameterVideoQuality = VideoQuality,
        CaptureParameterVideoResolution = VideoResolution,
        CaptureParameterWhiteBalance = WhiteBalance
    }

    /// <summary>
    /// Shares its name with CaptureParameterType.DynamicRange but is a separate type, the value
    /// held by ICaptureParameterDynamicRange.
    /// </summary>
    public enum DynamicRange
    {
        Normal,
        Hdr
    }

    /// <summary>
    /// Members are names only: numerically Fps5 is 0 and Fps25 is 4, not the frame counts.
    /// </summary>
    public enum FrameRate
    {
        Fps5,
        Fps10,
        Fps15,
        Fps20,
        Fps25
    }

    public interface ICaptureParameter
    {
        /// <summary>
        /// Reads the key the setting was created under, so code can branch on it before casting to
        /// the specific interface.
        /// </summary>
        CaptureParameterType Type { get; }
    }

    public interface IImageCaptureParameter : ICaptureParameter
    {
    }

    public interface IPanoramicCaptureParameter : ICaptureParameter
    {
    }

    public interface IVideoCaptureParameter : ICaptureParameter
    {
    }

    /// <summary>A setting that applies to every kind of capture.</summary>
    public interface IGeneralCaptureParameter : ICaptureParameter
    {
    }

    /// <summary>
    /// Inheriting both kind interfaces lets one brightness object be passed wherever an image or a
    /// video setting is expected.
    /// </summary>
    public interface ICaptureParameterBrightness : IImageCaptureParameter, IVideoCaptureParameter
    {
        int Brightness { get; set; }
    }

    public interface ICaptureParameterBrightnessReferenceWindow : IImageCaptureParameter, IVideoCaptureParameter
    {
        double NormalizedCenterColumn { get; set; }

        double NormalizedCenterRow { get; set; }

        double NormalizedWindowSize { get; set; }
    }

    public interface ICaptureParameterDynamicRange : IImageCaptureParameter, IPanoramicCaptureParameter
    {
        DynamicRange DynamicRange { get; set; }
    }

    public interface ICaptureParameterFrame : IPanoramicCaptureParameter
    {
        IFrame Frame { get; set; }
    }

    public interface ICaptureParameterFrameRateMaximum : IVideoCaptureParameter
    {
        FrameRate FrameRateMaximum { get; set; }
    }

    public interface ICaptureParameterImageFormat : IImageCaptureParameter, IPanoramicCaptureParameter
    {
        IImageFormat ImageFormat { get; set; }
    }

    /// <summary>
    /// Declares no value of its own; only its Type and image kind set it apart.
    /// </summary>
    public interface ICaptureParameterImageResolution : IImageCaptureParameter
    {
    }

    public interface ICaptureParameterPanoramaExposureMode : IPanoramicCaptureParameter
    {
        PanoramaExposureMode ExposureMode { get; set; }
    }

    public interface ICaptureParameterPanoramaOverlap : IPanoramicCaptureParameter
    {
        int Overlap { get; set; }
    }

    public interface ICaptureParameterPanoramaResolution : IPanoramicCaptureParameter
    {
        PanoramaResolution Resolution { get; set; }
    }

    /// <summary>
    /// Both zoom interfaces declare int ZoomStep, so a class implementing both with one public
    /// property would share a single step between them.
    /// </summary>
    public interface ICaptureParameterOpticalZoom : IImageCaptureParameter, IVideoCaptureParameter
    {
        int ZoomStep { get; set; }
    }

    public interface ICaptureParameterSharpness : IImageCaptureParameter, IVideoCaptureParameter
    {
        int SharpnessModifier { get; set; }
    }

    public interface ICaptureParameterVideoDigitalZoom : IVideoCaptureParameter
    {
        int ZoomStep { get; set; }
    }

    public interface ICaptureParameterVideoQuality : IVideoCaptureParameter
    {
        double Quality { get; set; }
    }

    public interface ICaptureParameterVideoResolution : IVideoCaptureParameter
    {
        Resolution Resolution { get; set; }
    }

    /// <summary>
    /// Belongs to all three kinds through the kind interfaces, not through
    /// IGeneralCaptureParameter.
    /// </summary>
    public interface ICaptureParameterWhiteBalance : IImageCaptureParameter, IPanoramicCaptureParameter, IVideoCaptureParameter
    {
        WhiteBalanceType WhiteBalanceType { get; set; }
    }
}
