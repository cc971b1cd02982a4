/*
 * Describes one capability of a camera, keyed by FeatureType. Each feature lists and creates the
 * capture parameters it accepts, apart from the camera-wide list in ICamera.
 */
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace Brimeto.Ssi.Interfaces.Vision.Camera
{
    /// <summary>
    /// A feature of a camera, named by a <see cref="CameraFeatureType"/>.
    /// </summary>
    public interface ICameraFeature
    {
        CameraFeatureType FeatureType { get; }

        bool IsSupported(CaptureParameterType captureParameterType);

        ICaptureParameter CreateCaptureParameter(CaptureParameterType type);

        IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes();
    }

    /// <summary>
    /// These four declare no members; a feature's kind is shown by which of them it implements,
    /// alongside FeatureType.
    /// </summary>
    public interface ICameraFeatureImage : ICameraFeature
    {
    }

    public interface ICameraFeaturePanorama : ICameraFeature
    {
    }

    public interface ICameraFeatureVideo : ICameraFeature
    {
    }

    public interface ICameraFeatureFocus : ICameraFeature
    {
    }
}
