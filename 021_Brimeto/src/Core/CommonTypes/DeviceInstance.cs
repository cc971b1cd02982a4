/*
 * Identifies one device by a type value and a serial number, as CapabilityV2 does for its
 * reporter. Equality compares both fields, and the binary form is the type followed directly by
 * the serial.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Serializers.IntelSerial;
using Brimeto.Types.Serializers.Brimeto98;

namespace Brimeto.Core.CommonTypes
{
    /// <summary>
    /// Used to scope states, data, and variables to a device instance
    /// </summary>
    [Data]
    internal partial class DeviceInstance : DeviceValueType
    {
        /// <summary>
        /// Both fields start non-null, so Equals and ToBinaryStream can run on a default instance.
        /// </summary>
        public DeviceInstance()
        {
            Type = new TU8();
            Serial = new TU32();
        }

        public DeviceInstance(TU8 type, TU32 serial)
        {
            Type = type;
            Serial = serial;
        }

        /// <summary>
        /// Type of device
        /// </summary>
        public TU8 Type { get { return m_Type; } set { m_Type = value; } }
        private TU8 m_Type;

        /// <summary>
        /// Serial number
        /// </summary>
        public TU32 Serial { get { return m_Serial; } set { m_Serial = value; } }
        private TU32 m_Serial;

        public const UInt16 TypeId = 57;
        public override UInt16 Type_Id { get { return TypeId; } }
        /// <summary>
        /// Returns 0 for every instance, so any two DeviceInstance objects share a hash and Equals
        /// alone separates them in hashed collections.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return 0;
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;

            // A subclass or unrelated type goes to base.Equals instead of the field comparison.
            if (obj.GetType() != typeof(DeviceInstance))
                return base.Equals(obj);

            DeviceInstance nObj = (DeviceInstance)obj;
            
            if (!(this.m_Type.Equals(nObj.m_Type)))
                return false;
            
            if (!(this.m_Serial.Equals(nObj.m_Serial)))
                return false;

            return true;
        }
        public static Boolean operator ==(DeviceInstance a, DeviceInstance b)
        {
            // The object casts avoid re-entering this operator, so null == null is true and null
            // against an instance is false.
            if ((object)a == null || (object)b == null)
                return (object)a == (object)b;
            return a.Equals(b);
        }

        public static Boolean operator !=(DeviceInstance a, DeviceInstance b)
        {
            return !(a == b);
        }
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {

            try
            {
                // Type is written before Serial, and any reader must take them in that order.
                m_Type.ToBinaryStream(writer);
                m_Serial.ToBinaryStream(writer);
            }
            catch (Exception )
            {
                throw;
            }
        }
    }
}
