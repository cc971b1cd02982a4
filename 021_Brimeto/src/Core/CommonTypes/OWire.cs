/*
 * Defines three device records, two capability lists and a mounted-device record, that each hold a
 * few typed fields and write them to a BinaryWriter by calling each field's own ToBinaryStream in
 * declaration order. The two list classes also read their fields back through Globals.UnPack in
 * that same order. They record the outcome in the inherited Parsed status. Equality compares every
 * field of two objects of exactly the same class, while GetHashCode returns a constant. Each class
 * has a TypeId constant that its Type_Id override returns.
 */
using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.CommonTypes
{
    /// <summary>
    /// Holds a device serial and device type with an array of capabilities. The field defaults are
    /// fresh instances, so the fields stay non-null until the other constructor or a setter
    /// replaces them. Equals and ToBinaryStream call members on each field.
    /// </summary>
    [Data]
    class CapabilityList : DeviceValueType
    {
        TU32 FdeviceSerial    = new TU32();
        TU8 FdeviceType    = new TU8();
        TArray<Capability> Fcapabilities     = new TArray<Capability>();

        public const UInt16 TypeId = 54;

        public CapabilityList() { }

        /// <summary>
        /// Stores the passed instances as given. A null argument is kept, and Equals or
        /// ToBinaryStream would then throw when it calls a member on that field.
        /// </summary>
        public CapabilityList(TU32 deviceSerial, TU8 deviceType, TArray<Capability> capabilities)
        {
            FdeviceSerial = deviceSerial;
            FdeviceType = deviceType;
            Fcapabilities= capabilities;
        }

        public TU32 DeviceSerial
        {
            get { return FdeviceSerial; }
            set { FdeviceSerial = value; }
        }

        public TU8 DeviceType
        {
            get { return FdeviceType; }
            set { FdeviceType = value; }
        }

        /// <summary>
        /// Exposed as a plain array while the field is a TArray, so both the get and the set rely
        /// on a conversion between the two types.
        /// </summary>
        public Capability[] Capabilities
        {
            get { return Fcapabilities; }
            set { Fcapabilities= value; }
        }

        /// <summary>
        /// Returns the class constant, so a reference typed as DeviceValueType still yields this
        /// record's specific id.
        /// </summary>
        public override UInt16 Type_Id { get { return CapabilityList.TypeId; } }

        /// <summary>
        /// A constant hash keeps the rule that objects equal under the field-wise Equals hash
        /// alike. It also means all instances share one hash value.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;

            // Only an exact type match takes the field comparison. An instance of a derived class
            // falls through to the inherited Equals.
            if (!(obj.GetType() == typeof(CapabilityList)))
                return base.Equals(obj);

            CapabilityList data = (CapabilityList)(obj);

            // Fields are compared in declaration order, and the first mismatch returns false.
            // Whether two capability arrays match depends on how TArray defines Equals.
            if (!FdeviceSerial.Equals(data.FdeviceSerial))
                return false;

            if (!FdeviceType.Equals(data.FdeviceType))
                return false;

            if (!Fcapabilities.Equals(data.Fcapabilities))
                return false;

            return true;
        }

        public static bool operator ==(CapabilityList a, CapabilityList b)
        {
            // Example: both null gives true, and only a null gives false. A non-null a with a null
            // b reaches Equals, which returns false for null.
            if (((Object)a == null) && ((Object)b == null))
                return true;

            if ((Object)a == null)
                return false;

            return a.Equals(b);
        }

        public static bool operator !=(CapabilityList a, CapabilityList b) { return ! (a == b); }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // The stream carries no field names, so this write order (serial, type, then the
                // capability array) must match the read order in ParseBinaryStream.
                FdeviceSerial.ToBinaryStream(writer);
                FdeviceType.ToBinaryStream(writer);
                Fcapabilities.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                // Each UnPack replaces the field through its out parameter, reading in the order
                // the writer used.
                Globals.UnPack<TU32>(reader, out FdeviceSerial);
                Globals.UnPack<TU8>(reader, out FdeviceType);
                Globals.UnPack<TArray<Capability>>(reader, out Fcapabilities);
                // Complete is set only after all three fields were read without an exception.
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Marks the record as failed before rethrowing, so the status shows the parse did
                // not finish even though the exception still propagates to the caller.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }

    /// <summary>
    /// Describes one mounted device by capability id, serial, type, hub chain value and a service
    /// info string. It follows the same equality and write pattern as the list classes.
    /// </summary>
    [Data]
    class MountedDeviceV2 : DeviceValueType
    {
        TU16 FdeviceCapabilityId    = new TU16();
        TU32 FdeviceSerial    = new TU32();
        TU8 FdeviceType    = new TU8();
        TU32 FhubChain     = new TU32();
        TStringA FserviceInfo     = new TStringA();

        public const UInt16 TypeId = 65;

        public MountedDeviceV2() { }

        public MountedDeviceV2(TU16 deviceCapabilityId, TU32 deviceSerial, TU8 deviceType, TU32 hubChain, TStringA serviceInfo)
        {
            FdeviceCapabilityId = deviceCapabilityId;
            FdeviceSerial = deviceSerial;
            FdeviceType = deviceType;
            FhubChain = hubChain;
            FserviceInfo = serviceInfo;
        }

        public TU16 DeviceCapabilityId
        {
            get { return FdeviceCapabilityId; }
            set { FdeviceCapabilityId = value; }
        }

        public TU32 DeviceSerial
        {
            get { return FdeviceSerial; }
            set { FdeviceSerial = value; }
        }

        public TU8 DeviceType
        {
            get { return FdeviceType; }
            set { FdeviceType = value; }
        }

        public TU32 HubChain     
        {
            get { return FhubChain; }
            set { FhubChain = value; }
        }

        public TStringA ServiceInfo
        {
            get { return FserviceInfo; }
            set { FserviceInfo = value; }
        }

        public override UInt16 Type_Id { get { return MountedDeviceV2.TypeId; } }

        public override int GetHashCode()
        {
            return 0;
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;

            // As in the list classes, an object of any other exact type is handed to the inherited
            // Equals instead of the five-field comparison.
            if (!(obj.GetType() == typeof(MountedDeviceV2)))
                return base.Equals(obj);

            MountedDeviceV2 data = (MountedDeviceV2)(obj);

            if (!FdeviceCapabilityId.Equals(data.FdeviceCapabilityId))
                return false;

            if (!FdeviceSerial.Equals(data.FdeviceSerial))
                return false;

            if (!FdeviceType.Equals(data.FdeviceType))
                return false;

            if (!FhubChain.Equals(data.FhubChain))
                return false;

            // The string field is compared last, after the four numeric fields, so any numeric
            // mismatch returns before it is checked.
            if (!FserviceInfo.Equals(data.FserviceInfo))
                return false;

            return true;
        }

        public static bool operator ==(MountedDeviceV2 a, MountedDeviceV2 b)
        {
            // Example: two null references are equal, and a null a against a non-null b is not.
            // Otherwise the call goes to Equals.
            if (((Object)a == null) && ((Object)b == null))
                return true;

            if ((Object)a == null)
                return false;

            return a.Equals(b);
        }

        public static bool operator !=(MountedDeviceV2 a, MountedDeviceV2 b) { return ! (a == b); }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // Writes five fields in declaration order: capability id, serial, type, hub chain,
                // then the service info string. Any reader must consume them in this order.
                FdeviceCapabilityId.ToBinaryStream(writer);
                FdeviceSerial.ToBinaryStream(writer);
                FdeviceType.ToBinaryStream(writer);
                FhubChain.ToBinaryStream(writer);
                FserviceInfo.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Same layout and behaviour as CapabilityList, except that its array holds CapabilityV2
    /// elements and Type_Id returns this class's own constant.
    /// </summary>
    [Data]
    class CapabilityListV2 : DeviceValueType
    {
        TU32 FdeviceSerial    = new TU32();
        TU8 FdeviceType    = new TU8();
        TArray<CapabilityV2> Fcapabilities     = new TArray<CapabilityV2>();

        public const UInt16 TypeId = 66;

        public CapabilityListV2() { }

        public CapabilityListV2(TU32 deviceSerial, TU8 deviceType, TArray<CapabilityV2> capabilities)
        {
            FdeviceSerial = deviceSerial;
            FdeviceType = deviceType;
            Fcapabilities= capabilities;
        }

        public TU32 DeviceSerial
        {
            get { return FdeviceSerial; }
            set { FdeviceSerial = value; }
        }

        public TU8 DeviceType
        {
            get { return FdeviceType; }
            set { FdeviceType = value; }
        }

        /// <summary>
        /// Like the first list, this converts between the TArray field and a plain CapabilityV2
        /// array on both get and set.
        /// </summary>
        public CapabilityV2[] Capabilities
        {
            get { return Fcapabilities; }
            set { Fcapabilities= value; }
        }

        public override UInt16 Type_Id { get { return CapabilityListV2.TypeId; } }

        public override int GetHashCode()
        {
            return 0;
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;

            if (!(obj.GetType() == typeof(CapabilityListV2)))
                return base.Equals(obj);

            CapabilityListV2 data = (CapabilityListV2)(obj);

            if (!FdeviceSerial.Equals(data.FdeviceSerial))
                return false;

            if (!FdeviceType.Equals(data.FdeviceType))
                return false;

            // Array equality is left to TArray's Equals, applied to CapabilityV2 elements.
            if (!Fcapabilities.Equals(data.Fcapabilities))
                return false;

            return true;
        }

        public static bool operator ==(CapabilityListV2 a, CapabilityListV2 b)
        {
            if (((Object)a == null) && ((Object)b == null))
                return true;

            if ((Object)a == null)
                return false;

            return a.Equals(b);
        }

        public static bool operator !=(CapabilityListV2 a, CapabilityListV2 b) { return ! (a == b); }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // The order here (serial, type, capability array) is the order ParseBinaryStream
                // below reads back.
                FdeviceSerial.ToBinaryStream(writer);
                FdeviceType.ToBinaryStream(writer);
                Fcapabilities.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                // Unpacks the three fields in the same order they were written. An exception from
                // any step skips the Complete status below.
                Globals.UnPack<TU32>(reader, out FdeviceSerial);
                Globals.UnPack<TU8>(reader, out FdeviceType);
                Globals.UnPack<TArray<CapabilityV2>>(reader, out Fcapabilities);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Failed is recorded before the rethrow, so callers can tell an interrupted parse
                // from a finished one.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
