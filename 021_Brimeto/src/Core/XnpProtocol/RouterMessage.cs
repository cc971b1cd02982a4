/*
 * Addresses a router package by a RouterPackageId value, a TU16 address and a TU8 sub-address, and
 * moves them to and from a binary stream as a registered device value. ToBinaryStream writes the
 * package id through WriteEnum followed by the address and sub-address, and ParseBinaryStream
 * reads them back in the same order with ReadEnum and Globals.UnPack. Equals compares all three
 * fields, and the operators build on Equals after checking for null.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using System.IO;
namespace Brimeto.Core.XnpProtocol
{
	/// <summary>
	/// Generic <Data> type of the XNP protocol
	/// </summary>
	[Brimeto.Types.Data()]
    internal class RouterMessage : DeviceValueType
	{
        #region Private Variables
        private RouterPackageId m_RouterPackageId;
        private TU16 m_Address;
        private TU8 m_SubAddress;
        #endregion

		public const ushort TypeId = 62684;

		#region Constructors
		/// <summary>
		/// Constructor for serialization only
		/// </summary>
		public RouterMessage()
		{
			// The default constructor sets explicit starting values: package id None, address 0
			// and sub-address 0, so no field is null before a parse.
			m_RouterPackageId = RouterPackageId.None;
			m_Address = new TU16(0);
			m_SubAddress = new TU8((byte)0);
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="routerPackageId">The router package id.</param>
		/// <param name="address">The address.</param>
		/// <param name="subAddress">The sub address.</param>
		public RouterMessage(RouterPackageId routerPackageId, TU16 address, TU8 subAddress)
		{
			// The values are stored as given; a null address or sub-address is not rejected here
			// and only fails later, in Equals or ToBinaryStream.
			m_RouterPackageId = routerPackageId;
			m_Address = address;
			m_SubAddress = subAddress;
		}
		#endregion

		#region Properties

        public RouterPackageId RouterPackageId
        {
            get { return this.m_RouterPackageId; }
            set { this.m_RouterPackageId = value; }
        }

        public TU16 Address
        {
            get { return this.m_Address; }
            set { this.m_Address = value; }
        }

        public TU8 SubAddress
        {
            get { return this.m_SubAddress; }
            set { this.m_SubAddress = value; }
        }

		#endregion

		/// <summary>
		/// Returns the TypeId for Driver Framework Type Registry.  Required for Registering with Driver Framework
		/// </summary>
		public override UInt16 Type_Id { get { return TypeId; } }

		/// <summary>
		/// Serialization support.
		/// </summary>
		/// <returns>Hash code for this object.</returns>
		public override int GetHashCode()
		{
			// All instances hash to 0, which stays consistent with Equals whatever the field
			// values are.
			return 0;
		}

		/// <summary>
		/// Compare two objects to see if they're equal.
		/// </summary>
		/// <param name="obj">Reference object to compare to.</param>
		/// <returns>True if equal, false if not.</returns>
		public override bool Equals(Object obj)
		{
			if (obj == null)
				return false;

			// Only an exact RouterMessage is compared by fields; any other type, derived ones
			// included, goes to base.Equals.
			if (obj.GetType() == typeof(RouterMessage))
			{
				RouterMessage a = (RouterMessage)obj;
				// Fields are compared in wire order, package id first, and the first mismatch
				// returns false.
				if (!this.m_RouterPackageId.Equals(a.m_RouterPackageId))
					return false;
				if (!this.m_Address.Equals(a.m_Address))
					return false;
				if (!this.m_SubAddress.Equals(a.m_SubAddress))
					return false;
				return true;
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// Overridden '==' operator.
		/// </summary>
		/// <param name="a">One object.</param>
		/// <param name="b">Another object.</param>
		/// <returns>True if equal, False if not.</returns>
		public static bool operator ==(RouterMessage a, RouterMessage b)
		{
			// Reference null tests through object keep this operator from recursing; with a null
			// on the left, the result is true only if the right side is also null.
			if ((object)a == null)
				return (object)b == null;
			return a.Equals(b);
		}

		/// <summary>
		/// Overridden '!=' operator.
		/// </summary>
		/// <param name="a">One object.</param>
		/// <param name="b">Another object.</param>
		/// <returns>False if equal, True if not.</returns>
		public static bool operator !=(RouterMessage a, RouterMessage b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Serializes this DataStructure to a binary stream.
		/// </summary>
		/// <param name="writer">The binary writer to write the stream to.</param>
		public override void ToBinaryStream(BinaryWriter writer)
		{
			try
			{
			// The package id goes first on the wire, then the address, then the sub-address;
			// ParseBinaryStream relies on this order.
			CalrivoSerializeRoot.WriteEnum<RouterPackageId>(this.m_RouterPackageId, writer);
			m_Address.ToBinaryStream(writer);
			m_SubAddress.ToBinaryStream(writer);
			} catch { throw; }
		}

		/// <summary>
		/// Parse a binary stream into this DataStructure.
		/// </summary>
		/// <param name="reader">The binary reader to read from.</param>
		/// <param name="count">The number of bytes in the stream to attempt to read.</param>
		public override void ParseBinaryStream(BinaryReader reader, int count)
		{
			try
			{
			// The value from ReadEnum is cast to RouterPackageId; it is read first because
			// ToBinaryStream writes it first.
			this.m_RouterPackageId = (RouterPackageId) CalrivoSerializeRoot.ReadEnum<RouterPackageId>(reader);
			Globals.UnPack(reader, out m_Address);
			Globals.UnPack(reader, out m_SubAddress);
			// Complete is set only after all three fields are read; any exception sets Failed and
			// is rethrown, and earlier fields keep the values already read.
			Parsed = ParsedStatus.Complete;
			return;
			} catch { Parsed = ParsedStatus.Failed; throw; }
		}
	}
}
