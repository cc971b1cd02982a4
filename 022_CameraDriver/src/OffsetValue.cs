using System;
using System.IO;
using Brimeto.Core;
using Brimeto.Core.CommonTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;


namespace CameraDriver
{
    /// <summary>
    /// Device value type that describes TmSt.
    /// </summary>
    [Data]
    internal class OffsetValue : DeviceValueType
    {
        /// <summary>
        /// Unique ID of this type.
        /// </summary>
        public const ushort OffsetTypeCode = 0x2B61; // - 11105

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OffsetValue()
        {
            // Fresh TD64 values let a default instance be compared and written without null
            // members.
            m_distance = new TD64();
            m_across = new TD64();
        }

        /// <summary>
        /// Construct with all elements.
        /// </summary>
        /// <param name="distance">Standard deviation of the Distance measurement.</param>
        /// <param name="across">Standard deviation of the Hangle and Vangle measurements.</param>
        public OffsetValue(TD64 distance, TD64 across)
        {
            m_distance = distance;
            m_across = across;
        }

        private TD64 m_distance;
        /// <summary>
        /// Standard deviation of the Distance measurement.
        /// </summary>
        public TD64 Distance
        {
            get
            {
                return m_distance;
            }
            set
            {
                m_distance = value;
            }
        }

        private TD64 m_across;
        /// <summary>
        /// Standard deviation of the Hangle and Vangle measurements.
        /// </summary>
        public TD64 CrossDistance
        {
            get
            {
                return m_across;
            }
            set
            {
                m_across = value;
            }
        }

        /// <summary>
        /// Return unique ID of a type.
        /// </summary>
        public override UInt16 Type_Id
        {
            get { return OffsetTypeCode; }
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
            if (obj.GetType() == typeof(OffsetValue))
            {
                OffsetValue rhs = (OffsetValue)obj;

                // Both deviations must match; no status field takes part in equality for this
                // record.
                if (!m_distance.Equals(rhs.m_distance)) return false;
                if (!m_across.Equals(rhs.m_across)) return false;
                return true;
            }
            else
            {
                // Only an exact OffsetValue is compared field by field; a subclass or any other
                // type is left to the base comparison.
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// Static equals
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(OffsetValue a, OffsetValue b)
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
        public static bool operator !=(OffsetValue a, OffsetValue b)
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
                // Two TD64 values are written, distance then across, with no status ahead of them.
                // Anything reading this record must take them in the same order.
                m_distance.ToBinaryStream(writer);
                m_across.ToBinaryStream(writer);
                return;

            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
