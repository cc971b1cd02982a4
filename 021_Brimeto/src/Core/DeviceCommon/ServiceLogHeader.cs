/*
 * Holds the header fields of a service log entry (device serial, sync timestamp, firmware version,
 * severity, log type id and device type) and writes them to a binary stream. A header starts
 * either with new default field values or with the caller's objects, and a setter can replace any
 * field later. Equality compares all six fields in turn, and the == and != operators handle null
 * and same-reference cases before calling it. The order of the writes in ToBinaryStream fixes the
 * byte layout of the header.
 */
namespace Brimeto.Core.DeviceCommon
{
    using System;
    using System.IO;
    using Brimeto.Core.CommonTypes;
    using Brimeto.Types;
    using Brimeto.Types.Devices;

    [Data]
    internal class ServiceLogHeader : DeviceValueType
    {
        private TU32 deviceSerial;
        private TSyncTime timeStamp;
        private VersionNumber fwVersion;
        private Severity severity;
        private TU16 serviceLogTypeId;
        private TU8 deviceType;
        /// <summary>
        /// Type number for this layout. Type_Id below returns the same value as a literal, so the
        /// two must be changed together.
        /// </summary>
        public const ushort TypeId = 64623;

        /// <summary>
        /// Each field gets a new object and severity starts at Severity.None, so a newly built
        /// header has no null field for ToBinaryStream to reach.
        /// </summary>
        public ServiceLogHeader()
        {
            this.deviceSerial = new TU32();
            this.timeStamp = new TSyncTime();
            this.fwVersion = new VersionNumber();
            this.severity = Brimeto.Core.CommonTypes.Severity.None;
            this.serviceLogTypeId = new TU16();
            this.deviceType = new TU8();
        }
        /// <summary>
        /// Stores the arguments as given, with no null checks; a null passed here only fails later,
        /// in Equals or ToBinaryStream.
        /// </summary>
        public ServiceLogHeader(TU32 deviceSerial, TSyncTime timeStamp, VersionNumber fwVersion, Severity severity, TU16 serviceLogTypeId, TU8 deviceType)
        {
            this.deviceSerial = deviceSerial;
            this.timeStamp = timeStamp;
            this.fwVersion = fwVersion;
            this.severity = severity;
            this.serviceLogTypeId = serviceLogTypeId;
            this.deviceType = deviceType;
        }
        public TU32 DeviceSerial
        {
            get
            {
                return this.deviceSerial;
            }
            set
            {
                this.deviceSerial = value;
            }
        }
        public TSyncTime TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
            set
            {
                this.timeStamp = value;
            }
        }
        public VersionNumber FwVersion
        {
            get
            {
                return this.fwVersion;
            }
            set
            {
                this.fwVersion = value;
            }
        }
        public Severity Severity
        {
            get
            {
                return this.severity;
            }
            set
            {
                this.severity = value;
            }
        }
        public TU16 ServiceLogTypeId
        {
            get
            {
                return this.serviceLogTypeId;
            }
            set
            {
                this.serviceLogTypeId = value;
            }
        }
        public TU8 DeviceType
        {
            get
            {
                return this.deviceType;
            }
            set
            {
                this.deviceType = value;
            }
        }
        public override ushort Type_Id
        {
            get
            {
                return 64623;
            }
        }
        /// <summary>
        /// Every instance returns the same constant, which keeps the hash consistent with Equals
        /// even after a setter changes a compared field.
        /// </summary>
        public override int GetHashCode()
        {
			return 0;
        }
        public override bool Equals(Object obj)
        {
            if (obj == null) return false;
            // An object of any other runtime type, a subclass included, goes to the base class's
            // Equals instead of the field-by-field comparison.
            if (obj.GetType() != typeof(ServiceLogHeader)) return base.Equals(obj);

            ServiceLogHeader state = (ServiceLogHeader)obj;

            // Compare members
			if (!this.deviceSerial.Equals(state.deviceSerial)) return false;
			if (!this.timeStamp.Equals(state.timeStamp)) return false;
			if (!this.fwVersion.Equals(state.fwVersion)) return false;
			if (!this.severity.Equals(state.severity)) return false;
			if (!this.serviceLogTypeId.Equals(state.serviceLogTypeId)) return false;
			if (!this.deviceType.Equals(state.deviceType)) return false;

            return true;
        }

        /// <summary>
        /// Casting to object in the null test keeps the check from calling this operator again and
        /// recursing.
        /// </summary>
        public static bool operator ==(ServiceLogHeader a, ServiceLogHeader b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match:
            return a.Equals(b);
        }

        public static bool operator !=(ServiceLogHeader a, ServiceLogHeader b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Any code that reads this header back must consume the six fields in the same order they
        /// are written here.
        /// </summary>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                deviceSerial.ToBinaryStream(writer);
                timeStamp.ToBinaryStream(writer);
                fwVersion.ToBinaryStream(writer);
                // Severity is an enum rather than one of the device value types, so it is written
                // through the shared WriteEnum helper instead of its own ToBinaryStream.
                CalrivoSerializeRoot.WriteEnum<Severity>(severity, writer);
                serviceLogTypeId.ToBinaryStream(writer);
                deviceType.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, and fields written before the failure stay
                // in the writer, so the stream can end with part of a header.
                throw;
            }
        }        
    }    
}
