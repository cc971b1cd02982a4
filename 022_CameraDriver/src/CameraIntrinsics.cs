/*
 * Holds a camera's optical center, focal length and camera id as a device value that compares
 * field by field and is filled from a binary stream. ParseBinaryStream overwrites all four fields
 * in a fixed order and records a parse status on the base class.
 */
using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Sally.CameraS;
using Brimeto.Contracts;

namespace CameraDriver
{
	[Data]
	[Obsolete]
	internal class CameraIntrinsics : DeviceValueType {
		private TD64 opticalCenterX;

		private TD64 opticalCenterY;

		private TD64 focalLength;

		private CameraId cameraId;

		/// <summary>
		/// Type code for this value; Type_Id returns the same literal, so both must change
		/// together.
		/// </summary>
		public const ushort ClassTypeId = 6916;

		public CameraIntrinsics()
		{
			this.opticalCenterX = new TD64(0d);
			this.opticalCenterY = new TD64(0d);
			this.focalLength = new TD64(0d);
			// IllegalCameraId marks an instance whose camera has not been set yet.
			this.cameraId = CameraId.IllegalCameraId;
		}

		public CameraIntrinsics(TD64 opticalCenter_X, TD64 opticalCenter_Y, TD64 focalLength, CameraId cameraId)
		{
			this.opticalCenterX = opticalCenter_X;
			this.opticalCenterY = opticalCenter_Y;
			this.focalLength = focalLength;
			this.cameraId = cameraId;
		}

		public TD64 OpticalCenterX
		{
			get
			{
				return this.opticalCenterX;
			}
			set
			{
				this.opticalCenterX = value;
			}
		}

		public TD64 OpticalCenterY
		{
			get
			{
				return this.opticalCenterY;
			}
			set
			{
				this.opticalCenterY = value;
			}
		}

		public TD64 FocalLength
		{
			get
			{
				return this.focalLength;
			}
			set
			{
				this.focalLength = value;
			}
		}

		public CameraId CameraId
		{
			get
			{
				return this.cameraId;
			}
			set
			{
				this.cameraId = value;
			}
		}

		public override ushort Type_Id
		{
			get
			{
				return 6916;
			}
		}

		/// <summary>
		/// Returns one constant for every instance, which keeps equal instances on equal hashes
		/// even though the fields are mutable.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			// Only an exact CameraIntrinsics is compared by fields; any other type, including a
			// subclass, is left to the base comparison.
			if (obj.GetType() != typeof(CameraIntrinsics))
			{
				return base.Equals(obj);
			}
			CameraIntrinsics intrinsics = (CameraIntrinsics)obj;
			if (!this.opticalCenterX.Equals((object)intrinsics.opticalCenterX))
			{
				return false;
			}
			if (!this.opticalCenterY.Equals((object)intrinsics.opticalCenterY))
			{
				return false;
			}
			if (!this.focalLength.Equals((object)intrinsics.focalLength))
			{
				return false;
			}
			if (!this.cameraId.Equals((object)intrinsics.cameraId))
			{
				return false;
			}
			return true;
		}

		public static bool operator ==(CameraIntrinsics left, CameraIntrinsics right)
		{
			if ((object)left == null && (object)right == null)
			{
				return true;
			}
			if ((object)left == null)
			{
				return false;
			}
			return ((object)left).Equals((object)right);
		}

		public static bool operator !=(CameraIntrinsics left, CameraIntrinsics right)
		{
			return !(left == right);
		}

		public override void ParseBinaryStream(BinaryReader reader, int count)
		{
			try
			{
				// Reads must stay in this order, X, Y, focal length, then the camera id enum, to
				// match the byte layout.
				Globals.UnPack<TD64>(reader, out this.opticalCenterX);
				Globals.UnPack<TD64>(reader, out this.opticalCenterY);
				Globals.UnPack<TD64>(reader, out this.focalLength);
				this.cameraId = (CameraId)DeviceValueType.ReadEnum<CameraId>(reader);
				base.Parsed = ParsedStatus.ParsedOk;
			}
			catch (Exception)
			{
				// Marks the failure before rethrowing; fields unpacked before the error keep their
				// new values.
				base.Parsed = ParsedStatus.ParsingError;
				throw;
			}
		}
	}
}
