/*
 * Holds three TD64 coordinates (first, second, third, taken from constructor arguments x, y, z)
 * plus a CameraId, and converts them to and from a binary stream. ToBinaryStream writes the
 * coordinates and then the camera, and ParseBinaryStream reads them back in that same order, so a
 * written instance parses into an equal one. Parsing records success or failure in the inherited
 * Parsed status. Equals compares all four fields, and the == and != operators route through it
 * after null handling.
 */
namespace CameraDriver
{
    using System;

    [Brimeto.Types.Data]
    [Obsolete]
    internal class CameraPlacement : Brimeto.Types.Devices.DeviceValueType
    {
        private Brimeto.Types.TD64 first;

        private Brimeto.Types.TD64 second;

        private Brimeto.Types.TD64 third;

        private Brimeto.Sally.CameraS.CameraId camera;

        public const UInt16 TypeId = 0x1b06;

        public CameraPlacement()
            : base()
        {
            this.first = new Brimeto.Types.TD64(0d);
            this.second = new Brimeto.Types.TD64(0d);
            this.third = new Brimeto.Types.TD64(0d);
            // Coordinates start at zero, but the camera starts as IllegalCameraId until a real one
            // is assigned.
            this.camera = Brimeto.Sally.CameraS.CameraId.IllegalCameraId;
        }

        public CameraPlacement(Brimeto.Types.TD64 x, Brimeto.Types.TD64 y, Brimeto.Types.TD64 z, Brimeto.Sally.CameraS.CameraId cameraId)
            : base()
        {
            this.first = x;
            this.second = y;
            this.third = z;
            this.camera = cameraId;
        }

        public Brimeto.Types.TD64 First {
            get {
                return this.first;
            }
            set {
                this.first = value;
            }
        }

        public Brimeto.Types.TD64 Second {
            get {
                return this.second;
            }
            set {
                this.second = value;
            }
        }

        public Brimeto.Types.TD64 Third {
            get {
                return this.third;
            }
            set {
                this.third = value;
            }
        }

        public Brimeto.Sally.CameraS.CameraId Camera {
            get {
                return this.camera;
            }
            set {
                this.camera = value;
            }
        }

        public override UInt16 Type_Id {
            get {
                return TypeId;
            }
        }

        public override int GetHashCode()
        {
            // A constant hash for every instance keeps hashing consistent with the field-wise
            // Equals.
            return 0;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Only the exact CameraPlacement type is compared field by field; derived types and
            // other objects go to the base comparison.
            if (obj.GetType() != typeof(CameraPlacement))
            {
                return base.Equals(obj);
            }
            CameraPlacement other;
            other = ((CameraPlacement)(obj));
            if ((this.first.Equals(other.first) == false))
            {
                return false;
            }
            if ((this.second.Equals(other.second) == false))
            {
                return false;
            }
            if ((this.third.Equals(other.third) == false))
            {
                return false;
            }
            if ((this.camera.Equals(other.camera) == false))
            {
                return false;
            }
            return true;
        }

        public static bool operator ==(CameraPlacement a, CameraPlacement b)
        {
            // Casting to object keeps the null checks from recursing into this operator; two nulls
            // compare equal, one null unequal.
            if ((((object)(a)) == null) && (((object)(b)) == null))
            {
                return true;
            }
            if ((((object)(a)) == null) || (((object)(b)) == null))
            {
                return false;
            }
            return a.Equals(b);
        }

        public static bool operator !=(CameraPlacement a, CameraPlacement b)
        {
            return (!(a == b));
        }

        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                // Each coordinate writes itself in turn, then the camera is written through
                // WriteEnum; ParseBinaryStream depends on exactly this order.
                this.first.ToBinaryStream(writer);
                this.second.ToBinaryStream(writer);
                this.third.ToBinaryStream(writer);
                Brimeto.Types.Devices.CalrivoSerializeRoot.WriteEnum<Brimeto.Sally.CameraS.CameraId>(((object)(this.camera)), writer);
            }
            catch (System.Exception)
            {
                // Exceptions pass to the caller unchanged, and writing does not touch the Parsed
                // status.
                throw;
            }
        }

        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                // Reads mirror the write order of ToBinaryStream: first, second, third, then the
                // camera enum.
                Brimeto.Types.Globals.UnPack<Brimeto.Types.TD64>(reader, out this.first);
                Brimeto.Types.Globals.UnPack<Brimeto.Types.TD64>(reader, out this.second);
                Brimeto.Types.Globals.UnPack<Brimeto.Types.TD64>(reader, out this.third);
                this.camera = ((Brimeto.Sally.CameraS.CameraId)(Brimeto.Types.Devices.CalrivoSerializeRoot.ReadEnum<Brimeto.Sally.CameraS.CameraId>(reader)));
                // Success is recorded only once all four values have been read.
                base.Parsed = Brimeto.Types.ParsedStatus.Parsed;
            }
            catch (Exception)
            {
                // On failure the status is set to ParseError and the exception is rethrown; fields
                // already read keep their new values.
                base.Parsed = Brimeto.Types.ParsedStatus.ParseError;
                throw;
            }
        }
    }
}
