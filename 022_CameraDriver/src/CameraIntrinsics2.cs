/*
 * Holds a camera's image size in pixels, principal point, principal distance, lens distortion,
 * pixel size, lens kind and angular magnification, with a camera id, as a device value with type
 * id 6924. ToBinaryStream and ParseBinaryStream write and read these ten fields in one fixed
 * order. The camera id and lens kind go through the enum helpers, and the other fields go through
 * their own stream handling. Any change to one method must be mirrored in the other. Equality
 * walks all ten fields, and CameraCalibration serializes one instance before its extrinsics.
 */
using System.IO;
using Brimeto.Types.Devices;
using Brimeto.Types;
using Brimeto.Sally.CameraS;

namespace CameraDriver
{
	[DataAttribute()]
	internal class CameraIntrinsics2: DeviceValueType
	{
		private Brimeto.Sally.CameraS.CameraId cameraId;
		private TU32 widthPixels;
		private TU32 heightPixels;
		private TD64 principalPointColumn;
		private TD64 principalPointRow;
		private TD64 principalDistance;
		private Calibration2 lensDistortion;
		private TD64 pixelSize;
		private LensKind lensType;
		private TD64 angularMagnification;
		public const ushort IntrinsicsTypeId = 6924;
		/// <summary>
		/// The defaults describe a 2592 by 1944 image with the principal point at its centre: 2592
		/// / 2 = 1296 for the column and 1944 / 2 = 972 for the row. The camera id starts as
		/// IllegalCameraId and angular magnification as 1, while principal distance keeps the TD64
		/// default.
		/// </summary>
		public CameraIntrinsics2()
		{
			this.cameraId = Brimeto.Sally.CameraS.CameraId.IllegalCameraId;
			this.lensDistortion = new Calibration2();
			this.principalPointRow = new TD64((double) 972);
			this.principalDistance = new TD64();
			this.lensType = LensKind.Standard;
			this.heightPixels = new TU32((uint) 1944);
			this.principalPointColumn = new TD64((double) 1296);
			this.widthPixels = new TU32((uint) 2592);
			this.angularMagnification = new TD64((double) 1);
			this.pixelSize = new TD64((double) 1.4e-06);
		}
		/// <summary>
		/// Each argument is stored as given, without any validation against the others.
		/// </summary>
		public CameraIntrinsics2(CameraId cameraId, TU32 widthPixels, TU32 heightPixels, TD64 principalPointColumnInPixels, TD64 principalPointRowInPixels, TD64 principalDistanceInPixels, Calibration2 lensDistorsion, TD64 pixelSize, LensKind lensType, TD64 angularMagnification)
		{
			this.cameraId = cameraId;
			this.angularMagnification = angularMagnification;
			this.lensDistortion = lensDistorsion;
			this.pixelSize = pixelSize;
			this.principalPointColumn = principalPointColumnInPixels;
			this.lensType = lensType;
			this.widthPixels = widthPixels;
			this.principalPointRow = principalPointRowInPixels;
			this.principalDistance = principalDistanceInPixels;
			this.heightPixels = heightPixels;
		}
		public Brimeto.Sally.CameraS.CameraId CameraId
		{
			get
			{
				return cameraId;
			}
			set
			{
				this.cameraId = value;
			}
		}
		public TU32 WidthPixels
		{
			get
			{
				return widthPixels;
			}
			set
			{
				this.widthPixels = value;
			}
		}
		public TU32 HeightPixels
		{
			get
			{
				return heightPixels;
			}
			set
			{
				this.heightPixels = value;
			}
		}
		public TD64 PrincipalPointColumn
		{
			get
			{
				return principalPointColumn;
			}
			set
			{
				this.principalPointColumn = value;
			}
		}
		public TD64 PrincipalPointRow
		{
			get
			{
				return principalPointRow;
			}
			set
			{
				this.principalPointRow = value;
			}
		}
		public TD64 PrincipalDistance
		{
			get
			{
				return principalDistance;
			}
			set
			{
				this.principalDistance = value;
			}
		}
		public Calibration2 LensDistortion
		{
			get
			{
				return lensDistortion;
			}
			set
			{
				this.lensDistortion = value;
			}
		}
		public TD64 PixelSize
		{
			get
			{
				return pixelSize;
			}
			set
			{
				this.pixelSize = value;
			}
		}
		public LensKind LensType
		{
			get
			{
				return lensType;
			}
			set
			{
				this.lensType = value;
			}
		}
		public TD64 AngularMagnification
		{
			get
			{
				return angularMagnification;
			}
			set
			{
				this.angularMagnification = value;
			}
		}
		public override ushort Type_Id
		{
			get { return 6924; }
		}
		public override int GetHashCode()
		{
			// Every instance hashes to 0, which stays consistent with the field-by-field Equals
			// below.
			return 0;
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			// A different runtime type, subclasses included, falls back to the base comparison.
			if (obj.GetType() != typeof(CameraIntrinsics2))
				return base.Equals(obj);
			CameraIntrinsics2 other = (CameraIntrinsics2) obj;
			if (!this.cameraId.Equals(other.cameraId))
				return false;
			if (!((object) this.widthPixels).Equals((object) other.widthPixels))
				return false;
			if (!((object) this.heightPixels).Equals((object) other.heightPixels))
				return false;
			if (!((object) this.principalPointColumn).Equals((object) other.principalPointColumn))
				return false;
			if (!((object) this.principalPointRow).Equals((object) other.principalPointRow))
				return false;
			if (!((object) this.principalDistance).Equals((object) other.principalDistance))
				return false;
			if (!((object) this.lensDistortion).Equals((object) other.lensDistortion))
				return false;
			if (!((object) this.pixelSize).Equals((object) other.pixelSize))
				return false;
			// lensType is an enum, so the boxed comparison matches on its value.
			if (!this.lensType.Equals((object) other.lensType))
				return false;
			if (!((object) this.angularMagnification).Equals((object) other.angularMagnification))
				return false;
			return true;
		}
		public static bool operator ==(CameraIntrinsics2 a, CameraIntrinsics2 b)
		{
			// Same null handling as the other types: two nulls are equal, and one null alone is
			// not.
			if (((object) a == null | (object) b == null) && (object) a == null && (object) b == null)
				return true;
			if ((object) a == null)
				return false;
			return a.Equals((object) b);
		}
		public static bool operator !=(CameraIntrinsics2 a, CameraIntrinsics2 b)
		{
			return !(a == b);
		}
		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				// The order of these writes must match ParseBinaryStream field by field. The
				// camera id comes first and angular magnification comes last.
				CalrivoSerializeRoot.WriteEnum<Brimeto.Sally.CameraS.CameraId>((object) this.cameraId, writer);
				((DeviceValueType) this.widthPixels).ToBinaryStream(writer);
				((DeviceValueType) this.heightPixels).ToBinaryStream(writer);
				((DeviceValueType) this.principalPointColumn).ToBinaryStream(writer);
				((DeviceValueType) this.principalPointRow).ToBinaryStream(writer);
				((DeviceValueType) this.principalDistance).ToBinaryStream(writer);
				this.lensDistortion.ToBinaryStream(writer);
				((DeviceValueType) this.pixelSize).ToBinaryStream(writer);
				// The lens kind is written through the enum helper rather than as a device value,
				// and ParseBinaryStream reads it back the same way.
				CalrivoSerializeRoot.WriteEnum<LensKind>((object) this.lensType, writer);
				((DeviceValueType) this.angularMagnification).ToBinaryStream(writer);
			}
			catch (System.Exception ex)
			{
				throw;
			}
		}
		public override void ParseBinaryStream(BinaryReader reader, int count)
		{
			try
			{
				// ReadEnum's result is cast back to CameraId. Each read starts wherever the
				// previous one left the reader.
				this.cameraId = (Brimeto.Sally.CameraS.CameraId)CalrivoSerializeRoot.ReadEnum<Brimeto.Sally.CameraS.CameraId>(reader);
				Globals.UnPack<TU32>(reader, out this.widthPixels);
				Globals.UnPack<TU32>(reader, out this.heightPixels);
				Globals.UnPack<TD64>(reader, out this.principalPointColumn);
				Globals.UnPack<TD64>(reader, out this.principalPointRow);
				Globals.UnPack<TD64>(reader, out this.principalDistance);
				Globals.UnPack<Calibration2>(reader, out this.lensDistortion);
				Globals.UnPack<TD64>(reader, out this.pixelSize);
				this.lensType = (LensKind) CalrivoSerializeRoot.ReadEnum<LensKind>(reader);
				Globals.UnPack<TD64>(reader, out this.angularMagnification);
				// Parsed is marked successful only after all ten fields are read. An exception
				// partway leaves the earlier fields already overwritten, sets ParsedFailed and
				// rethrows.
				this.Parsed = ParsedStatus.ParsedSuccessfully;
			}
			catch (System.Exception ex)
			{
				this.Parsed = ParsedStatus.ParsedFailed;
				throw;
			}
		}
	}
}
