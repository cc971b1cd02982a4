/*
 * Holds a camera-referenced position of three TD64 values (column, row, distance) plus a CameraId,
 * filled in by the constructors, the setters or ParseBinaryStream. Parsing reports its outcome in
 * the inherited Parsed status. Equality compares all four fields, and the == and != operators
 * reach it after handling nulls.
 */
namespace CameraDriver
{
    using System;

    [Brimeto.Types.Data]
    [Obsolete]
    internal class CameraLocation : Brimeto.Types.Devices.DeviceValueType
    {
        private Brimeto.Types.TD64 column;

        private Brimeto.Types.TD64 row;

        private Brimeto.Types.TD64 distance;

        private Brimeto.Sally.CameraS.CameraId camera;

        public const UInt16 TypeId = 0x1b05;

        public CameraLocation()
            : base()
        {
            this.column = new Brimeto.Types.TD64();
            this.row = new Brimeto.Types.TD64();
            this.distance = new Brimeto.Types.TD64();
            // A new instance carries IllegalCameraId until a caller or ParseBinaryStream supplies
            // a real camera.
            this.camera = Brimeto.Sally.CameraS.CameraId.IllegalCameraId;
        }

        public CameraLocation(Brimeto.Types.TD64 column, Brimeto.Types.TD64 row, Brimeto.Types.TD64 distance, Brimeto.Sally.CameraS.CameraId cameraId)
            : base()
        {
            this.column = column;
            this.row = row;
            this.distance = distance;
            this.camera = cameraId;
        }

        public Brimeto.Types.TD64 Column {
            get {
                return this.column;
            }
            set {
                this.column = value;
            }
        }

        public Brimeto.Types.TD64 Row {
            get {
                return this.row;
            }
            set {
                this.row = value;
            }
        }

        public Brimeto.Types.TD64 Distance {
            get {
                return this.distance;
            }
            set {
                this.distance = value;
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
            // Every instance gives the same hash, so the hash stays consistent with Equals
            // whatever the field values are.
            return 0;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // The test is on the exact runtime type, so a derived-class instance or any other
            // object is handed to the base comparison instead of being compared field by field.
            if (obj.GetType() != typeof(CameraLocation))
            {
                return base.Equals(obj);
            }
            CameraLocation other;
            other = ((CameraLocation)(obj));
            // Fields are checked in order and the first mismatch returns false; only all four
            // matching gives true.
            if ((this.column.Equals(other.column) == false))
            {
                return false;
            }
            if ((this.row.Equals(other.row) == false))
            {
                return false;
            }
            if ((this.distance.Equals(other.distance) == false))
            {
                return false;
            }
            if ((this.camera.Equals(other.camera) == false))
            {
                return false;
            }
            return true;
        }

        public static bool operator ==(CameraLocation a, CameraLocation b)
        {
            // Casting to object makes these null tests compare references instead of calling this
            // operator again. Two nulls are equal, exactly one null is unequal, and two instances
            // fall through to Equals.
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

        public static bool operator !=(CameraLocation a, CameraLocation b)
        {
            return (!(a == b));
        }

        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                // The three TD64 values and then the enum are read in this fixed order, which has
                // to match the stream layout, or values land in the wrong fields.
                Brimeto.Types.Globals.UnPack<Brimeto.Types.TD64>(reader, out this.column);
                Brimeto.Types.Globals.UnPack<Brimeto.Types.TD64>(reader, out this.row);
                Brimeto.Types.Globals.UnPack<Brimeto.Types.TD64>(reader, out this.distance);
                this.camera = ((Brimeto.Sally.CameraS.CameraId)(Brimeto.Types.Devices.CalrivoSerializeRoot.ReadEnum<Brimeto.Sally.CameraS.CameraId>(reader)));
                // Parsed is set only after every field has been read.
                base.Parsed = Brimeto.Types.ParsedStatus.Parsed;
            }
            catch (Exception)
            {
                // The status becomes ParseError before the exception is rethrown, and fields read
                // before the failure keep their new values.
                base.Parsed = Brimeto.Types.ParsedStatus.ParseError;
                throw;
            }
        }
    }
}
