namespace Brimeto.Ssi.Interfaces.Vision.Property
{
    /// <summary>
    /// Capture data property.
    /// </summary>
    public class ImagingPropertyType
    {
        #region Constants
        /// <summary>
        /// Vision instrument serial number.
        /// </summary>
        public static readonly ImagingPropertyType<ICameraImagePropertySerialNumber> SerialNumber = new ImagingPropertyType<ICameraImagePropertySerialNumber>("SerialNumber");

        /// <summary>
        /// Vision's camera ID
        /// </summary>
        public static readonly ImagingPropertyType<ICameraImagePropertyCameraId> CameraID = new ImagingPropertyType<ICameraImagePropertyCameraId>("CameraID");

        /// <summary>
        /// Vision's camera orientation
        /// </summary>
        public static readonly ImagingPropertyType<ICameraImagePropertyOrientation> Orientation = new ImagingPropertyType<ICameraImagePropertyOrientation>("Orientation");

        /// <summary>
        /// Vision's camera calibration date
        /// </summary>
        public static readonly ImagingPropertyType<ICameraImagePropertyCalibrationDate> CalibrationDate = new ImagingPropertyType<ICameraImagePropertyCalibrationDate>("Calibration date");

        /// <summary>
        /// Vision's camera calibration
        /// </summary>
        public static readonly ImagingPropertyType<ICameraImagePropertyCalibration> Calibration = new ImagingPropertyType<ICameraImagePropertyCalibration>("Calibration");

        /// <summary>
        /// Vision's autofocus calibration
        /// </summary>
        public static readonly ImagingPropertyType<ICameraImagePropertyAutoFocusCalibration> AutoFocusCalibration = new ImagingPropertyType<ICameraImagePropertyAutoFocusCalibration>("AutoFocusCalibration");

        /// <summary>
        /// Vision's camera lens
        /// </summary>
        public static readonly ImagingPropertyType<ICameraImagePropertyLens> Lens = new ImagingPropertyType<ICameraImagePropertyLens>("Lens");

        /// <summary>
        /// Source capture jpeg settings.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyJpegSettings> JpegSettings = new ImagingPropertyType<IImagePropertyJpegSettings>("Jpeg Settings");

        /// <summary>
        /// Source capture aperture.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyAperture> Aperture = new ImagingPropertyType<IImagePropertyAperture>("Aperture");

        /// <summary>
        /// Source capture's exposure.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyExposure> Exposure = new ImagingPropertyType<IImagePropertyExposure>("Exposure");

        /// <summary>
        /// Source capture's flip.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyFlip> Flip = new ImagingPropertyType<IImagePropertyFlip>("Flip");

        /// <summary>
        /// Source capture's white balance.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyWhiteBalance> WhiteBalance = new ImagingPropertyType<IImagePropertyWhiteBalance>("White Balance");

        /// <summary>
        /// Source capture's exposure compensation.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyExposureCompensation> ExposureCompensation = new ImagingPropertyType<IImagePropertyExposureCompensation>("Exposure Compensation");

        /// <summary>
        /// Source capture's interinsic parameters.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyIntrinsic> Intrinsic = new ImagingPropertyType<IImagePropertyIntrinsic>("Intrinsic");

        /// <summary>
        /// Source capture's distortion parameters.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyIntrinsicDistortion> Distortion = new ImagingPropertyType<IImagePropertyIntrinsicDistortion>("Distortion");

        /// <summary>
        /// Source capture's interinsic image parameters.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyIntrinsicImage> IntrinsicImage = new ImagingPropertyType<IImagePropertyIntrinsicImage>("Intrinsic Image");

        /// <summary>
        /// Source capture's camera specs.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyCameraSpecs> CameraSpecs = new ImagingPropertyType<IImagePropertyCameraSpecs>("Camera Specs");

        /// <summary>
        /// Source capture's extrinsic camera relative to telescope parameters.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyExtrinsicCameraRelativeToTelescope> CameraRelativeToTelescope = new ImagingPropertyType<IImagePropertyExtrinsicCameraRelativeToTelescope>("Camera Relative To Telescope");

        /// <summary>
        /// Source capture's extrinsic telescope relative to instrument parameters.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyExtrinsicTelescopeRelativeToInstrument> TelescopeRelativeToInstrument = new ImagingPropertyType<IImagePropertyExtrinsicTelescopeRelativeToInstrument>("Telescope Relative To Instrument");

        /// <summary>
        /// Source capture's extrinsic edm relative to telescope parameters.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyExtrinsicEdmRelativeToTelescope> EdmRelativeToTelescope = new ImagingPropertyType<IImagePropertyExtrinsicEdmRelativeToTelescope>("Edm Relative To Telescope");

        /// <summary>
        /// Source capture's slope distance at time of capture.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertySlopeDistance> SlopeDistance = new ImagingPropertyType<IImagePropertySlopeDistance>("Slope Distance");

        /// <summary>
        /// Source capture's digital zoom step at time of capture.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyDigitalZoomStep> DigitalZoomStep = new ImagingPropertyType<IImagePropertyDigitalZoomStep>("Digital Zoom Step");

        /// <summary>
        /// Source capture's optical zoom step at time of capture.
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyOpticalZoomStep> OpticalZoomStep = new ImagingPropertyType<IImagePropertyOpticalZoomStep>("Optical Zoom Step");

        /// <summary>
        /// Alias for IImagePropertyExtrinsicCameraRelativeToTelescope
        /// </summary>
        public static readonly ImagingPropertyType<IImagePropertyExtrinsicCameraRelativeToTelescope> RelativeToTelescope = new ImagingPropertyType<IImagePropertyExtrinsicCameraRelativeToTelescope>("Relative to telescope");
        #endregion
    }

    /// <summary>
    /// Capture data property of specific type.
    /// </summary>
    /// <typeparam name="TImagingProperty"> The type of the imaging property to query. </typeparam>
    public class ImagingPropertyType<TImagingProperty> : ImagingPropertyType
        where TImagingProperty : IImagingProperty
    {
        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"> The name of the type. </param>
        public ImagingPropertyType(string name)
        {
            // The name only feeds ToString; nothing in this class compares names, so two instances
            // built with the same name stay distinct objects.
            this.name = name;
        }
        #endregion

        #region Fields
        //  Name.
        readonly string name;
        #endregion

        #region Operations
        /// <summary>
        /// String representation.
        /// </summary>
        public override string ToString()
        {
            // Returns the display name exactly as given, spaces included, for example "Calibration
            // date" or "Jpeg Settings", so it cannot be relied on to match the field name.
            return this.name;
        }
        #endregion
    }
}
