/*
 * Holds an image's pixel width and height, a digital zoom factor and a camera id as a device value
 * that compares field by field and serializes to a binary stream. Fields start at their type
 * defaults with an illegal camera id and are replaced through the constructor or properties before
 * ToBinaryStream writes them.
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
	internal class ImageFormat : DeviceValueType {
		private TU16 xPixels;

		private TU16 yPixels;

		private TD32 digitalZoomFactor;

		private CameraId cameraId;

		/// <summary>
		/// Matches the literal Type_Id returns; change both together.
		/// </summary>
		public const ushort ClassTypeId = 6914;

		public ImageFormat()
		{
			this.xPixels = new TU16();
			this.yPixels = new TU16();
			this.digitalZoomFactor = new TD32();
			// IllegalCameraId marks an instance whose camera has not been chosen.
			this.cameraId = CameraId.IllegalCameraId;
		}

		public ImageFormat(TU16 xPixels, TU16 yPixels, TD32 digitalZoomFactor, CameraId cameraId)
		{
			this.xPixels = xPixels;
			this.yPixels = yPixels;
			this.digitalZoomFactor = digitalZoomFactor;
			this.cameraId = cameraId;
		}

		public TU16 XPixels
		{
			get
			{
				return this.xPixels;
			}
			set
			{
				this.xPixels = value;
			}
		}

		public TU16 YPixels
		{
			get
			{
				return this.yPixels;
			}
			set
			{
				this.yPixels = value;
			}
		}

		public TD32 DigitalZoomFactor
		{
			get
			{
				return this.digitalZoomFactor;
			}
			set
			{
				this.digitalZoomFactor = value;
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
				return 6914;
			}
		}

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
			// Only an exact ImageFormat is compared field by field; other types, subclasses
			// included, go to the base comparison.
			if (obj.GetType() != typeof(ImageFormat))
			{
				return base.Equals(obj);
			}
			ImageFormat imageFormat = (ImageFormat)obj;
			if (!this.xPixels.Equals((object)imageFormat.xPixels))
			{
				return false;
			}
			if (!this.yPixels.Equals((object)imageFormat.yPixels))
			{
				return false;
			}
			if (!this.digitalZoomFactor.Equals((object)imageFormat.digitalZoomFactor))
			{
				return false;
			}
			if (!this.cameraId.Equals((object)imageFormat.cameraId))
			{
				return false;
			}
			return true;
		}

		public static bool operator ==(ImageFormat left, ImageFormat right)
		{
			if ((object)left == null && (object)right == null)
			{
				return true;
			}
			if ((object)left == null)
			{
				return false;
			}
			// Left is non-null here, so Equals decides, returning false when right is null.
			return ((object)left).Equals((object)right);
		}

		public static bool operator !=(ImageFormat left, ImageFormat right)
		{
			return !(left == right);
		}

		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				// Writes width, height, zoom, then the camera id as an enum; a reader must consume
				// them in this order.
				this.xPixels.ToBinaryStream(writer);
				this.yPixels.ToBinaryStream(writer);
				this.digitalZoomFactor.ToBinaryStream(writer);
				DeviceValueType.WriteEnum<CameraId>((object)this.cameraId, writer);
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
