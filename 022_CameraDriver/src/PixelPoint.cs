/*
 * Holds one pixel position in a video frame as two TD64 coordinates, as device value type 6935.
 * ToBinaryStream writes X and then Y, and ParseBinaryStream reads them back in that order and sets
 * Parsed to Success or Failed. Equality compares X and then Y, and the hash code is a constant.
 */
using System;

using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Sally.CameraS;

namespace CameraDriver
{
	/// <summary>
	/// Provides the pixel location of the point indicated in the video frame.
	/// </summary>
	[Data]
	internal class PixelPoint : DeviceValueType
	{
		
		/// <summary>
		/// Has to match the literal 6935 in Type_Id.
		/// </summary>
		public const ushort TypeIdValue = 6935;
		
		private TD64 pixelX;
		
		private TD64 pixelY;
		
		public PixelPoint()
		{
			this.pixelX = new TD64();
			this.pixelY = new TD64();
		}
		
		public PixelPoint(TD64 pixelX, TD64 pixelY)
		{
			this.pixelX = pixelX;
			this.pixelY = pixelY;
		}
		
		public TD64 PixelX
		{
			get
			{
				return this.pixelX;
			}
			set {
				this.pixelX = value;
			}
		}
		
		
		public TD64 PixelY
		{
			get
			{
				return this.pixelY;
			}
			set {
				this.pixelY = value;
			}
		}
		#region DeviceValueType implementation

		public override ushort Type_Id {
            get { return 6935; }
		}

		#endregion
		
		/// <summary>
		/// A constant hash keeps equal points hashing alike, but every point lands in the same
		/// bucket.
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
			// Only an exact PixelPoint is compared by coordinates, and any other type is left to
			// base.Equals.
			if (obj.GetType() == typeof(PixelPoint))
			{
				PixelPoint other = (PixelPoint)obj;
				if (!this.pixelX.Equals(other.pixelX))
					return false;
				if (!this.pixelY.Equals(other.pixelY))
					return false;
				return true;
			}
			return base.Equals(obj);
		}
		/// <summary>
		/// The casts to object keep the null checks from calling this operator again. Two nulls are
		/// equal.
		/// </summary>
		public static bool operator ==(PixelPoint left, PixelPoint right)
		{
			if (((object)left == null) || ((object)right == null))
			{
				return ((object)left == null) && ((object)right == null);
			}
			return ((object)left).Equals(right);
		}
		public static bool operator !=(PixelPoint left, PixelPoint right)
		{
			return !(left == right);
		}
		
		/// <summary>
		/// The order is X then Y, which is the order ParseBinaryStream expects.
		/// </summary>
		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				this.pixelX.ToBinaryStream(writer);
				this.pixelY.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				throw;
			}
		}

		public override void ParseBinaryStream(BinaryReader reader, int count)
		{
			try
			{
				Brimeto.Types.Globals.UnPack<TD64>(reader, out this.pixelX);
				Brimeto.Types.Globals.UnPack<TD64>(reader, out this.pixelY);
				
				this.Parsed = ParsedStatus.Success;
			}
			catch (Exception)
			{
				// The status is recorded before the rethrow, and pixelX may already hold a new
				// value if reading pixelY failed.
				this.Parsed = ParsedStatus.Failed;
				throw;
			}
		}
	}
	
}
