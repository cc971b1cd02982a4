/*
 * Carries an error reported over the protocol as a TU8 error code plus a text string, and moves it
 * to and from a binary stream as a registered device value. ToBinaryStream writes the code and
 * then the text, and ParseBinaryStream reads them back in that same order and records in Parsed
 * whether the read succeeded. Equals compares both fields, and the operators route through Equals
 * after handling nulls.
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
    internal class GenericError : DeviceValueType
	{
        #region Private Variables
        private TU8 m_ErrorCode;
        private TStringA m_ErrorString;
        #endregion

		public const ushort TypeId = 56178;

		#region Constructors
		/// <summary>
		/// Constructor for serialization only
		/// </summary>
		public GenericError()
		{
			// Both fields start as new non-null instances, so comparing or writing a fresh object
			// never dereferences null.
			m_ErrorCode = new TU8();
			m_ErrorString = new TStringA();
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="errorCode">The error code.</param>
		/// <param name="errorString">The error text.</param>
		public GenericError(TU8 errorCode, TStringA errorString)
		{
			// The values are kept as passed with no null check; a null here makes Equals or
			// ToBinaryStream throw when the field is used.
			m_ErrorCode = errorCode;
			m_ErrorString = errorString;
		}
		#endregion

		#region Properties

        public TU8 ErrorCode
        {
            get { return this.m_ErrorCode; }
            set { this.m_ErrorCode = value; }
        }

        public TStringA ErrorString
        {
            get { return this.m_ErrorString; }
            set { this.m_ErrorString = value; }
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
			// Every instance returns 0, so any two objects that Equals calls equal also share a
			// hash code.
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

			// A derived type fails this exact-type test and is compared by base.Equals rather than
			// by fields.
			if (obj.GetType() == typeof(GenericError))
			{
				GenericError a = (GenericError)obj;
				if (!this.m_ErrorCode.Equals(a.m_ErrorCode))
					return false;
				if (!this.m_ErrorString.Equals(a.m_ErrorString))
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
		public static bool operator ==(GenericError a, GenericError b)
		{
			// Casting to object avoids recursing into this operator; for example, null == null is
			// true and null == instance is false, and instance == null reaches Equals, which
			// returns false.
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
		public static bool operator !=(GenericError a, GenericError b)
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
			// The code must come before the text, because ParseBinaryStream unpacks them in this
			// order.
			m_ErrorCode.ToBinaryStream(writer);
			m_ErrorString.ToBinaryStream(writer);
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
			Globals.UnPack(reader, out m_ErrorCode);
			Globals.UnPack(reader, out m_ErrorString);
			// Complete is set only once both fields are unpacked; any exception sets Failed and is
			// rethrown to the caller.
			Parsed = ParsedStatus.Complete;
			return;
			} catch { Parsed = ParsedStatus.Failed; throw; }
		}
	}
}
