using System;
using System.IO;
using Brimeto.Core;
using Brimeto.Core.CommonTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace CameraDriver
{
    /// <summary>
    /// Device value type that describes TmAnm.
    /// </summary>
    [Data]
    internal class SlopeDistanceValue : DeviceValueType
    {
        /// <summary>
        /// Unique ID of this type.
        /// </summary>
        public const ushort SlopeDistanceTypeCode = 0xA994; // - 43412

        /// <summary>
        /// Status defaults to Unknown in the parameterless constructor; the other constructor
        /// stores whatever value it is given.
        /// </summary>
        private MeasurementStatus m_status;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SlopeDistanceValue()
        {
            // A fresh TU32 means a default instance can be compared and written without meeting a
            // null distance.
            m_status = MeasurementStatus.Unknown;
            m_slopeDistance = new TU32();
        }

        /// <summary>
        /// Construct with all elements.
        /// </summary>
        /// <param name="status">Measurement status. <see cref="MeasurementStatus" /></param>
        /// <param name="slopeDistance">Slope Distance [mm].</param>
        public SlopeDistanceValue(MeasurementStatus status, TU32 slopeDistance)
        {
            m_status = status;
            m_slopeDistance = slopeDistance;
        }

        /// <summary>
        /// Measurement status. <see cref="MeasurementStatus" />
        /// </summary>
        public MeasurementStatus Status
        {
            get
            {
                return m_status;
            }
            set
            {
                m_status = value;
            }
        }

        private TU32 m_slopeDistance;
        /// <summary>
        /// Slope Distance [mm].
        /// </summary>
        public TU32 SlopeDistance
        {
            get
            {
                return m_slopeDistance;
            }
            set
            {
                m_slopeDistance = value;
            }
        }

        /// <summary>
        /// Return unique ID of a type.
        /// </summary>
        public override UInt16 Type_Id
        {
            get { return SlopeDistanceTypeCode; }
        }

        /// <summary>
        /// Override hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // A constant hash keeps equal instances hashing equally, even after the mutable fields
            // change while the object sits in a hash set.
            return 0;
        }
        /// <summary>
        /// Compare memberwise.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(Object obj)
        {
            if (obj == null) return false;

            // Make sure this is the right object type
            if (obj.GetType() == typeof(SlopeDistanceValue))
            {
                SlopeDistanceValue rhs = (SlopeDistanceValue)obj;

                if (!m_status.Equals(rhs.m_status)) return false;
                if (!m_slopeDistance.Equals(rhs.m_slopeDistance)) return false;
                return true;
            }
            else
            {
                // Only an exact SlopeDistanceValue is compared field by field; a subclass or any
                // other type is left to the base comparison.
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// Static equals
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(SlopeDistanceValue a, SlopeDistanceValue b)
        {
            // Two null operands count as equal here; exactly one null is unequal.
            if (System.Object.ReferenceEquals(a, b)) return true;
            if (((object)a == null) || ((object)b == null))
                return false;
            return a.Equals(b);
        }
        /// <summary>
        /// Static unequals
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(SlopeDistanceValue a, SlopeDistanceValue b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Write on binary-stream.
        /// </summary>
        /// <param name="writer"></param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // Status is written before distance. ParseBinaryStream reads in the same order, so
                // changing one side alone shifts every field read back.
                CalrivoSerializeRoot.WriteEnum<MeasurementStatus>(m_status, writer);
                m_slopeDistance.ToBinaryStream(writer);
                return;

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Parse serial data from stream.
        /// </summary>
        /// <param name="reader">Data stream</param>
        /// <param name="count">number of bytes (unused)</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                this.Status = (MeasurementStatus)CalrivoSerializeRoot.ReadEnum<MeasurementStatus>(reader);
                Globals.UnPack<TU32>(reader, out m_slopeDistance);
                base.Parsed = ParsedStatus.Parsed;
            }
            catch (Exception)
            {
                // On failure Parsed becomes Error and the exception is rethrown. Fields read
                // before the failure keep their new values.
                base.Parsed = ParsedStatus.Error;
                throw;
            }
        }
    }
}
