/*
 * Describes a protocol version as a text type tag paired with a TU16 version number, and moves the
 * pair to and from a binary stream as a registered device value. ToBinaryStream writes the tag
 * first and the number second, and ParseBinaryStream reads them back in that same order, so the
 * layout is fixed by these two methods together. Equals, == and != treat two instances as equal
 * when both fields are equal.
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
    internal class ProtocolVersion : DeviceValueType
	{
        #region Private Variables
        private TStringA m_VersionTypeTag;
        private TU16 m_VersionNumberId;
        #endregion

		public const ushort TypeId = 45267;

		#region Constructors
		/// <summary>
		/// Constructor for serialization only
		/// </summary>
		public ProtocolVersion()
		{
			// Fields start non-null so a default instance can be compared or written before any
			// parse.
			m_VersionTypeTag = new TStringA();
			m_VersionNumberId = new TU16();
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="versionTypeTag">The version type tag.</param>
		/// <param name="versionNumberId">The version number id.</param>
		public ProtocolVersion(TStringA versionTypeTag, TU16 versionNumberId)
		{
			// Arguments are stored unchecked; passing null leaves a field that Equals and
			// ToBinaryStream will fail on.
			m_VersionTypeTag = versionTypeTag;
			m_VersionNumberId = versionNumberId;
		}
		#endregion

		#region Properties

        public TStringA VersionTypeTag
        {
            get { return this.m_VersionTypeTag; }
            set { this.m_VersionTypeTag = value; }
        }

        public TU16 VersionNumberId
        {
            get { return this.m_VersionNumberId; }
            set { this.m_VersionNumberId = value; }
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
			// Returning a constant meets the requirement that equal objects give equal hash codes,
			// since Equals only ever looks at the two fields.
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

			// Field comparison applies only when the other object is exactly ProtocolVersion;
			// otherwise base.Equals decides.
			if (obj.GetType() == typeof(ProtocolVersion))
			{
				ProtocolVersion a = (ProtocolVersion)obj;
				// The tag is checked first, and the comparison stops at the first field that
				// differs.
				if (!this.m_VersionTypeTag.Equals(a.m_VersionTypeTag))
					return false;
				if (!this.m_VersionNumberId.Equals(a.m_VersionNumberId))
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
		public static bool operator ==(ProtocolVersion a, ProtocolVersion b)
		{
			// The object casts force reference null tests, so the operator does not call itself;
			// both null gives true, one null gives false.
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
		public static bool operator !=(ProtocolVersion a, ProtocolVersion b)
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
			// Writing the tag before the number defines the order ParseBinaryStream must read; the
			// catch rethrows any exception unchanged.
			m_VersionTypeTag.ToBinaryStream(writer);
			m_VersionNumberId.ToBinaryStream(writer);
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
			Globals.UnPack(reader, out m_VersionTypeTag);
			Globals.UnPack(reader, out m_VersionNumberId);
			// Parsed is marked Complete only after both fields are read; on any exception it is
			// marked Failed and the exception is rethrown, and a tag read before the failure stays
			// in place.
			Parsed = ParsedStatus.Complete;
			return;
			} catch { Parsed = ParsedStatus.Failed; throw; }
		}
	}
}
