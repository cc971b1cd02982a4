/*
 * Holds a red, green and blue triple as a device value that compares by channel and round-trips
 * through a binary stream. ToBinaryStream and ParseBinaryStream both handle channels in red,
 * green, blue order, so a writer's output parses back into an equal value.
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
	internal class ColorValue : DeviceValueType {
		private TD32 red;

		private TD32 green;

		private TD32 blue;

		/// <summary>
		/// Same number Type_Id returns; keep the two in step.
		/// </summary>
		public const ushort ClassTypeId = 12296;

		public ColorValue()
		{
			this.red = new TD32(0f);
			this.green = new TD32(0f);
			this.blue = new TD32(0f);
		}

		public ColorValue(TD32 red, TD32 green, TD32 blue)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
		}

		public TD32 Red
		{
			get
			{
				return this.red;
			}
			set
			{
				this.red = value;
			}
		}

		public TD32 Green
		{
			get
			{
				return this.green;
			}
			set
			{
				this.green = value;
			}
		}

		public TD32 Blue
		{
			get
			{
				return this.blue;
			}
			set
			{
				this.blue = value;
			}
		}

		public override ushort Type_Id
		{
			get
			{
				return 12296;
			}
		}

		/// <summary>
		/// Constant hash for every instance, so equal colors always hash alike despite mutable
		/// channels.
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
			if (obj.GetType() != typeof(ColorValue))
			{
				return base.Equals(obj);
			}
			ColorValue colorValue = (ColorValue)obj;
			// Exact ColorValue objects are equal only when all three channels are equal; the check
			// stops at the first mismatch.
			return this.red.Equals((object)colorValue.red) && this.green.Equals((object)colorValue.green) && this.blue.Equals((object)colorValue.blue);
		}

		public static bool operator ==(ColorValue left, ColorValue right)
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

		public static bool operator !=(ColorValue left, ColorValue right)
		{
			return !(left == right);
		}

		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				this.red.ToBinaryStream(writer);
				this.green.ToBinaryStream(writer);
				this.blue.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				// A write failure propagates unchanged; channels already written stay in the
				// writer.
				throw;
			}
		}

		public override void ParseBinaryStream(BinaryReader reader, int count)
		{
			try
			{
				Globals.UnPack<TD32>(reader, out this.red);
				Globals.UnPack<TD32>(reader, out this.green);
				Globals.UnPack<TD32>(reader, out this.blue);
				base.Parsed = ParsedStatus.ParsedOk;
				return;
			}
			catch (Exception)
			{
				// Records the failure for callers that inspect Parsed, then rethrows.
				base.Parsed = ParsedStatus.ParsingError;
				throw;
			}
		}
	}
}
