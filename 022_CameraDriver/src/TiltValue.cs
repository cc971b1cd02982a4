using System;
using System.IO;
using Brimeto.Core;
using Brimeto.Core.CommonTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;


namespace CameraDriver
{
    /// <summary>
    /// Device value type that describes TmRes.
    /// </summary>
    [Data]
    internal class TiltValue : DeviceValueType
    {
        /// <summary>
        /// Unique ID of this type.
        /// </summary>
        public const ushort TiltTypeCode = 0x73BF; // - 29631

        private SightingStatus m_status;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TiltValue()
        {
            m_status = SightingStatus.Unknown;
            // Both angles start as fresh TD64 instances, so a default record compares without null
            // angles.
            m_trunnion = new TD64();
            m_sighting = new TD64();
            // This gives the zero value of TiltCompensation, whereas status starts at an explicit
            // Unknown.
            m_tiltCompensationState = default(TiltCompensation);
        }

        /// <summary>
        /// Construct with all elements.
        /// </summary>
        /// <param name="status">Measurement status. <see cref="SightingStatus" /></param>
        /// <param name="trunnion">Angle of trunnion axis [rad].</param>
        /// <param name="sighting">Angle of sighting axis [rad].</param>
        /// <param name="tiltCompensationState">Tilt compensation state.</param>
        public TiltValue(SightingStatus status, TD64 trunnion, TD64 sighting, TiltCompensation tiltCompensationState)
        {
            m_status = status;
            m_trunnion = trunnion;
            m_sighting = sighting;
            m_tiltCompensationState = tiltCompensationState;
        }

        /// <summary>
        /// Measurement status. <see cref="SightingStatus" />
        /// </summary>
        public SightingStatus Status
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

        private TD64 m_trunnion;
        /// <summary>
        /// Angle of trunnion axis [rad].
        /// </summary>
        public TD64 Trunnion
        {
            get
            {
                return m_trunnion;
            }
            set
            {
                m_trunnion = value;
            }
        }

        private TD64 m_sighting;
        /// <summary>
        /// Angle of sighting axis [rad].
        /// </summary>
        public TD64 Sighting
        {
            get
            {
                return m_sighting;
            }
            set
            {
                m_sighting = value;
            }
        }

        /// <summary>
        /// Tilt compensation state. It takes part in Equals and is the last field read by
        /// ParseBinaryStream.
        /// </summary>
        private TiltCompensation m_tiltCompensationState;
        public TiltCompensation TiltCompensationState
        {
            get
            {
                return m_tiltCompensationState;
            }
            set
            {
                m_tiltCompensationState = value;
            }
        }

        /// <summary>
        /// Return unique ID of a type.
        /// </summary>
        public override UInt16 Type_Id
        {
            get { return TiltTypeCode; }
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
            if (obj.GetType() == typeof(TiltValue))
            {
                TiltValue rhs = (TiltValue)obj;

                if (!m_status.Equals(rhs.m_status)) return false;
                if (!m_trunnion.Equals(rhs.m_trunnion)) return false;
                if (!m_sighting.Equals(rhs.m_sighting)) return false;
                // All four fields must match, including the compensation state, for two records to
                // be equal.
                if (!m_tiltCompensationState.Equals(rhs.m_tiltCompensationState))
                    return false;
                return true;
            }
            else
            {
                // Only an exact TiltValue is compared field by field; a subclass or any other type
                // is left to the base comparison.
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// Static equals
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(TiltValue a, TiltValue b)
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
        public static bool operator !=(TiltValue a, TiltValue b)
        {
            return !(a == b);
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
                // The wire order is status, trunnion, sighting, then compensation state. Each read
                // consumes its field from the reader, so reordering shifts every later field.
                this.Status = (SightingStatus)CalrivoSerializeRoot.ReadEnum<SightingStatus>(reader);
                Globals.UnPack<TD64>(reader, out m_trunnion);
                Globals.UnPack<TD64>(reader, out m_sighting);
                this.TiltCompensationState = (TiltCompensation)CalrivoSerializeRoot.ReadEnum<TiltCompensation>(reader);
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
