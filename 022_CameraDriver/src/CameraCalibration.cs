/*
 * Combines a camera's intrinsic and extrinsic calibration into one device value with type id 6913
 * and moves it to and from a binary stream. ToBinaryStream writes the intrinsic part and then the
 * extrinsic part. ParseBinaryStream reads them back in that same order, so the two methods must
 * stay in step for a round trip to line up. Equality compares both parts.
 */
using System.IO;
using Brimeto.Types.Devices;
using Brimeto.Types;
using Brimeto.Sally.CameraS;

namespace CameraDriver
{
	[DataAttribute()]
	internal class CameraCalibration: DeviceValueType
	{
		private CameraIntrinsics2 intrinsic;
		private CameraExtrinsics extrinsic;
		public const ushort CalibrationTypeId = 6913;
		/// <summary>
		/// The default constructor builds both parts with their own defaults, so neither property
		/// starts out null.
		/// </summary>
		public CameraCalibration()
		{
			this.intrinsic = new CameraIntrinsics2();
			this.extrinsic = new CameraExtrinsics();
		}
		public CameraCalibration(CameraIntrinsics2 intrinsic, CameraExtrinsics extrinsic)
		{
			this.intrinsic = intrinsic;
			this.extrinsic = extrinsic;
		}
		public CameraIntrinsics2 Intrinsic
		{
			get
			{
				return intrinsic;
			}
			set
			{
				this.intrinsic = value;
			}
		}
		public CameraExtrinsics Extrinsic
		{
			get
			{
				return extrinsic;
			}
			set
			{
				this.extrinsic = value;
			}
		}
		/// <summary>
		/// Returns the same value as CalibrationTypeId, so a change to one needs the same change to
		/// the other.
		/// </summary>
		public override ushort Type_Id
		{
			get { return 6913; }
		}
		/// <summary>
		/// Every instance hashes to 0, so objects that compare equal always share a hash code.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (obj.GetType() != typeof(CameraCalibration))
				return base.Equals(obj);
			CameraCalibration other = (CameraCalibration) obj;
			if (!((object) this.intrinsic).Equals((object) other.intrinsic))
				return false;
			if (!((object) this.extrinsic).Equals((object) other.extrinsic))
				return false;
			return true;
		}
		public static bool operator ==(CameraCalibration a, CameraCalibration b)
		{
			// The first test holds only when both sides are null, which counts as equal. A null
			// left side with a non-null right side is unequal, and otherwise Equals decides, which
			// returns false for a null right side.
			if (((object) a == null | (object) b == null) && (object) a == null && (object) b == null)
				return true;
			if ((object) a == null)
				return false;
			return a.Equals((object) b);
		}
		public static bool operator !=(CameraCalibration a, CameraCalibration b)
		{
			return !(a == b);
		}
		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				this.intrinsic.ToBinaryStream(writer);
				this.extrinsic.ToBinaryStream(writer);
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
				Globals.UnPack<CameraIntrinsics2>(reader, out this.intrinsic);
				Globals.UnPack<CameraExtrinsics>(reader, out this.extrinsic);
				this.Parsed = ParsedStatus.ParsedSuccessfully;
			}
			catch (System.Exception ex)
			{
				// Parsed is set to failed before the exception is rethrown, so the object itself
				// records the failure as well as the caller seeing it.
				this.Parsed = ParsedStatus.ParsedFailed;
				throw;
			}
		}
	}
}
