/*
 * Bundles the output image size, a source window given by signed column and row plus unsigned
 * height and width, and camera calibration, distortion, focus, EDM and orientation values into one
 * device value type whose type id is 6933. The parameterless constructor gives every field a fresh
 * default object, and the full constructor stores each argument as given. Equality compares all
 * eleven fields in declaration order and stops at the first difference, while the hash code is a
 * constant.
 */
using System;


using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Sally.CameraS;

namespace CameraDriver
{
	[Data]
	internal class ImageSourceSettings : DeviceValueType
	{
		
		/// <summary>
		/// Has to stay equal to the literal returned by Type_Id, because the two are kept as
		/// separate numbers.
		/// </summary>
		public const ushort TypeIdValue = 6933;
		
		private TU16 imageHeight;
		
		private TU16 imageWidth;
		
		private TS16 sourceColumn;
		
		private TS16 sourceRow;
		
		private TU16 sourceHeight;
		
		private TU16 sourceWidth;
		
		private CameraCalibration cameraProperties;
		
		private SlopeDistanceValue distortionData;
		
		private FocusProperties focusProperties;
		
		private EdmProperties edmProperties;
		
		private ImageOrientation imageOrientation;
		
		public ImageSourceSettings()
		{
			this.imageHeight = new TU16();
			this.imageWidth = new TU16();
			this.sourceColumn = new TS16();
			this.sourceRow = new TS16();
			this.sourceHeight = new TU16();
			this.sourceWidth = new TU16();
			this.cameraProperties = new CameraCalibration();
			this.distortionData = new SlopeDistanceValue();
			this.focusProperties = new FocusProperties();
			this.edmProperties = new EdmProperties();
			// A default instance starts with orientation ImageOrientation.a.
			this.imageOrientation = ImageOrientation.a;
		}
		
		/// <summary>
		/// No argument is checked, so a null passed here is stored and only surfaces when Equals
		/// calls Equals on that field.
		/// </summary>
		public ImageSourceSettings(TU16 imageHeight, TU16 imageWidth, TS16 sourceColumn, TS16 sourceRow, TU16 sourceHeight, TU16 sourceWidth, CameraCalibration cameraProperties, SlopeDistanceValue distData, FocusProperties focusProperties, EdmProperties edmProperties, ImageOrientation imageOrientation)
		{
			this.imageHeight = imageHeight;
			this.imageWidth = imageWidth;
			this.sourceColumn = sourceColumn;
			this.sourceRow = sourceRow;
			this.sourceHeight = sourceHeight;
			this.sourceWidth = sourceWidth;
			this.cameraProperties = cameraProperties;
			this.distortionData = distData;
			this.focusProperties = focusProperties;
			this.edmProperties = edmProperties;
			this.imageOrientation = imageOrientation;
		}
		
		public TU16 ImageHeight
		{
			get
			{
				return this.imageHeight;
			}
			set {
				this.imageHeight = value;
			}
		}
		
		
		public TU16 ImageWidth
		{
			get
			{
				return this.imageWidth;
			}
			set {
				this.imageWidth = value;
			}
		}
		
		
		public TS16 SourceColumn
		{
			get
			{
				return this.sourceColumn;
			}
			set {
				this.sourceColumn = value;
			}
		}
		
		
		public TS16 SourceRow
		{
			get
			{
				return this.sourceRow;
			}
			set {
				this.sourceRow = value;
			}
		}
		
		
		public TU16 SourceHeight
		{
			get
			{
				return this.sourceHeight;
			}
			set {
				this.sourceHeight = value;
			}
		}
		
		
		public TU16 SourceWidth
		{
			get
			{
				return this.sourceWidth;
			}
			set {
				this.sourceWidth = value;
			}
		}
		
		
		public CameraCalibration CameraProperties
		{
			get
			{
				return this.cameraProperties;
			}
			set {
				this.cameraProperties = value;
			}
		}
		
		
		public SlopeDistanceValue DistortionData
		{
			get
			{
				return this.distortionData;
			}
			set {
				this.distortionData = value;
			}
		}
		
		
		public FocusProperties FocusProperties
		{
			get
			{
				return this.focusProperties;
			}
			set {
				this.focusProperties = value;
			}
		}
		
		
		public EdmProperties EdmProperties
		{
			get
			{
				return this.edmProperties;
			}
			set {
				this.edmProperties = value;
			}
		}
		
		
		public ImageOrientation ImageOrientation
		{
			get
			{
				return this.imageOrientation;
			}
			set {
				this.imageOrientation = value;
			}
		}
		#region DeviceValueType implementation

		/// <summary>
		/// Returns the literal 6933 rather than TypeIdValue, so changing one of them means changing
		/// the other too.
		/// </summary>
		public override ushort Type_Id {
            get { return 6933; }
		}

		#endregion
		/// <summary>
		/// Every instance returns 0, so equal instances always hash alike, and hashed collections
		/// fall back on Equals for every entry.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}
		public override bool Equals(object obj) {
			
			if (obj == null) {
				return false;
			}
			// The check is on the exact runtime type, so a subclass instance does not take this
			// field-by-field path.
			if (obj.GetType() == typeof(ImageSourceSettings)) {
				ImageSourceSettings other = (ImageSourceSettings)obj;
				// Each field pair is compared with that field's own Equals, and the first mismatch
				// returns false without checking the rest.
				if (!this.imageHeight.Equals(other.imageHeight))
					return false;
				if (!this.imageWidth.Equals(other.imageWidth))
					return false;
				if (!this.sourceColumn.Equals(other.sourceColumn))
					return false;
				if (!this.sourceRow.Equals(other.sourceRow))
					return false;
				if (!this.sourceHeight.Equals(other.sourceHeight))
					return false;
				if (!this.sourceWidth.Equals(other.sourceWidth))
					return false;
				if (!this.cameraProperties.Equals(other.cameraProperties))
					return false;
				if (!this.distortionData.Equals(other.distortionData))
					return false;
				if (!this.focusProperties.Equals(other.focusProperties))
					return false;
				if (!this.edmProperties.Equals(other.edmProperties))
					return false;
				if (!this.imageOrientation.Equals(other.imageOrientation))
					return false;
				return true;
			}
			// An argument of any other type is left to the base class Equals.
			return base.Equals(obj);
		}

		/// <summary>
		/// Casting to object makes these null checks compare references instead of calling this
		/// operator again. Two nulls are equal, and one null is unequal to any instance.
		/// </summary>
		public static bool operator ==(ImageSourceSettings left, ImageSourceSettings right)
		{
			if (((object)left == null) || ((object)right == null))
			{
				return ((object)left == null) && ((object)right == null);
			}
			// With both sides non-null, the virtual Equals above does the field comparison.
			return ((object)left).Equals(right);
		}
		public static bool operator !=(ImageSourceSettings left, ImageSourceSettings right)
		{
			// Defined as the negation of == so that the two operators can never disagree.
			return !(left == right);
		}
	}

	
}
