/*
 * Holds a camera id, a zoom factor and two poses, named camera-to-telescope and
 * telescope-to-alidade, as a device value with type id 6925. ToBinaryStream writes the id through
 * the enum helper, then the zoom factor, then the two poses in that order. CameraCalibration calls
 * it when it writes its extrinsic part. Equality checks all four fields, and the == and !=
 * operators share the null handling used by CameraCalibration.
 */
using System.IO;
using Brimeto.Types.Devices;
using Brimeto.Types;
using Brimeto.Sally.CameraS;

namespace CameraDriver
{
	[DataAttribute()]
	internal class CameraExtrinsics: DeviceValueType
	{
		private Brimeto.Sally.CameraS.CameraId cameraId;
		private TU8 zoomFactor;
		private Pose cameraToTelescope;
		private Pose telescopeToAlidade;
		public const ushort ExtrinsicsTypeId = 6925;
		/// <summary>
		/// By default the camera id is IllegalCameraId, so an extrinsic that was never set can be
		/// told apart, and the zoom factor starts at 1.
		/// </summary>
		public CameraExtrinsics()
		{
			this.cameraId = Brimeto.Sally.CameraS.CameraId.IllegalCameraId;
			this.zoomFactor = new TU8((byte) 1);
			this.cameraToTelescope = new Pose();
			this.telescopeToAlidade = new Pose();
		}
		public CameraExtrinsics(CameraId cameraId, TU8 zoomFactor, Pose cameraToTelescope, Pose telescopeToAlidade)
		{
			this.cameraId = cameraId;
			this.zoomFactor = zoomFactor;
			this.telescopeToAlidade = telescopeToAlidade;
			this.cameraToTelescope = cameraToTelescope;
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
		public TU8 ZoomFactor
		{
			get
			{
				return zoomFactor;
			}
			set
			{
				this.zoomFactor = value;
			}
		}
		public Pose CameraToTelescope
		{
			get
			{
				return cameraToTelescope;
			}
			set
			{
				this.cameraToTelescope = value;
			}
		}
		public Pose TelescopeToAlidade
		{
			get
			{
				return telescopeToAlidade;
			}
			set
			{
				this.telescopeToAlidade = value;
			}
		}
		public override ushort Type_Id
		{
			get { return 6925; }
		}
		public override int GetHashCode()
		{
			return 0;
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			// An object of any other runtime type, a subclass included, is left to the base
			// comparison instead of being cast.
			if (obj.GetType() != typeof(CameraExtrinsics))
				return base.Equals(obj);
			CameraExtrinsics other = (CameraExtrinsics) obj;
			// Fields are compared in declaration order, and the first mismatch returns false.
			if (!this.cameraId.Equals(other.cameraId))
				return false;
			if (!((object) this.zoomFactor).Equals((object) other.zoomFactor))
				return false;
			if (!((object) this.cameraToTelescope).Equals((object) other.cameraToTelescope))
				return false;
			if (!((object) this.telescopeToAlidade).Equals((object) other.telescopeToAlidade))
				return false;
			return true;
		}
		public static bool operator ==(CameraExtrinsics a, CameraExtrinsics b)
		{
			if (((object) a == null | (object) b == null) && (object) a == null && (object) b == null)
				return true;
			if ((object) a == null)
				return false;
			return a.Equals((object) b);
		}
		public static bool operator !=(CameraExtrinsics a, CameraExtrinsics b)
		{
			return !(a == b);
		}
		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				// The order of these writes is the stream layout. Reordering them shifts every
				// later field for whatever reads the stream.
				CalrivoSerializeRoot.WriteEnum<Brimeto.Sally.CameraS.CameraId>((object) this.cameraId, writer);
				((DeviceValueType) this.zoomFactor).ToBinaryStream(writer);
				this.cameraToTelescope.ToBinaryStream(writer);
				this.telescopeToAlidade.ToBinaryStream(writer);
			}
			catch (System.Exception ex)
			{
				// The bare throw rethrows the same exception with its original stack trace.
				throw;
			}
		}
	}
}
