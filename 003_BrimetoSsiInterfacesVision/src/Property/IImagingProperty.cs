/*
 * Defines keyed imaging properties of a camera or image. Each property reports its
 * ImagingPropertyType, and derived interfaces mark what it describes: identity, calibration, lens,
 * image settings, intrinsic or extrinsic geometry, distance and zoom. Most derived interfaces
 * declare no members, so a caller tells them apart by key or by type test. Only the camera id
 * carries a value of its own here.
 */
namespace Brimeto.Ssi.Interfaces.Vision.Property
{
    /// <summary>
    /// A property of an image or camera, named by an <see cref="ImagingPropertyType"/>.
    /// </summary>
    public interface IImagingProperty
    {
        /// <summary>
        /// The key this property was looked up under, matching the argument given to
        /// ICamera.GetProperty.
        /// </summary>
        ImagingPropertyType ImagingPropertyType { get; }
    }

    public interface ICameraImagePropertySerialNumber : IImagingProperty
    {
    }

    public interface ICameraImagePropertyCameraId : IImagingProperty
    {
        /// <summary>
        /// The only member declared beyond the key in these interfaces; it is read-only.
        /// </summary>
        int ID { get; }
    }

    public interface ICameraImagePropertyOrientation : IImagingProperty
    {
    }

    public interface ICameraImagePropertyCalibrationDate : IImagingProperty
    {
    }

    public interface ICameraImagePropertyCalibration : IImagingProperty
    {
    }

    public interface ICameraImagePropertyAutoFocusCalibration : IImagingProperty
    {
    }

    public interface ICameraImagePropertyLens : IImagingProperty
    {
    }

    public interface IImagePropertyJpegSettings : IImagingProperty
    {
    }

    public interface IImagePropertyAperture : IImagingProperty
    {
    }

    public interface IImagePropertyExposure : IImagingProperty
    {
    }

    public interface IImagePropertyFlip : IImagingProperty
    {
    }

    public interface IImagePropertyWhiteBalance : IImagingProperty
    {
    }

    public interface IImagePropertyExposureCompensation : IImagingProperty
    {
    }

    public interface IImagePropertyIntrinsic : IImagingProperty
    {
    }

    public interface IImagePropertyIntrinsicDistortion : IImagingProperty
    {
    }

    public interface IImagePropertyIntrinsicImage : IImagingProperty
    {
    }

    public interface IImagePropertyCameraSpecs : IImagingProperty
    {
    }

    /// <summary>
    /// The extrinsic interfaces each name a pair of frames, one relative to the other; which pair
    /// is told by the interface, since none adds members.
    /// </summary>
    public interface IImagePropertyExtrinsicCameraRelativeToTelescope : IImagingProperty
    {
    }

    public interface IImagePropertyExtrinsicTelescopeRelativeToInstrument : IImagingProperty
    {
    }

    public interface IImagePropertyExtrinsicEdmRelativeToTelescope : IImagingProperty
    {
    }

    public interface IImagePropertySlopeDistance : IImagingProperty
    {
    }

    public interface IImagePropertyDigitalZoomStep : IImagingProperty
    {
    }

    public interface IImagePropertyOpticalZoomStep : IImagingProperty
    {
    }
}
