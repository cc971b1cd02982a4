using System;
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Data;
using Brimeto.Types.Devices;

namespace Brimeto.Core.CommonTypes
{

    /// <summary>
    /// Value type for one mounted hardware module; Type_Id 70 tags it on the device's binary
    /// message stream.
    /// </summary>
    [Data]
    internal class MountedHw : DeviceValueType
    {
        private TBool _enabled;
        private TStringA _name;
        private TU32 _partNumber;
        private TU16 _capabilityId;
        private TU8 _hardwareInterface;
        private TU32 _serialNumber;

        public const ushort TypeId = 70;

        /// <summary>
        /// Every field starts as a fresh default instance so Equals and ToBinaryStream never meet a
        /// null field.
        /// </summary>
        public MountedHw()
        {
            _enabled = new TBool();
            _name = new TStringA();
            _partNumber = new TU32();
            _capabilityId = new TU16();
            _hardwareInterface = new TU8();
            _serialNumber = new TU32();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref = "MountedHw" />  class.
        /// </summary>
        /// <param name="enabled">Enabled</param>
        /// <param name="name">Name</param>
        /// <param name="partNumber">Part Number</param>
        /// <param name="capabilityId">Capability Identifier</param>
        /// <param name="hardwareInterface">Hardware Interface</param>
        /// <param name="serialNumber">Serial Number</param>
        public MountedHw(
              TBool enabled
            , TStringA name
            , TU32 partNumber
            , TU16 capabilityId
            , TU8 hardwareInterface
            , TU32 serialNumber
            )
        {
            // The given instances are stored as they are; a null argument leaves a null field that
            // Equals and ToBinaryStream will dereference.
            _enabled = enabled;
            _name = name;
            _partNumber = partNumber;
            _capabilityId = capabilityId;
            _hardwareInterface = hardwareInterface;
            _serialNumber = serialNumber;
        }

        public TBool Enabled { get { return _enabled; } set { _enabled = value; } }
        public TStringA Name { get { return _name; } set { _name = value; } }
        public TU32 PartNumber { get { return _partNumber; } set { _partNumber = value; } }
        public TU16 CapabilityId { get { return _capabilityId; } set { _capabilityId = value; } }
        public TU8 HardwareInterface { get { return _hardwareInterface; } set { _hardwareInterface = value; } }
        public TU32 SerialNumber { get { return _serialNumber; } set { _serialNumber = value; } }

        /// <summary>
        /// Must stay equal to TypeId so the value written and the constant agree.
        /// </summary>
        public override ushort Type_Id { get { return 70; } }

        /// <summary>
        /// Always returning 0 keeps equal instances hashing alike, since Equals compares mutable
        /// fields; every instance lands in one hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(Object obj)
        {
            //Check for null and compare run-time types.
            if (obj == null) return false;
            // A different run-time type, including a subclass, falls back to the base comparison
            // instead of the field-by-field check.
            if (obj.GetType() != typeof(MountedHw)) return base.Equals(obj);

            MountedHw p = (MountedHw)obj;
            if (!_enabled.Equals(p._enabled)) return false;
            if (!_name.Equals(p._name)) return false;
            if (!_partNumber.Equals(p._partNumber)) return false;
            if (!_capabilityId.Equals(p._capabilityId)) return false;
            if (!_hardwareInterface.Equals(p._hardwareInterface)) return false;
            if (!_serialNumber.Equals(p._serialNumber)) return false;
            return true;
        }

        public static bool operator ==(MountedHw a, MountedHw b)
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

        public static bool operator !=(MountedHw a, MountedHw b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Write the binary representation of the data to a writer.
        /// </summary>
        /// <param name = "writer">BinaryWriter that will be updated with binary data.</param>
        /// <exception cref = "SerializationException">This type has not been initialized with the data.</exception>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            // The catch only rethrows, so a failing field write reaches the caller unchanged and
            // earlier fields may already be in the writer.
            try
            {
                // The write order is the wire layout, so reordering these calls breaks any reader
                // of this type.
                _enabled.ToBinaryStream(writer);
                _name.ToBinaryStream(writer);
                _partNumber.ToBinaryStream(writer);
                _capabilityId.ToBinaryStream(writer);
                _hardwareInterface.ToBinaryStream(writer);
                _serialNumber.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
