/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{
    
    /// <summary>
    /// Members have no explicit values, so they are numbered 0 to 21 in declaration order.
    /// Inserting or reordering members shifts every later value.
    /// </summary>
    public enum ImagingPropertyTypeProxy
    {
        IPT_SerialNumber,
        IPT_CameraID,
        IPT_Orientation,
        IPT_CalibrationDate,
        IPT_Calibration,
        IPT_Lens,
        IPT_JpegSettings,
        IPT_Aperture,
        IPT_Exposure,
        IPT_Flip,
        IPT_WhiteBalance,
        IPT_ExposureCompensation,
        IPT_Intrinsic,
        IPT_Distortion,
        IPT_IntrinsicImage,
        IPT_CameraSpecs,
        IPT_CameraRelativeToTelescope,
        IPT_TelescopeRelativeToInstrument,
        IPT_EdmRelativeToTelescope,
        IPT_SlopeDistance,
        IPT_DigitalZoomStep,
        IPT_OpticalZoomStep,
    };
}
