using System;
using System.IO;
using Brimeto.Core;
using Brimeto.Core.CommonTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;


namespace CameraDriver
{
    /// <summary>
    /// Device value type that describes TmAll.
    /// </summary>
    [Data]
    internal class FullMeasurement : DeviceValueType
    {
        /// <summary>
        /// Unique ID of this type.
        /// </summary>
        public const ushort CompositeTypeCode = 0x214B; // - 8523

        private MeasurementState m_status;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FullMeasurement()
        {
            // Every nested record gets its own default instance, so a default object has no null
            // members when compared or written.
            m_status = MeasurementState.Unknown;
            m_counter = new TU32();
            m_time = new TSyncTime();
            m_lockStatus = LockState.Unknown;
            m_distanceData = new SlopeDistanceValue();
            m_angleData = new AngleValue();
            m_tiltData = new TiltValue();
            m_standardDeviation = new OffsetValue();
        }

        /// <summary>
        /// Construct with all elements.
        /// </summary>
        /// <param name="status">Measurement state.</param>
        /// <param name="counter">A counter for each ALL measurement.</param>
        /// <param name="time">Time of measurement.</param>
        /// <param name="lockStatus">Moving object lock status.</param>
        /// <param name="distData">Distance Data.</param>
        /// <param name="angleData">Angle Measurement Data.</param>
        /// <param name="tiltData">Tilt Measurement Data.</param>
        /// <param name="stdDev">Angle Distance Standard Deviation.</param>
        public FullMeasurement(MeasurementState status, TU32 counter, TSyncTime time, LockState lockStatus, SlopeDistanceValue distData, AngleValue angleData, TiltValue tiltData, OffsetValue stdDev)
        {
            // The distance, tilt and deviation records are classes and are kept as the same
            // instances the caller passed. Later changes made through the caller's references show
            // up here.
            m_status = status;
            m_counter = counter;
            m_time = time;
            m_lockStatus = lockStatus;
            m_distanceData = distData;
            m_angleData = angleData;
            m_tiltData = tiltData;
            m_standardDeviation = stdDev;
        }

        /// <summary>
        /// Measurement state. <see cref="MeasurementState" />
        /// </summary>
        public MeasurementState State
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

        private TU32 m_counter;
        /// <summary>
        /// A counter for each ALL measurement.
        /// </summary>
        public TU32 Counter
        {
            get
            {
                return m_counter;
            }
            set
            {
                m_counter = value;
            }
        }

        private TSyncTime m_time;
        /// <summary>
        /// Time of measurment.
        /// </summary>
        public TSyncTime Time
        {
            get
            {
                return m_time;
            }
            set
            {
                m_time = value;
            }
        }

        private LockState m_lockStatus;
        /// <summary>
        /// Moving object lock status.
        /// </summary>
        public LockState LockStatus
        {
            get
            {
                return m_lockStatus;
            }
            set
            {
                m_lockStatus = value;
            }
        }

        private SlopeDistanceValue m_distanceData;
        /// <summary>
        /// Distance Data.
        /// </summary>
        public SlopeDistanceValue SlopeMeasurement
        {
            get
            {
                return m_distanceData;
            }
            set
            {
                m_distanceData = value;
            }
        }

        private AngleValue m_angleData;
        /// <summary>
        /// Angle Measurement Data.
        /// </summary>
        public AngleValue AngleMeasurement
        {
            get
            {
                return m_angleData;
            }
            set
            {
                m_angleData = value;
            }
        }

        private TiltValue m_tiltData;
        /// <summary>
        /// Tilt Measurement Data.
        /// </summary>
        public TiltValue TiltMeasurement
        {
            get
            {
                return m_tiltData;
            }
            set
            {
                m_tiltData = value;
            }
        }

        private OffsetValue m_standardDeviation;
        /// <summary>
        /// Angle Distance Standard Deviation.
        /// </summary>
        public OffsetValue StandardDeviation
        {
            get
            {
                return m_standardDeviation;
            }
            set
            {
                m_standardDeviation = value;
            }
        }

        /// <summary>
        /// Return unique ID of a type.
        /// </summary>
        public override UInt16 Type_Id
        {
            get { return CompositeTypeCode; }
        }

        /// <summary>
        /// Override hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // A constant hash keeps equal instances hashing equally, even though nested records
            // can change after insertion into a hash set.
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
            if (obj.GetType() == typeof(FullMeasurement))
            {
                FullMeasurement rhs = (FullMeasurement)obj;

                // Top-level fields are checked first, then each nested record through its own
                // Equals. A null nested record on this side throws instead of returning false.
                if (!m_status.Equals(rhs.m_status)) return false;
                if (!m_counter.Equals(rhs.m_counter)) return false;
                if (!m_time.Equals(rhs.m_time)) return false;
                if (!m_lockStatus.Equals(rhs.m_lockStatus)) return false;
                if (!m_distanceData.Equals(rhs.m_distanceData)) return false;
                if (!m_angleData.Equals(rhs.m_angleData)) return false;
                if (!m_tiltData.Equals(rhs.m_tiltData)) return false;
                if (!m_standardDeviation.Equals(rhs.m_standardDeviation)) return false;
                return true;
            }
            else
            {
                // Only an exact FullMeasurement is compared field by field; a subclass or any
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
        public static bool operator ==(FullMeasurement a, FullMeasurement b)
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
        public static bool operator !=(FullMeasurement a, FullMeasurement b)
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
                // The wire order is state, counter, time and lock status, then the distance,
                // angle, tilt and deviation records. ToBinaryStream writes the same sequence, so
                // both must change together.
                this.State = (MeasurementState)CalrivoSerializeRoot.ReadEnum<MeasurementState>(reader);
                Globals.UnPack<TU32>(reader, out m_counter);
                Globals.UnPack<TSyncTime>(reader, out m_time);
                this.LockStatus = (LockState)CalrivoSerializeRoot.ReadEnum<LockState>(reader);
                // Each out parameter reassigns its field. An instance shared through the
                // constructor or a setter is replaced here, not filled in place.
                Globals.UnPack<SlopeDistanceValue>(reader, out m_distanceData);
                Globals.UnPack<AngleValue>(reader, out m_angleData);
                Globals.UnPack<TiltValue>(reader, out m_tiltData);
                Globals.UnPack<OffsetValue>(reader, out m_standardDeviation);
                base.Parsed = ParsedStatus.Parsed;
            }
            catch (Exception)
            {
                // On failure Parsed becomes Error and the exception is rethrown. Fields and nested
                // records read before the failure keep their new values, and the rest keep their
                // old ones.
                base.Parsed = ParsedStatus.Error;
                throw;
            }
        }
        /// <summary>
        /// Write on binary-stream.
        /// </summary>
        /// <param name="writer"></param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // This mirrors ParseBinaryStream field for field. The enums go through WriteEnum
                // just as they are read back through ReadEnum.
                CalrivoSerializeRoot.WriteEnum<MeasurementState>(m_status, writer);
                m_counter.ToBinaryStream(writer);
                m_time.ToBinaryStream(writer);
                CalrivoSerializeRoot.WriteEnum<LockState>(m_lockStatus, writer);
                // Each nested record writes itself with its own ToBinaryStream, so its layout is
                // fixed by that class, not by this one.
                m_distanceData.ToBinaryStream(writer);
                m_angleData.ToBinaryStream(writer);
                m_tiltData.ToBinaryStream(writer);
                m_standardDeviation.ToBinaryStream(writer);
                return;

            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
