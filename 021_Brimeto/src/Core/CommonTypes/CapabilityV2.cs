/*
 * Holds one reported capability as a data object that can be compared field by field and written
 * to a binary stream. Four fields are enums (the capability type and three statuses). The rest are
 * the library's wrapped number, string and array types, plus a nested DeviceInstance naming the
 * reporter. Equals and ToBinaryStream walk the same ten fields in the same order and call a method
 * on each one, so every field must be non-null before either is used.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Serializers.IntelSerial;
using Brimeto.Types.Serializers.Brimeto98;

namespace Brimeto.Core.CommonTypes
{
    /// <summary>
    /// Represents a single capability used for capability reporting
    /// </summary>
    [Data]
    internal partial class CapabilityV2 : DeviceValueType
    {
        /// <summary>
        /// Every field gets a fresh value, and all three status fields start as
        /// CapabilityStatus.InvalidValue, so a default capability reads as neither valid nor
        /// calibrated until they are set.
        /// </summary>
        public CapabilityV2()
        {
            Type = CapabilityType.None;
            Id = new TU16();
            Valid = CapabilityStatus.InvalidValue;
            FactoryCalibrated = CapabilityStatus.InvalidValue;
            UserCalibrated = CapabilityStatus.InvalidValue;
            Name = new TStringA();
            Revision = new TStringA();
            Serial = new TStringA();
            m_Dependencies = new TArray<TU16>();
            Reporter = new DeviceInstance();
        }

        /// <summary>
        /// Stores each argument as given, without checks, so the caller must supply non-null values
        /// for every field that Equals and ToBinaryStream call into.
        /// </summary>
        public CapabilityV2(CapabilityType type, TU16 id, CapabilityStatus valid, CapabilityStatus factoryCalibrated, CapabilityStatus userCalibrated, TStringA name, TStringA revision, TStringA serial, TArray<TU16> dependencies, DeviceInstance reporter)
        {
            Type = type;
            Id = id;
            Valid = valid;
            FactoryCalibrated = factoryCalibrated;
            UserCalibrated = userCalibrated;
            Name = name;
            Revision = revision;
            Serial = serial;
            m_Dependencies = dependencies;
            Reporter = reporter;
        }

        /// <summary>
        /// What kind of capability is this
        /// </summary>
        public CapabilityType Type { get { return m_Type; } set { m_Type = value; } }
        private CapabilityType m_Type;

        /// <summary>
        /// Id of this capability type
        /// </summary>
        public TU16 Id { get { return m_Id; } set { m_Id = value; } }
        private TU16 m_Id;

        /// <summary>
        /// This capability has been loaded and tested to be valid
        /// </summary>
        public CapabilityStatus Valid { get { return m_Valid; } set { m_Valid = value; } }
        private CapabilityStatus m_Valid;

        /// <summary>
        /// Factory calibration present and valid
        /// </summary>
        public CapabilityStatus FactoryCalibrated { get { return m_FactoryCalibrated; } set { m_FactoryCalibrated = value; } }
        private CapabilityStatus m_FactoryCalibrated;

        /// <summary>
        /// User calibration present and valid
        /// </summary>
        public CapabilityStatus UserCalibrated { get { return m_UserCalibrated; } set { m_UserCalibrated = value; } }
        private CapabilityStatus m_UserCalibrated;

        /// <summary>
        /// Name of this capability
        /// </summary>
        public TStringA Name { get { return m_Name; } set { m_Name = value; } }
        private TStringA m_Name;

        /// <summary>
        /// Firmware revision, if applicable
        /// </summary>
        public TStringA Revision { get { return m_Revision; } set { m_Revision = value; } }
        private TStringA m_Revision;

        /// <summary>
        /// Hardware serial number, if applicable
        /// </summary>
        public TStringA Serial { get { return m_Serial; } set { m_Serial = value; } }
        private TStringA m_Serial;

        /// <summary>
        /// A list of device types that this unit communicates with to satisfy the capability
        /// </summary>
        public TU16[] Dependencies { get { return (TU16[])m_Dependencies; } set { m_Dependencies = (TArray<TU16>)value; } }
        /// <summary>
        /// Equals and ToBinaryStream use this stored TArray&lt;TU16&gt; form directly, while the
        /// Dependencies property converts to and from TU16[] through explicit casts on each access.
        /// </summary>
        private TArray<TU16> m_Dependencies;

        /// <summary>
        /// The device that reported this capability
        /// </summary>
        public DeviceInstance Reporter { get { return m_Reporter; } set { m_Reporter = value; } }
        private DeviceInstance m_Reporter;

        /// <summary>
        /// Distinct from the TypeId constants of DeviceInstance (57) and PackageVersion (56), and
        /// exposed through the overridden Type_Id property.
        /// </summary>
        public const UInt16 TypeId = 64;
        public override UInt16 Type_Id { get { return TypeId; } }
        /// <summary>
        /// Every instance hashes to 0, which stays consistent with Equals however the mutable
        /// fields change, and leaves hashed collections to tell instances apart by Equals alone.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return 0;
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;

            // Only an object whose exact runtime type is CapabilityV2 is compared field by field
            // here, while a subclass instance or any other type falls back to base.Equals.
            if (obj.GetType() != typeof(CapabilityV2))
                return base.Equals(obj);
            CapabilityV2 nObj = (CapabilityV2)obj;
            
            // Fields are compared in declaration order and the first mismatch returns false, and
            // each check calls Equals on this instance's field, so a null field on this side
            // throws.
            if (!(this.m_Type.Equals(nObj.m_Type)))
                return false;
            
            if (!(this.m_Id.Equals(nObj.m_Id)))
                return false;
            
            if (!(this.m_Valid.Equals(nObj.m_Valid)))
                return false;
            
            if (!(this.m_FactoryCalibrated.Equals(nObj.m_FactoryCalibrated)))
                return false;
            
            if (!(this.m_UserCalibrated.Equals(nObj.m_UserCalibrated)))
                return false;
            
            if (!(this.m_Name.Equals(nObj.m_Name)))
                return false;
            
            if (!(this.m_Revision.Equals(nObj.m_Revision)))
                return false;
            
            if (!(this.m_Serial.Equals(nObj.m_Serial)))
                return false;
            
            if (!(this.m_Dependencies.Equals(nObj.m_Dependencies)))
                return false;
            
            if (!(this.m_Reporter.Equals(nObj.m_Reporter)))
                return false;
            return true;
        }
        public static Boolean operator ==(CapabilityV2 a, CapabilityV2 b)
        {
            // The casts to object make these reference comparisons and keep this operator from
            // calling itself, so two nulls give true and exactly one null gives false.
            if ((object)a == null || (object)b == null)
                return (object)a == (object)b;
            return a.Equals(b);
        }

        public static Boolean operator !=(CapabilityV2 a, CapabilityV2 b)
        {
            return !(a == b);
        }
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {

            try
            {
                // Writes the fields in declaration order with no header of its own, where enums go
                // through WriteEnum and every other field writes itself, so a reader must take
                // them in this same order.
                Brimeto.Types.Devices.CalrivoSerializeRoot.WriteEnum<CapabilityType>(this.m_Type, writer);
                m_Id.ToBinaryStream(writer);
                Brimeto.Types.Devices.CalrivoSerializeRoot.WriteEnum<CapabilityStatus>(this.m_Valid, writer);
                Brimeto.Types.Devices.CalrivoSerializeRoot.WriteEnum<CapabilityStatus>(this.m_FactoryCalibrated, writer);
                Brimeto.Types.Devices.CalrivoSerializeRoot.WriteEnum<CapabilityStatus>(this.m_UserCalibrated, writer);
                m_Name.ToBinaryStream(writer);
                m_Revision.ToBinaryStream(writer);
                m_Serial.ToBinaryStream(writer);
                m_Dependencies.ToBinaryStream(writer);
                // The reporter is written inline as its Type followed by its Serial, following
                // DeviceInstance.ToBinaryStream.
                m_Reporter.ToBinaryStream(writer);
            }
            catch (Exception )
            {
                // Any exception from a write reaches the caller unchanged, and bytes already
                // written to the stream stay there.
                throw;
            }
        }
    }
}
