/*
 * Describes a camera of an instrument. The camera names its place through CameraInfo and answers
 * queries by key: imaging properties by ImagingPropertyType, features by CameraFeatureType, and
 * capture parameters by CaptureParameterType. Each lookup has a Has or IsSupported test beside it,
 * so a caller can check a key before asking for it. The generic overloads take a typed key and
 * return the matching derived interface without a cast.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.Interfaces.Vision.Camera
{
    /// <summary>
    /// The cameras an instrument may carry.
    /// </summary>
    public enum CameraInformation
    {
        /// <summary>
        /// No member has an explicit value, so each number follows declaration order, from All = 0
        /// upward; inserting a member shifts the numbers of all that follow.
        /// </summary>
        All,
        Primary,
        CameraVisual,
        Standard,
        WideAngle,
        Tele,
        TeleCamera,
        Overview,
        OverviewCamera,
        MeasureCamera,
        PanoramaCamera,
        Plummet,
        PlummetCamera,
        Front,
        Scanner,
        TotalStation,
        BundleCam,
        Color,
        Color2,
        Nir,
        LineLaser,
        Ptz,
        VGA,
        W2,
        W4,
        OutputEqualsInput
    }

    /// <summary>
    /// One camera: its imaging properties, its features (image, panorama, video, focus) and the
    /// capture parameters it takes.
    /// </summary>
    public interface ICamera
    {
        CameraInformation CameraInfo { get; }

        bool HasProperty(ImagingPropertyType type);

        IImagingProperty GetProperty(ImagingPropertyType type);

        /// <summary>
        /// The type parameter of the key fixes the return type, so ImagingPropertyType&lt;T&gt;
        /// yields a T directly; the class constraint means the result can be null.
        /// </summary>
        TImagingProperty GetProperty<TImagingProperty>(ImagingPropertyType<TImagingProperty> type) where TImagingProperty : class, IImagingProperty;

        bool HasFeature(CameraFeatureType type);

        ICameraFeature GetFeature(CameraFeatureType type);

        TCameraFeature GetFeature<TCameraFeature>(CameraFeatureType<TCameraFeature> type) where TCameraFeature : class, ICameraFeature;

        bool IsSupported(CaptureParameterType captureParameterType);

        IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes();

        /// <summary>
        /// The result's Type echoes the requested captureParameterType.
        /// </summary>
        ICaptureParameter CreateCaptureParameter(CaptureParameterType captureParameterType);

        /// <summary>
        /// Settable, so the whole set of parameters for the next capture is replaced at once rather
        /// than edited item by item.
        /// </summary>
        IEnumerable<ICaptureParameter> Parameter { get; set; }
    }
}
