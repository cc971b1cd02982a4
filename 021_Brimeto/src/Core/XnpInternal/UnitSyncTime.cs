/*
 * Holds one unit's synchronised time, its synchronisation status and a text description, and moves
 * them to and from a binary stream as a registered device value. ToBinaryStream writes time,
 * status, then description, and ParseBinaryStream reads them back in that same order, so the two
 * methods must change together. Equals and the operators compare the three fields by value.
 */
using System;
using Brimeto.Core.CommonTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;
using System.IO;
namespace Brimeto.Core.XnpInternal
{
	/// <summary>
	/// Generic <Data> type of the XNP protocol
	/// </summary>
	[Brimeto.Types.Data()]
    internal class UnitSyncTime : DeviceValueType
	{
        #region Private Variables
        /// <summary>
        /// These three fields are the whole state of the object, and their declaration order is
        /// also the order in which they are written to the stream.
        /// </summary>
        private TSyncTime m_Time;
        private SyncStatus m_Status;
        private TStringA m_UnitDescription;
        #endregion

		public const ushort TypeId = 257;

		#region Constructors
		/// <summary>
		/// Constructor for serialization only
		/// </summary>
		public UnitSyncTime()
		{
			// Every field starts non-null, so Equals and ToBinaryStream can dereference them on an
			// instance that has not been parsed yet; the status starts as Off.
			m_Time = new TSyncTime();
			m_Status = SyncStatus.Off;
			m_UnitDescription = new TStringA();
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="time">The synchronised time.</param>
		/// <param name="status">The synchronisation status.</param>
		/// <param name="unitDescription">The description of the unit.</param>
		public UnitSyncTime(TSyncTime time, SyncStatus status, TStringA unitDescription)
		{
			// Arguments are stored without a null check; a null time or description makes Equals
			// and ToBinaryStream throw a NullReferenceException when they dereference it.
			m_Time = time;
			m_Status = status;
			m_UnitDescription = unitDescription;
		}
		#endregion

		#region Properties

        public TSyncTime Time
        {
            get { return this.m_Time; }
            set { this.m_Time = value; }
        }

        public SyncStatus Status
        {
            get { return this.m_Status; }
            set { this.m_Status = value; }
        }

        public TStringA UnitDescription
        {
            get { return this.m_UnitDescription; }
            set { this.m_UnitDescription = value; }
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
			// A constant hash keeps the rule that objects Equals treats as equal share a hash
			// code, whatever their field values.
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

			// Only an object of exactly this type is compared field by field; a derived type or
			// any other object goes to base.Equals instead.
			if (obj.GetType() == typeof(UnitSyncTime))
			{
				UnitSyncTime a = (UnitSyncTime)obj;
				if (!this.m_Time.Equals(a.m_Time))
					return false;
				if (!this.m_Status.Equals(a.m_Status))
					return false;
				if (!this.m_UnitDescription.Equals(a.m_UnitDescription))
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
		public static bool operator ==(UnitSyncTime a, UnitSyncTime b)
		{
			// The casts to object make these null tests compare references instead of calling this
			// operator again; two nulls are equal, and a null against an instance is not.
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
		public static bool operator !=(UnitSyncTime a, UnitSyncTime b)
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
			// This write order is the wire layout that ParseBinaryStream depends on; the catch
			// passes any exception on unchanged.
			m_Time.ToBinaryStream(writer);
			CalrivoSerializeRoot.WriteEnum<SyncStatus>(this.m_Status, writer);
			m_UnitDescription.ToBinaryStream(writer);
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
			Globals.UnPack(reader, out m_Time);
			this.m_Status = (SyncStatus) CalrivoSerializeRoot.ReadEnum<SyncStatus>(reader);
			Globals.UnPack(reader, out m_UnitDescription);
			// Parsed becomes Complete only after all three reads succeed; if any read throws, the
			// catch marks it Failed and rethrows, and fields read before the failure keep their
			// new values.
			Parsed = ParsedStatus.Complete;
			return;
			} catch { Parsed = ParsedStatus.Failed; throw; }
		}
	}
}
