/*
 * Defines five small device value types, each deriving from DeviceValueType and reporting its own
 * fixed Type_Id, with consecutive ids 3594 to 3598. Each type compares field by field in Equals,
 * has matching == and != operators, and returns a constant hash code. Writing sends the fields to
 * a BinaryWriter in declaration order through each field's own ToBinaryStream. Parsing reads them
 * back in the same order through Globals.UnPack and records the outcome in Parsed. DeflectionTable
 * and TrunnionSighting override both directions, PrecisionSettings overrides only parsing, and
 * TD64Pair and TaskCommand override only writing.
 */
using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace CameraDriver
{
    /// <summary>
    /// Four TD64 precision values, two angular and two for distance measurement; the units appear
    /// only in the field names, and nothing in this class converts between them.
    /// </summary>
    [Data]
    internal class PrecisionSettings : DeviceValueType
    {
        TD64 haPrecisionInRadians;
        TD64 vaPrecisionInRadians;
        TD64 edmPrecisionInMeter;
        TD64 edmPrecisionInPpm;

        /// <summary>
        /// Returned by Type_Id; it is distinct from the ids of the other four types here.
        /// </summary>
        public const ushort PrecisionTypeId = 3594;

        #region Constructors
        /// <summary>
        /// Gives every field a fresh TD64, so no field is null before ParseBinaryStream fills it.
        /// </summary>
        public PrecisionSettings()
        {
            this.haPrecisionInRadians = new TD64();
            this.vaPrecisionInRadians = new TD64();
            this.edmPrecisionInMeter = new TD64();
            this.edmPrecisionInPpm = new TD64();
        }

        /// <summary>
        /// Stores the four arguments as given, with no check for null or range.
        /// </summary>
        public PrecisionSettings(TD64 haPrecisionInRadians, TD64 vaPrecisionInRadians, TD64 edmPrecisionInMeter, TD64 edmPrecisionInPpm)
        {
            this.haPrecisionInRadians = haPrecisionInRadians;
            this.vaPrecisionInRadians = vaPrecisionInRadians;
            this.edmPrecisionInMeter = edmPrecisionInMeter;
            this.edmPrecisionInPpm = edmPrecisionInPpm;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The property names drop the unit suffix that the backing fields carry; HaPrecision reads
        /// and writes haPrecisionInRadians directly.
        /// </summary>
        public TD64 HaPrecision
        {
            get { return this.haPrecisionInRadians; }
            set { this.haPrecisionInRadians = value; }
        }

        public TD64 VaPrecision
        {
            get { return this.vaPrecisionInRadians; }
            set { this.vaPrecisionInRadians = value; }
        }

        public TD64 EdmPrecisionInMeter
        {
            get { return this.edmPrecisionInMeter; }
            set { this.edmPrecisionInMeter = value; }
        }

        public TD64 EdmPrecisionInPpm
        {
            get { return this.edmPrecisionInPpm; }
            set { this.edmPrecisionInPpm = value; }
        }

        /// <summary>
        /// Overrides the base id with this class's constant.
        /// </summary>
        public override UInt16 Type_Id
        {
            get { return PrecisionSettings.PrecisionTypeId; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Every instance hashes to 0. This stays consistent with the field-wise Equals, because
        /// two equal objects always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Compares all four precision fields in order and returns false at the first one that
        /// differs.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // The check needs the exact runtime type, so an object of any other type, subclasses
            // included, is handed to the base class's Equals.
            if (obj.GetType() != typeof(PrecisionSettings))
                return base.Equals(obj);
            PrecisionSettings objAsml = (PrecisionSettings)obj;
            if (!haPrecisionInRadians.Equals(objAsml.haPrecisionInRadians)) return false;
            if (!vaPrecisionInRadians.Equals(objAsml.vaPrecisionInRadians)) return false;
            if (!edmPrecisionInMeter.Equals(objAsml.edmPrecisionInMeter)) return false;
            if (!edmPrecisionInPpm.Equals(objAsml.edmPrecisionInPpm)) return false;

            return true;
        }

        /// <summary>
        /// Casting to object performs a reference null test without calling this operator again.
        /// Two nulls are equal, one null is not, and otherwise Equals decides.
        /// </summary>
        public static bool operator ==(PrecisionSettings a, PrecisionSettings b)
        {
            if ((object)a == null || (object)b == null)
                return (object)a == null && (object)b == null;
            return a.Equals(b);
        }

        /// <summary>
        /// Defined as the exact negation of ==, so the two operators cannot disagree.
        /// </summary>
        public static bool operator !=(PrecisionSettings a, PrecisionSettings b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The four values are read in a fixed order, and that order is the stream layout;
        /// reordering these calls would swap values. The count argument plays no part in the
        /// reading.
        /// </summary>
        public override void ParseBinaryStream(BinaryReader reader, Int32 count)
        {
            try
            {
                Globals.UnPack(reader, out haPrecisionInRadians);
                Globals.UnPack(reader, out vaPrecisionInRadians);
                Globals.UnPack(reader, out edmPrecisionInMeter);
                Globals.UnPack(reader, out edmPrecisionInPpm);
                // Reached only after all four reads succeed.
                this.Parsed = ParsedStatus.Pass;
            }
            catch (Exception e)
            {
                // Parsed is marked Fail before the exception is rethrown. Fields unpacked before
                // the failing read keep their new values.
                this.Parsed = ParsedStatus.Fail;
                throw;
            }
        }
        #endregion
    }

    /// <summary>
    /// Three TD64 arrays, held internally as TArray and exposed as plain arrays through the
    /// properties.
    /// </summary>
    [Data]
    internal class DeflectionTable : DeviceValueType
    {
        TArray<TD64> facetAngles;
        TArray<TD64> deflectionAlong;
        TArray<TD64> deflectionAcross;

        public const ushort DeflectionTypeId = 3595;

        #region Constructors
        /// <summary>
        /// Starts with three empty TArray instances rather than nulls.
        /// </summary>
        public DeflectionTable()
        {
            this.facetAngles = new TArray<TD64>();
            this.deflectionAlong = new TArray<TD64>();
            this.deflectionAcross = new TArray<TD64>();
        }

        public DeflectionTable(TArray<TD64> facetAngles, TArray<TD64> deflectionAlong, TArray<TD64> deflectionAcross)
        {
            this.facetAngles = facetAngles;
            this.deflectionAlong = deflectionAlong;
            this.deflectionAcross = deflectionAcross;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Each get or set goes through a conversion between TArray&lt;TD64&gt; and TD64[] that
        /// TArray defines.
        /// </summary>
        public TD64[] FacetAngles
        {
            get { return (TD64[])this.facetAngles; }
            set { this.facetAngles = (TArray<TD64>)value; }
        }

        public TD64[] DeflectionAlong
        {
            get { return (TD64[])this.deflectionAlong; }
            set { this.deflectionAlong = (TArray<TD64>)value; }
        }

        public TD64[] DeflectionAcross
        {
            get { return (TD64[])this.deflectionAcross; }
            set { this.deflectionAcross = (TArray<TD64>)value; }
        }

        /// <summary>
        /// Id 3595, one above PrecisionSettings.
        /// </summary>
        public override UInt16 Type_Id
        {
            get { return DeflectionTable.DeflectionTypeId; }
        }

        #endregion

        #region Methods

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// The arrays are compared with TArray's own Equals, in the order facet angles, along,
        /// across.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj.GetType() != typeof(DeflectionTable))
                return base.Equals(obj);
            DeflectionTable objAsmm = (DeflectionTable)obj;
            if (!facetAngles.Equals(objAsmm.facetAngles)) return false;
            if (!deflectionAlong.Equals(objAsmm.deflectionAlong)) return false;
            if (!deflectionAcross.Equals(objAsmm.deflectionAcross)) return false;

            return true;
        }

        public static bool operator ==(DeflectionTable a, DeflectionTable b)
        {
            if ((object)a == null || (object)b == null)
                return (object)a == null && (object)b == null;
            return a.Equals(b);
        }

        public static bool operator !=(DeflectionTable a, DeflectionTable b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Writes the arrays in the order facet angles, along, across; ParseBinaryStream must read
        /// them in that same order.
        /// </summary>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                facetAngles.ToBinaryStream(writer);
                deflectionAlong.ToBinaryStream(writer);
                deflectionAcross.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Mirrors ToBinaryStream, unpacking the arrays in the same order.
        /// </summary>
        public override void ParseBinaryStream(BinaryReader reader, Int32 count)
        {
            try
            {
                Globals.UnPack(reader, out facetAngles);
                Globals.UnPack(reader, out deflectionAlong);
                Globals.UnPack(reader, out deflectionAcross);
                // Set only after all three arrays unpack.
                this.Parsed = ParsedStatus.Pass;
            }
            catch (Exception e)
            {
                // Records the failure and rethrows; arrays already unpacked stay replaced.
                this.Parsed = ParsedStatus.Fail;
                throw;
            }
        }
        #endregion
    }

    /// <summary>
    /// Two TD64 values exposed only as First and Second.
    /// </summary>
    [Data]
    internal class TD64Pair : DeviceValueType
    {
        TD64 PositionVertical;
        TD64 PositionHorizontal;

        public const ushort PairTypeId = 3596;

        #region Constructors
        /// <summary>
        /// Both values start at TD64(0), unlike the no-argument TD64() used by the other types.
        /// </summary>
        public TD64Pair()
        {
            this.PositionVertical = new TD64(0);
            this.PositionHorizontal = new TD64(0);
        }

        /// <summary>
        /// c0 becomes PositionVertical and c1 becomes PositionHorizontal, matching First and
        /// Second.
        /// </summary>
        public TD64Pair(TD64 c0, TD64 c1)
        {
            this.PositionVertical = c0;
            this.PositionHorizontal = c1;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// First is backed by PositionVertical and Second by PositionHorizontal; code that uses
        /// First and Second sees only that order.
        /// </summary>
        public TD64 First
        {
            get { return this.PositionVertical; }
            set { this.PositionVertical = value; }
        }

        public TD64 Second
        {
            get { return this.PositionHorizontal; }
            set { this.PositionHorizontal = value; }
        }

        public override UInt16 Type_Id
        {
            get { return TD64Pair.PairTypeId; }
        }

        #endregion

        #region Methods

        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj.GetType() != typeof(TD64Pair))
                return base.Equals(obj);
            TD64Pair objAsmn = (TD64Pair)obj;
            // Vertical is compared before horizontal, and the first mismatch returns false.
            if (!PositionVertical.Equals(objAsmn.PositionVertical)) return false;
            if (!PositionHorizontal.Equals(objAsmn.PositionHorizontal)) return false;

            return true;
        }

        public static bool operator ==(TD64Pair a, TD64Pair b)
        {
            if ((object)a == null || (object)b == null)
                return (object)a == null && (object)b == null;
            return a.Equals(b);
        }

        public static bool operator !=(TD64Pair a, TD64Pair b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Writes vertical then horizontal, the same order as First then Second.
        /// </summary>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                this.PositionVertical.ToBinaryStream(writer);
                this.PositionHorizontal.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }

    /// <summary>
    /// Pairs a TaskKind value with a one-byte TU8 handle.
    /// </summary>
    [Data]
    internal class TaskCommand : DeviceValueType
    {
        TaskKind TaskID;
        TU8 commandHandle;

        public const ushort TaskCommandTypeId = 3597;

        #region Constructors
        public TaskCommand()
        {
            // default(TaskKind) is the type's default value; the handle starts as a new TU8.
            this.TaskID = default(TaskKind);
            this.commandHandle = new TU8();
        }

        public TaskCommand(TaskKind taskId, TU8 commandHandle)
        {
            this.TaskID = taskId;
            this.commandHandle = commandHandle;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The property TaskId and the field TaskID differ only in case; the property wraps the
        /// field.
        /// </summary>
        public TaskKind TaskId
        {
            get { return this.TaskID; }
            set { this.TaskID = value; }
        }

        public TU8 CommandHandle
        {
            get { return this.commandHandle; }
            set { this.commandHandle = value; }
        }

        public override UInt16 Type_Id
        {
            get { return TaskCommand.TaskCommandTypeId; }
        }

        #endregion

        #region Methods

        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj.GetType() != typeof(TaskCommand))
                return base.Equals(obj);
            TaskCommand objAsmo = (TaskCommand)obj;
            // The field is compared through its Equals, called on the field value.
            if (!this.TaskID.Equals(objAsmo.TaskID)) return false;
            if (!commandHandle.Equals(objAsmo.commandHandle)) return false;

            return true;
        }

        public static bool operator ==(TaskCommand a, TaskCommand b)
        {
            if ((object)a == null || (object)b == null)
                return (object)a == null && (object)b == null;
            return a.Equals(b);
        }

        public static bool operator !=(TaskCommand a, TaskCommand b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The TaskKind goes first, written with CalrivoSerializeRoot.WriteEnum, and the handle
        /// follows it through its own ToBinaryStream.
        /// </summary>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                CalrivoSerializeRoot.WriteEnum<TaskKind>(this.TaskID, writer);
                this.commandHandle.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds two TD64 values, one for the trunnion axis and one for the sighting axis.
    /// </summary>
    [Data]
    internal class TrunnionSighting : DeviceValueType
    {
        TD64 zTrunnionAxis;
        TD64 zSightingAxis;

        public const ushort SightingTypeId = 3598;

        #region Constructors
        public TrunnionSighting()
        {
            // Both axes start as fresh TD64 instances, so neither is null before parsing.
            this.zTrunnionAxis = new TD64();
            this.zSightingAxis = new TD64();
        }

        /// <summary>
        /// The first argument sets the trunnion axis and the second the sighting axis, the same
        /// order used on the wire.
        /// </summary>
        public TrunnionSighting(TD64 trunnion, TD64 sighting)
        {
            this.zTrunnionAxis = trunnion;
            this.zSightingAxis = sighting;
        }
        #endregion

        #region Public Properties

        public TD64 Trunnion
        {
            get { return this.zTrunnionAxis; }
            set { this.zTrunnionAxis = value; }
        }

        public TD64 Sighting
        {
            get { return this.zSightingAxis; }
            set { this.zSightingAxis = value; }
        }

        public override UInt16 Type_Id
        {
            get { return TrunnionSighting.SightingTypeId; }
        }

        #endregion

        #region Methods

        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // As in the other types here, any object not exactly a TrunnionSighting is handed to
            // the base Equals.
            if (obj.GetType() != typeof(TrunnionSighting))
                return base.Equals(obj);
            TrunnionSighting objAsmp = (TrunnionSighting)obj;
            if (!zTrunnionAxis.Equals(objAsmp.zTrunnionAxis)) return false;
            if (!zSightingAxis.Equals(objAsmp.zSightingAxis)) return false;

            return true;
        }

        public static bool operator ==(TrunnionSighting a, TrunnionSighting b)
        {
            if ((object)a == null || (object)b == null)
                return (object)a == null && (object)b == null;
            return a.Equals(b);
        }

        public static bool operator !=(TrunnionSighting a, TrunnionSighting b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Writes trunnion then sighting; ParseBinaryStream reads in that order, so a value written
        /// by this class parses back into the same fields.
        /// </summary>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                this.zTrunnionAxis.ToBinaryStream(writer);
                this.zSightingAxis.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads trunnion then sighting, which matches the order ToBinaryStream writes.
        /// </summary>
        public override void ParseBinaryStream(BinaryReader reader, Int32 count)
        {
            try
            {
                Globals.UnPack(reader, out zTrunnionAxis);
                Globals.UnPack(reader, out zSightingAxis);
                // Marked Pass only once both values have been read.
                this.Parsed = ParsedStatus.Pass;
            }
            catch (Exception e)
            {
                // The status is set to Fail before rethrowing, so a caller that catches the
                // exception can still check Parsed. If the second read fails, the trunnion value
                // already holds its new value.
                this.Parsed = ParsedStatus.Fail;
                throw;
            }
        }
        #endregion
    }
}
