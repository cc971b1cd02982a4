/*
 * Holds four TU16 thresholds, a high pair and a low pair that each have an outer and an inner
 * value, as device value type 6934. The defaults are 58, 56, 48 and 46, so each inner value lies
 * inside its outer value and the high pair sits above the low pair. ParseBinaryStream reads the
 * values as high outer, high inner, low inner, then low outer, and sets Parsed. Equality compares
 * all four values in that order, and the hash code is a constant.
 */
using System;

using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Sally.CameraS;

namespace CameraDriver
{
	/// <summary>
	/// A class that holds high and low threshold values.
	/// </summary>
	[Data]
	internal class ThresholdRange : DeviceValueType
	{
		
		/// <summary>
		/// Has to match the literal 6934 returned by Type_Id.
		/// </summary>
		public const ushort TypeIdValue = 6934;
		
		private TU16 highThresholdOuterValue;
		
		private TU16 highThresholdInnerValue;
		
		private TU16 lowThresholdInnerValue;
		
		private TU16 lowThresholdOuterValue;
		
		/// <summary>
		/// The defaults fall from 58 to 46, with the outer values 58 and 46 around the inner values
		/// 56 and 48, which gives an 8-unit gap between the inner high and inner low values.
		/// </summary>
		public ThresholdRange()
		{
			this.highThresholdOuterValue = new TU16(58);
			this.highThresholdInnerValue = new TU16(56);
			this.lowThresholdInnerValue = new TU16(48);
			this.lowThresholdOuterValue = new TU16(46);
		}
		
		/// <summary>
		/// The arguments are stored without checking that they keep the falling order of the
		/// defaults.
		/// </summary>
		public ThresholdRange(TU16 highThresholdOuterValue, TU16 highThresholdInnerValue, TU16 lowThresholdInnerValue, TU16 lowThresholdOuterValue)
		{
			this.highThresholdOuterValue = highThresholdOuterValue;
			this.highThresholdInnerValue = highThresholdInnerValue;
			this.lowThresholdInnerValue = lowThresholdInnerValue;
			this.lowThresholdOuterValue = lowThresholdOuterValue;
		}
		
		public TU16 HighThresholdOuterValue
		{
			get
			{
				return this.highThresholdOuterValue;
			}
			set {
				this.highThresholdOuterValue = value;
			}
		}
		
		
		public TU16 HighThresholdInnerValue
		{
			get
			{
				return this.highThresholdInnerValue;
			}
			set {
				this.highThresholdInnerValue = value;
			}
		}
		
		
		public TU16 LowThresholdInnerValue
		{
			get
			{
				return this.lowThresholdInnerValue;
			}
			set {
				this.lowThresholdInnerValue = value;
			}
		}
		
		
		public TU16 LowThresholdOuterValue
		{
			get
			{
				return this.lowThresholdOuterValue;
			}
			set {
				this.lowThresholdOuterValue = value;
			}
		}
		#region DeviceValueType implementation

		public override ushort Type_Id {
            get { return 6934; }
		}

		#endregion
		
		/// <summary>
		/// All instances hash to 0, which stays consistent with Equals for any field values.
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
			// Only an exact ThresholdRange is compared value by value, and the first field that
			// differs returns false.
			if (obj.GetType() == typeof(ThresholdRange))
			{
				ThresholdRange other = (ThresholdRange)obj;
				if (!this.highThresholdOuterValue.Equals(other.highThresholdOuterValue))
					return false;
				if (!this.highThresholdInnerValue.Equals(other.highThresholdInnerValue))
					return false;
				if (!this.lowThresholdInnerValue.Equals(other.lowThresholdInnerValue))
					return false;
				if (!this.lowThresholdOuterValue.Equals(other.lowThresholdOuterValue))
					return false;
				return true;
			}
			return base.Equals(obj);
		}
		/// <summary>
		/// The casts to object avoid calling this operator again. Equal only when both sides are
		/// null, or when Equals finds all four values match.
		/// </summary>
		public static bool operator ==(ThresholdRange left, ThresholdRange right)
		{
			if (((object)left == null) || ((object)right == null))
			{
				return ((object)left == null) && ((object)right == null);
			}
			return ((object)left).Equals(right);
		}
		public static bool operator !=(ThresholdRange left, ThresholdRange right)
		{
			return !(left == right);
		}
		
		/// <summary>
		/// The values are read in declaration order, so any writer of this type has to put them on
		/// the stream in the same order.
		/// </summary>
		public override void ParseBinaryStream(BinaryReader reader, int count)
		{
			try
			{
				Brimeto.Types.Globals.UnPack<TU16>(reader, out this.highThresholdOuterValue);
				Brimeto.Types.Globals.UnPack<TU16>(reader, out this.highThresholdInnerValue);
				Brimeto.Types.Globals.UnPack<TU16>(reader, out this.lowThresholdInnerValue);
				Brimeto.Types.Globals.UnPack<TU16>(reader, out this.lowThresholdOuterValue);
				
				// Success is set only after all four values have been read.
				this.Parsed = ParsedStatus.Success;
			}
			catch (Exception)
			{
				// Values read before the failure stay in their fields, and Parsed is marked Failed
				// before the exception is rethrown.
				this.Parsed = ParsedStatus.Failed;
				throw;
			}
		}
	}
	
}
