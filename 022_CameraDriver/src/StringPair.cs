/*
 * Pairs a register string with a data string as a device value that compares both strings and
 * writes them to a binary stream, register first.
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
	internal class StringPair : DeviceValueType {
		private TStringA register;

		private TStringA data;

		/// <summary>
		/// Same value Type_Id returns; the two must agree.
		/// </summary>
		public const ushort ClassTypeId = 6915;

		public StringPair()
		{
			this.register = new TStringA();
			this.data = new TStringA();
		}

		public StringPair(TStringA reg, TStringA data)
		{
			this.register = reg;
			this.data = data;
		}

		public TStringA Register
		{
			get
			{
				return this.register;
			}
			set
			{
				this.register = value;
			}
		}

		public TStringA Data
		{
			get
			{
				return this.data;
			}
			set
			{
				this.data = value;
			}
		}

		public override ushort Type_Id
		{
			get
			{
				return 6915;
			}
		}

		/// <summary>
		/// Every instance hashes to the same constant, so equal pairs always share a hash.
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
			// Other types, subclasses included, are compared by the base class instead of by
			// strings.
			if (obj.GetType() != typeof(StringPair))
			{
				return base.Equals(obj);
			}
			StringPair stringPair = (StringPair)obj;
			if (!this.register.Equals((object)stringPair.register))
			{
				return false;
			}
			if (!this.data.Equals((object)stringPair.data))
			{
				return false;
			}
			return true;
		}

		public static bool operator ==(StringPair left, StringPair right)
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

		public static bool operator !=(StringPair left, StringPair right)
		{
			return !(left == right);
		}

		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
				// Each string serializes itself; the order register then data fixes the layout a
				// reader sees, and a failure leaves earlier bytes written.
				this.register.ToBinaryStream(writer);
				this.data.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
