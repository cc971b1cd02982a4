using System;
using System.IO;
using System.Linq;

using Brimeto.Types;
using Brimeto.Types.Data;
using Brimeto.Types.Devices;

namespace Brimeto.Core.CommonDiagnostics
{
    /// <summary>
    /// Temperature reading from one sensor; Type_Id 4353 tags it on the device's binary message
    /// stream and it is read from there.
    /// </summary>
    [Data]
    internal class Temperature : DeviceValueType
    {
        private Brimeto.Types.TU16 _hwCapability;
        private Brimeto.Types.TU16 _id;
        private Brimeto.Types.TStringA _name;
        private Brimeto.Types.TD32 _value;

        public const ushort TypeId = 4353;

        public Temperature()
        {
            _hwCapability = new TU16();
            _id = new TU16();
            _name = new TStringA();
            _value = new TD32();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref = "Temperature" />  class.
        /// </summary>
        /// <param name="hwCapability">Hw Capability</param>
        /// <param name="id">Temp ID</param>
        /// <param name="name">Mounted Sensor Name</param>
        /// <param name="value">Temperature Value</param>
        public Temperature(Brimeto.Types.TU16 hwCapability, Brimeto.Types.TU16 id, Brimeto.Types.TStringA name, Brimeto.Types.TD32 value)
        {
            _hwCapability = hwCapability;
            _id = id;
            _name = name;
            _value = value;
        }

        public Brimeto.Types.TU16 HwCapability { get { return _hwCapability; } set { _hwCapability = value; } }
        public Brimeto.Types.TU16 Id { get { return _id; } set { _id = value; } }
        public Brimeto.Types.TStringA Name { get { return _name; } set { _name = value; } }
        public Brimeto.Types.TD32 Value { get { return _value; } set { _value = value; } }

        /// <summary>
        /// Must stay equal to TypeId.
        /// </summary>
        public override ushort Type_Id { get { return 4353; } }

        /// <summary>
        /// Always 0 so equal instances hash alike despite mutable fields.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(Object obj)
        {
            //Check for null and compare run-time types.
            if (obj == null) return false;
            // A different run-time type, including a subclass, falls back to the base comparison.
            if (obj.GetType() != typeof(Temperature)) return base.Equals(obj);

            Temperature p = (Temperature)obj;
            if (!_hwCapability.Equals(p._hwCapability)) return false;
            if (!_id.Equals(p._id)) return false;
            if (!_name.Equals(p._name)) return false;
            if (!_value.Equals(p._value)) return false;
            return true;
        }

        public static bool operator ==(Temperature a, Temperature b)
        {
            // If both are null, return true.
            if (((object)a == null) && ((object)b == null))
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

        public static bool operator !=(Temperature a, Temperature b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Reads the binary data from the reader and sets all fields to those values.
        /// </summary>
        /// <param name = "reader">BinaryReader with content.</param>
        /// <param name = "count">The number of bytes to examine for binary data, ignored on this type.</param>
        /// <exception cref = "SerializationException">Serialization exception.</exception>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                // Fields are read in wire order: capability, id, name, then value; changing the
                // order misassigns every later field.
                Globals.UnPack(reader, out _hwCapability);
                Globals.UnPack(reader, out _id);
                Globals.UnPack(reader, out _name);
                Globals.UnPack(reader, out _value);
                // Marked complete only after all four fields are read, so a partial read never
                // reports success.
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // A failed read marks the object Failed and rethrows; fields read before the
                // failure keep their new values.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
