/*
 * Defines camera geometry value types: a three-axis rotation, a pose built from a translation and
 * a rotation, a camera orientation flag paired with a camera id, and a six-coefficient
 * calibration. The device value framework identifies each one by a fixed type id and moves it
 * through binary streams. Each type keeps its parts in private fields, compares them field by
 * field in Equals, and routes == and != through Equals. Writing emits the fields in declaration
 * order, and parsing unpacks them in that same order, so the two sequences must stay aligned for a
 * round trip.
 */
using System;
using Brimeto.Sally;
using CameraS = Brimeto.Sally.CameraS;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace CameraDriver
{
    /// <summary>
    /// Three axis values stored as TD64. The default constructor gives each axis its own fresh TD64
    /// instead of sharing one instance.
    /// </summary>
    [Data]
    internal class Rotation : DeviceValueType
    {
        private TD64 rotationX;
        private TD64 rotationY;
        private TD64 rotationZ;

        /// <summary>
        /// Holds the same literal that Type_Id returns, so the two must change together.
        /// </summary>
        public const ushort RotationTypeId = 6921;

        public Rotation()
        {
            rotationX = new TD64();
            rotationY = new TD64();
            rotationZ = new TD64();
        }

        public Rotation(TD64 rotX, TD64 rotY, TD64 rotZ)
        {
            rotationX = rotX;
            rotationY = rotY;
            rotationZ = rotZ;
        }

        public TD64 RotationX
        {
            get { return rotationX; }
            set { rotationX = value; }
        }

        public TD64 RotationY
        {
            get { return rotationY; }
            set { rotationY = value; }
        }

        public TD64 RotationZ
        {
            get { return rotationZ; }
            set { rotationZ = value; }
        }

        public override ushort Type_Id
        {
            get { return 6921; }
        }


        /// <summary>
        /// Returns a constant, so the hash agrees with Equals whatever the field values are, and
        /// every instance lands in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Only an exact Rotation is compared axis by axis; an object of any other runtime type,
        /// including a subclass, is handed to the base Equals. Example: two Rotations with equal X
        /// and Y but different Z pass two checks and fail at the third.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj.GetType() != typeof (Rotation)) return base.Equals(obj);
            var other = (Rotation) obj;

            if (!rotationX.Equals(other.rotationX)) return false;
            if (!rotationY.Equals(other.rotationY)) return false;
            if (!rotationZ.Equals(other.rotationZ)) return false;
            return true;
        }


        /// <summary>
        /// Casting to object keeps these null checks from calling this operator recursively. Both
        /// null gives true, left null alone gives false, and otherwise Equals decides, which
        /// returns false for a null right.
        /// </summary>
        public static bool operator ==(Rotation left, Rotation right)
        {
            if ((object) left == null)
            {
                if ((object) right == null) return true;
            }
            if ((object) left == null) return false;
            return left.Equals(right);
        }

        public static bool operator !=(Rotation left, Rotation right)
        {
            // Defined through == so the two operators can never disagree.
            return !(left == right);
        }


        /// <summary>
        /// Reads X, Y and Z in that order, and count is not consulted. Parsed becomes ParsedAll
        /// only after all three reads succeed.
        /// </summary>
        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack(reader, out rotationX);
                Globals.UnPack(reader, out rotationY);
                Globals.UnPack(reader, out rotationZ);
                Parsed = ParsedStatus.ParsedAll;
            }
            catch (Exception)
            {
                // Records the failure before rethrowing; any axis already unpacked keeps its new
                // value, so the object may be partly overwritten.
                Parsed = ParsedStatus.ParseFailed;
                throw;
            }
        }
    }

    /// <summary>
    /// Combines a PointTriple translation with a Rotation; equality and writing both delegate to
    /// these two parts.
    /// </summary>
    [Data]
    internal class Pose : DeviceValueType
    {
        private PointTriple translation;
        private Rotation rotation;

        public const ushort PoseTypeId = 6919;

        public Pose()
        {
            translation = new PointTriple();
            rotation = new Rotation();
        }

        public Pose(PointTriple translation, Rotation rotation)
        {
            this.translation = translation;
            this.rotation = rotation;
        }

        public PointTriple Translation
        {
            get { return translation; }
            set { translation = value; }
        }

        public Rotation Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public override ushort Type_Id
        {
            get { return 6919; }
        }


        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj.GetType() != typeof (Pose)) return base.Equals(obj);
            var other = (Pose) obj;

            // Delegates to the parts' own Equals, so two poses match only when the translation and
            // all three rotation axes match.
            if (!translation.Equals(other.translation)) return false;
            if (!rotation.Equals(other.rotation)) return false;
            return true;
        }


        public static bool operator ==(Pose left, Pose right)
        {
            if ((object) left == null)
            {
                if ((object) right == null) return true;
            }
            if ((object) left == null) return false;
            return left.Equals(right);
        }

        public static bool operator !=(Pose left, Pose right)
        {
            return !(left == right);
        }


        /// <summary>
        /// Writes the translation bytes before the rotation bytes, so any reader must consume them
        /// in that order.
        /// </summary>
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                translation.ToBinaryStream(writer);
                rotation.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                // Rethrows unchanged; nothing is marked, and bytes written before the failure
                // remain in the writer.
                throw;
            }
        }
    }

    /// <summary>
    /// Pairs an upside-down flag with the CameraId it applies to, and supports both writing and
    /// parsing.
    /// </summary>
    [Obsolete]
    [Data]
    internal class CameraOrientation : DeviceValueType
    {
        private TBool isUpsideDown;
        private CameraS.CameraId cameraId;

        public const ushort OrientationTypeId = 6922;

        public CameraOrientation()
        {
            isUpsideDown = new TBool();
            // Starts at IllegalCameraId until a value is set or parsed, so a default instance
            // compares equal only to another default with a matching flag.
            cameraId = CameraS.CameraId.IllegalCameraId;
        }

        public CameraOrientation(TBool isUpsideDown, CameraS.CameraId cameraId)
        {
            this.isUpsideDown = isUpsideDown;
            this.cameraId = cameraId;
        }

        public TBool IsUpsideDown
        {
            get { return isUpsideDown; }
            set { isUpsideDown = value; }
        }

        public CameraS.CameraId CameraId
        {
            get { return cameraId; }
            set { cameraId = value; }
        }

        public override ushort Type_Id
        {
            get { return 6922; }
        }


        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj.GetType() != typeof (CameraOrientation)) return base.Equals(obj);
            var other = (CameraOrientation) obj;

            if (!isUpsideDown.Equals(other.isUpsideDown)) return false;
            if (!cameraId.Equals(other.cameraId)) return false;
            return true;
        }


        public static bool operator ==(CameraOrientation left, CameraOrientation right)
        {
            if ((object) left == null)
            {
                if ((object) right == null) return true;
            }
            if ((object) left == null) return false;
            return left.Equals(right);
        }

        public static bool operator !=(CameraOrientation left, CameraOrientation right)
        {
            return !(left == right);
        }


        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                isUpsideDown.ToBinaryStream(writer);
                // The id goes through the shared enum writer, so its width on the wire is whatever
                // WriteEnum uses for CameraId.
                CalrivoSerializeRoot.WriteEnum<CameraS.CameraId>(cameraId, writer);
            }
            catch (Exception)
            {
                throw;
            }
        }


        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack(reader, out isUpsideDown);
                // ReadEnum's result is cast back to CameraId. It must consume exactly the bytes
                // WriteEnum produced, or the flag-then-id layout stops lining up.
                cameraId = (CameraS.CameraId) CalrivoSerializeRoot.ReadEnum<CameraS.CameraId>(reader);
                Parsed = ParsedStatus.ParsedAll;
            }
            catch (Exception)
            {
                // Marks the failure before rethrowing; if only the id read fails, isUpsideDown
                // already holds the newly parsed flag.
                Parsed = ParsedStatus.ParseFailed;
                throw;
            }
        }
    }


    /// <summary>
    /// Six TD64 coefficients: four named symmetric terms plus a row term and a column term, written
    /// and parsed as one fixed sequence.
    /// </summary>
    [Data]
    internal class Calibration2 : DeviceValueType
    {
        private TD64 symmetric3;
        private TD64 symmetric5;
        private TD64 symmetric7;
        private TD64 symmetric9;
        private TD64 asymmetricRow;
        private TD64 asymmetricCol;

        public const ushort CalibrationTypeId = 6923;

        public Calibration2()
        {
            // Unlike Rotation's default constructor, every coefficient here is built explicitly
            // from 0.0.
            symmetric3 = new TD64(0.0);
            symmetric5 = new TD64(0.0);
            symmetric7 = new TD64(0.0);
            symmetric9 = new TD64(0.0);
            asymmetricRow = new TD64(0.0);
            asymmetricCol = new TD64(0.0);
        }

        public Calibration2(TD64 symmetric3, TD64 symmetric5, TD64 symmetric7, TD64 symmetric9, TD64 asymmetricRow, TD64 asymmetricCol)
        {
            this.symmetric3 = symmetric3;
            this.symmetric5 = symmetric5;
            this.symmetric7 = symmetric7;
            this.symmetric9 = symmetric9;
            this.asymmetricRow = asymmetricRow;
            this.asymmetricCol = asymmetricCol;
        }

        public TD64 Symmetric3
        {
            get { return symmetric3; }
            set { symmetric3 = value; }
        }

        public TD64 Symmetric5
        {
            get { return symmetric5; }
            set { symmetric5 = value; }
        }

        public TD64 Symmetric7
        {
            get { return symmetric7; }
            set { symmetric7 = value; }
        }

        public TD64 Symmetric9
        {
            get { return symmetric9; }
            set { symmetric9 = value; }
        }

        public TD64 AsymmetricRow
        {
            get { return asymmetricRow; }
            set { asymmetricRow = value; }
        }

        public TD64 AsymmetricCol
        {
            get { return asymmetricCol; }
            set { asymmetricCol = value; }
        }

        public override ushort Type_Id
        {
            get { return 6923; }
        }


        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // A different runtime type falls back to the base Equals instead of the coefficient
            // comparison.
            if (obj.GetType() != typeof (Calibration2)) return base.Equals(obj);
            var other = (Calibration2) obj;

            // Compares in declaration order and returns false at the first mismatch, so later
            // coefficients are not examined.
            if (!symmetric3.Equals(other.symmetric3)) return false;
            if (!symmetric5.Equals(other.symmetric5)) return false;
            if (!symmetric7.Equals(other.symmetric7)) return false;
            if (!symmetric9.Equals(other.symmetric9)) return false;
            if (!asymmetricRow.Equals(other.asymmetricRow)) return false;
            if (!asymmetricCol.Equals(other.asymmetricCol)) return false;
            return true;
        }


        public static bool operator ==(Calibration2 left, Calibration2 right)
        {
            if ((object) left == null)
            {
                if ((object) right == null) return true;
            }
            if ((object) left == null) return false;
            return left.Equals(right);
        }

        public static bool operator !=(Calibration2 left, Calibration2 right)
        {
            return !(left == right);
        }


        /// <summary>
        /// The write order here is the read order in ParseBinaryStream, and changing either side
        /// alone shifts every later coefficient. Example: swapping the symmetric5 and symmetric7
        /// writes would load symmetric7's value into symmetric5 on parse, and the reverse.
        /// </summary>
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                symmetric3.ToBinaryStream(writer);
                symmetric5.ToBinaryStream(writer);
                symmetric7.ToBinaryStream(writer);
                symmetric9.ToBinaryStream(writer);
                asymmetricRow.ToBinaryStream(writer);
                asymmetricCol.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                // Six sequential unpacks that mirror the six writes above; count does not limit
                // how many values are read.
                Globals.UnPack(reader, out symmetric3);
                Globals.UnPack(reader, out symmetric5);
                Globals.UnPack(reader, out symmetric7);
                Globals.UnPack(reader, out symmetric9);
                Globals.UnPack(reader, out asymmetricRow);
                Globals.UnPack(reader, out asymmetricCol);
                Parsed = ParsedStatus.ParsedAll;
            }
            catch (Exception)
            {
                // Same failure handling as the other parsers: flag ParseFailed, then rethrow,
                // leaving any coefficients already read overwritten.
                Parsed = ParsedStatus.ParseFailed;
                throw;
            }
        }
    }
}
