using System.Linq;
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Property;
using LensType = Brimeto.Vce.Geometry.OpticLens.LensType;
using Brimeto.Vce.Geometry;


namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property {
	/// <summary>
	/// Value object for the camera pose relative to the telescope. Values are stored exactly as
	/// passed; no range, unit or NaN check is made, so callers must supply them already in the
	/// units consumers expect.
	/// </summary>
	public class ImagePropertyExtrinsicCameraRelativeToTelescope : IImagePropertyExtrinsicCameraRelativeToTelescope {
		/// <summary>
		/// Argument order is position X, Y, Z, then rotation X, Y, Z. All six are doubles, so
		/// swapping two arguments still compiles and goes unnoticed.
		/// </summary>
		public ImagePropertyExtrinsicCameraRelativeToTelescope(double cameraPositionX, double cameraPositionY, double cameraPositionZ, double cameraRotationX, double cameraRotationY, double cameraRotationZ) {
			this.CameraPositionX = cameraPositionX;
			this.CameraPositionY = cameraPositionY;
			this.CameraPositionZ = cameraPositionZ;
			this.CameraRotationX = cameraRotationX;
			this.CameraRotationY = cameraRotationY;
			this.CameraRotationZ = cameraRotationZ;
		}

		/// <summary>
		/// Fixed per class, so consumers can tell the property kind without a type test. Each class
		/// in this file returns a different member; reusing one here would make two kinds
		/// indistinguishable.
		/// </summary>
		public ImagingPropertyType ImagingPropertyType {
			get {
				return ImagingPropertyType.CameraRelativeToTelescope;
			}
		}

		/// <summary>
		///     X-coordinate of the camera relative to the telescope.
		/// </summary>
		public double CameraPositionX {
			// The setter is private and only the constructor assigns it, so the value cannot
			// change after construction.
			get;
			private set;
		}

		/// <summary>
		///     Y-coordinate of the camera relative to the telescope.
		/// </summary>
		public double CameraPositionY {
			get;
			private set;
		}

		/// <summary>
		///     Z-coordinate of the camera relative to the telescope.
		/// </summary>
		public double CameraPositionZ {
			get;
			private set;
		}

		/// <summary>
		///     Rotation angle of the camera relative to the telescope around the X-axis.
		/// </summary>
		public double CameraRotationX {
			get;
			private set;
		}

		/// <summary>
		///     Rotation angle of the camera relative to the telescope around the Y-axis.
		/// </summary>
		public double CameraRotationY {
			get;
			private set;
		}

		/// <summary>
		///     Rotation angle of the camera relative to the telescope around the Z-axis.
		/// </summary>
		public double CameraRotationZ {
			get;
			private set;
		}

	}

	/// <summary>
	/// Value object for the EDM pose relative to the telescope, built the same way as the camera
	/// pose: positions first, then rotations, all stored unchecked.
	/// </summary>
	public class ImagePropertyExtrinsicEdmRelativeToTelescope : IImagePropertyExtrinsicEdmRelativeToTelescope {
		public ImagePropertyExtrinsicEdmRelativeToTelescope(double edmPositionX, double edmPositionY, double edmPositionZ, double edmRotationX, double edmRotationY, double edmRotationZ) {
			this.EdmPositionX = edmPositionX;
			this.EdmPositionY = edmPositionY;
			this.EdmPositionZ = edmPositionZ;
			this.EdmRotationX = edmRotationX;
			this.EdmRotationY = edmRotationY;
			this.EdmRotationZ = edmRotationZ;
		}

		public ImagingPropertyType ImagingPropertyType {
			get {
				return ImagingPropertyType.EdmRelativeToTelescope;
			}
		}

		/// <summary>
		///     X-coordinate of the EDM relative to the telescope.
		/// </summary>
		public double EdmPositionX {
			get;
			private set;
		}

		/// <summary>
		///     Y-coordinate of the EDM relative to the telescope.
		/// </summary>
		public double EdmPositionY {
			get;
			private set;
		}

		/// <summary>
		///     Z-coordinate of the EDM relative to the telescope.
		/// </summary>
		public double EdmPositionZ {
			get;
			private set;
		}

		/// <summary>
		///     Rotation angle of the EDM relative to the telescope around the X-axis.
		/// </summary>
		public double EdmRotationX {
			get;
			private set;
		}

		/// <summary>
		///     Rotation angle of the EDM relative to the telescope around the Y-axis.
		/// </summary>
		public double EdmRotationY {
			get;
			private set;
		}

		/// <summary>
		///     Rotation angle of the EDM relative to the telescope around the Z-axis.
		/// </summary>
		public double EdmRotationZ {
			get;
			private set;
		}

	}

	/// <summary>
	/// Telescope pose in the instrument coordinate system. Unlike the two classes above, the
	/// members carry no Telescope prefix, but the order is still position X, Y, Z, then rotation X,
	/// Y, Z.
	/// </summary>
	public class ImagePropertyExtrinsicTelescopeRelativeToInstrument : IImagePropertyExtrinsicTelescopeRelativeToInstrument {
		public ImagePropertyExtrinsicTelescopeRelativeToInstrument(double positionX, double positionY, double positionZ, double rotationX, double rotationY, double rotationZ) {
			this.PositionX = positionX;
			this.PositionY = positionY;
			this.PositionZ = positionZ;
			this.RotationX = rotationX;
			this.RotationY = rotationY;
			this.RotationZ = rotationZ;
		}

		public ImagingPropertyType ImagingPropertyType {
			get {
				return ImagingPropertyType.TelescopeRelativeToInstrument;
			}
		}

		/// <summary>
		///     X position of the telescope center in Instrument coordinate system.
		/// </summary>
		public double PositionX {
			get;
			private set;
		}

		/// <summary>
		///     Y position of the telescope center in Instrument coordinate system.
		/// </summary>
		public double PositionY {
			get;
			private set;
		}

		/// <summary>
		///     Z position of the telescope center in Instrument coordinate system.
		/// </summary>
		public double PositionZ {
			get;
			private set;
		}

		/// <summary>
		///     X rotation of the telescope in Instrument coordinate system.
		/// </summary>
		public double RotationX {
			get;
			private set;
		}

		/// <summary>
		///     Y rotation of the telescope in Instrument coordinate system.
		/// </summary>
		public double RotationY {
			get;
			private set;
		}

		/// <summary>
		///     Z rotation of the telescope in Instrument coordinate system.
		/// </summary>
		public double RotationZ {
			get;
			private set;
		}
	}

	/// <summary>
	/// Holds only the flip mode; any enum value, including one outside the declared members, is
	/// stored as given.
	/// </summary>
	public class ImagePropertyFlip : IImagePropertyFlip {
		public ImagePropertyFlip(FlipType flipType) {
			this.FlipType = flipType;
		}

		public ImagingPropertyType ImagingPropertyType {
			get {
				return ImagingPropertyType.Flip;
			}
		}

		/// <summary>
		///     How the image will be flip.
		/// </summary>
		public FlipType FlipType {
			get;
			private set;
		}

	}

	/// <summary>
	/// Camera intrinsics in pixel units. Width and height are ints while the principal distance and
	/// principal point are doubles, so the principal point may lie between pixel centres. Nothing
	/// checks that it falls inside the image or that the dimensions are positive.
	/// </summary>
	public class ImagePropertyIntrinsic : IImagePropertyIntrinsic {
		/// <summary>
		/// The principal point is given as column then row, that is x before y, the reverse of the
		/// row-then-column order used by the asymmetric distortion terms.
		/// </summary>
		public ImagePropertyIntrinsic(int widthInPixel, int heightInPixel, double principalDistanceInPixel, double principalPointColumnInPixel, double principalPointRowInPixel) {
			this.WidthInPixel = widthInPixel;
			this.HeightInPixel = heightInPixel;
			this.PrincipalDistanceInPixel = principalDistanceInPixel;
			this.PrincipalPointColumnInPixel = principalPointColumnInPixel;
			this.PrincipalPointRowInPixel = principalPointRowInPixel;
		}

		public ImagingPropertyType ImagingPropertyType {
			get {
				return ImagingPropertyType.Intrinsic;
			}
		}

		/// <summary>
		///     Width of image in number of pixel.
		/// </summary>
		public int WidthInPixel {
			get;
			private set;
		}

		/// <summary>
		///     Height of image in number of pixel.
		/// </summary>
		public int HeightInPixel {
			get;
			private set;
		}

		/// <summary>
		///     Principal distance between nodal point and image sensor in number of pixel.
		/// </summary>
		public double PrincipalDistanceInPixel {
			get;
			private set;
		}

		/// <summary>
		///     Column coordinate of the principal point in number of pixel.
		/// </summary>
		public double PrincipalPointColumnInPixel {
			get;
			private set;
		}

		/// <summary>
		///     Row coordinate of the principal point in number of pixel.
		/// </summary>
		public double PrincipalPointRowInPixel {
			get;
			private set;
		}

	}

	/// <summary>
	/// Distortion coefficients paired with the lens type they were fitted for. Symmetric terms are
	/// named by their radial power (2, 4, 6, 8); none is checked, so zero coefficients are stored
	/// as given.
	/// </summary>
	public class ImagePropertyIntrinsicDistortion : IImagePropertyIntrinsicDistortion {
		/// <summary>
		/// Parameter order is row before column for the asymmetric terms, while the property
		/// declaration order below matches it; keep the two in step when editing.
		/// </summary>
		public ImagePropertyIntrinsicDistortion(LensType lens, double angularMagnification, double symmetric2, double symmetric4, double symmetric6, double symmetric8, double asymmetricRow, double asymmetricCol) {
			this.Lens = lens;
			this.AngularMagnification = angularMagnification;
			this.Symmetric2 = symmetric2;
			this.Symmetric4 = symmetric4;
			this.Symmetric6 = symmetric6;
			this.Symmetric8 = symmetric8;
			this.AsymmetricRow = asymmetricRow;
			this.AsymmetricCol = asymmetricCol;
		}

		public ImagingPropertyType ImagingPropertyType {
			get {
				return ImagingPropertyType.Distortion;
			}
		}

		/// <summary>
		///     Lens type that this distortion model was used for.
		/// </summary>
		public LensType Lens {
			get;
			private set;
		}

		/// <summary>
		///     Overall magnification of the 3D real-world object in number of pixels divided by its distance from nodal point in radian.
		/// </summary>
		public double AngularMagnification {
			get;
			private set;
		}

		/// <summary>
		///     Symmetric distortion parameter 2.
		/// </summary>
		public double Symmetric2 {
			get;
			private set;
		}

		/// <summary>
		///     Symmetric distortion parameter 4.
		/// </summary>
		public double Symmetric4 {
			get;
			private set;
		}

		/// <summary>
		///     Symmetric distortion parameter 6.
		/// </summary>
		public double Symmetric6 {
			get;
			private set;
		}

		/// <summary>
		///     Symmetric distortion parameter 8.
		/// </summary>
		public double Symmetric8 {
			get;
			private set;
		}

		/// <summary>
		///     Row asymmetric distortion parameter.
		/// </summary>
		public double AsymmetricRow {
			get;
			private set;
		}

		/// <summary>
		///     Column asymmetric distortion parameter.
		/// </summary>
		public double AsymmetricCol {
			get;
			private set;
		}

	}

	/// <summary>
	/// Crop and output size: a source rectangle starting at the given column and row with the given
	/// width and height, and the rectified output size. For example, source 100, 50, 800, 600 with
	/// output 400 by 300 halves both axes. Nothing checks that the rectangle lies within the sensor
	/// or that sizes are positive, and unequal ratios are stored without complaint.
	/// </summary>
	public class ImagePropertyIntrinsicImage : IImagePropertyIntrinsicImage {
		/// <summary>
		/// Source origin and size come first and the output size last, although the properties
		/// below declare the output size first.
		/// </summary>
		public ImagePropertyIntrinsicImage(int sourceColumnInPixel, int sourceRowInPixel, int sourceWidthInPixel, int sourceHeightInPixel, int imageWidth, int imageHeight) {
			this.SourceColumnInPixel = sourceColumnInPixel;
			this.SourceRowInPixel = sourceRowInPixel;
			this.SourceWidthInPixel = sourceWidthInPixel;
			this.SourceHeightInPixel = sourceHeightInPixel;
			this.ImageWidth = imageWidth;
			this.ImageHeight = imageHeight;
		}

		public ImagingPropertyType ImagingPropertyType {
			get {
				return ImagingPropertyType.IntrinsicImage;
			}
		}

		/// <summary>
		///     The width of the rectified image in number of pixel.
		/// </summary>
		public int ImageWidth {
			get;
			private set;
		}

		/// <summary>
		///     The height of the rectified image in number of pixel.
		/// </summary>
		public int ImageHeight {
			get;
			private set;
		}

		/// <summary>
		///     The column coordinate origin of the source image rectangle in number of pixel.
		/// </summary>
		public int SourceColumnInPixel {
			get;
			private set;
		}

		/// <summary>
		///     The row coordinate origin of the source image rectangle in number of pixel.
		/// </summary>
		public int SourceRowInPixel {
			get;
			private set;
		}

		/// <summary>
		///     The width of the source image rectangle in number of pixel.
		/// </summary>
		public int SourceWidthInPixel {
			get;
			private set;
		}

		/// <summary>
		///     The height of the source image rectangle in number of pixel.
		/// </summary>
		public int SourceHeightInPixel {
			get;
			private set;
		}

	}

	/// <summary>
	/// JPEG quality is a double stored unchecked; its scale is defined by whichever consumer writes
	/// the file, not by this class.
	/// </summary>
	public class ImagePropertyJpegSettings : IImagePropertyJpegSettings {
		public ImagePropertyJpegSettings(double quality) {
			this.Quality = quality;
		}

		public ImagingPropertyType ImagingPropertyType {
			get {
				return ImagingPropertyType.JpegSettings;
			}
		}

		/// <summary>
		///     The quality level of the JPEG when writing to a file/stream.
		/// </summary>
		public double Quality {
			get;
			private set;
		}

	}

}
