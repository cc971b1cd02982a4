using System;
using System.ComponentModel;
using System.IO;
using Brimeto.Types;


namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Encapsulates LedPatternPair
    /// </summary>
    [Data(Description = "Supervisor.I.LedPatternPair", Length = 8 + sizeof(uint) + (LedCycleDutyLength * TypesLimits.MaxNumLedCycles))]
    internal partial class LedPatternPair : Types.Devices.DeviceValueType
    {
        /// <summary>
        /// The layout is the pattern type followed by the cycle array, in that order on the wire.
        /// </summary>
        private LedPatternType type;
        private Types.TArray<LedCycleDuty> pattern;

        /// <summary>
        /// Type ID constant
        /// </summary>
        public const UInt16 TypeId = 65292;

        /// <summary>
        /// Instantiate an instance of TLedPatternPair.
        /// </summary>
        public LedPatternPair()
        {
            type = LedPatternType.None;
            // A new instance starts with an empty pattern array, so serializing it never hits a
            // null array.
            pattern = new TArray<LedCycleDuty>();
        }
        /// <summary>
        /// Instantiate an instance of TLedPatternPair.
        /// </summary>
        /// <param name="type">Value of type for this instance.</param>
        /// <param name="pattern">Value of pattern for this instance.</param>
        public LedPatternPair(LedPatternType type, TArray<LedCycleDuty> pattern)
        {
            this.type = type;
            // The array reference is kept as given, not copied.
            this.pattern = pattern;
        }

        /// <summary>
        /// Type (see enum TLedPatternType)
        /// </summary>
        public LedPatternType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        /// <summary>
        /// Pattern (see TLedCycleDuty)
        /// </summary>
        public LedCycleDuty[] Pattern
        {
            // The property exposes a plain array view; the stored field stays a TArray for
            // serialization.
            get { return (LedCycleDuty[])this.pattern; }
            set { this.pattern = (TArray<LedCycleDuty>)value; }
        }
 
        /// <summary>
        /// Type of Device Value.
        /// </summary>
        public override UInt16 Type_Id
        {
            get { return TypeId; }
        }
 
        public override int GetHashCode()
        {
            // The hash is constant so it stays consistent with Equals while the type and pattern
            // remain settable.
            return 0;
        }
        /// <summary>
        /// Overriden to return if value contained in object is identical.
        /// </summary>
        /// <param name="obj">Value to anlyze against this one for identicalness.</param>
        /// <returns>True if values identical.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)  return false;
            // The field comparison applies only to exactly this runtime type; other types defer to
            // the base comparison.
            if (obj.GetType() == typeof(LedPatternPair))
            {
                LedPatternPair other = (LedPatternPair)obj;
                if (!this.type.Equals(other.type)) return false;
                if (!this.pattern.Equals(other.pattern)) return false;
                return true;
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Overriden equivalence operator to compare values.
        /// </summary>
        /// <param name="a">First to compare.</param>
        /// <param name="b">Second to compare.</param>
        /// <returns>True if types and values identical.</returns>
        public static bool operator ==(LedPatternPair a, LedPatternPair b)
        {
            // Comparing through object avoids recursion into this operator.
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null) return false;
            else return a.Equals(b);
        }
        /// <summary>
        /// Overridden Not equals operator to compare values.
        /// </summary>
        /// <param name="a">First to compare.</param>
        /// <param name="b">Second to compare.</param>
        /// <returns>True if type and values not equal.</returns>
        public static bool operator !=(LedPatternPair a, LedPatternPair b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Serializes to binary stream.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // The pattern type is written first, then the array; ParseBinaryStream reads back
                // in that same order.
                WriteEnum<LedPatternType>(type, writer);
                pattern.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Parses the specified binary reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="count">The count.</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                type = (LedPatternType)ReadEnum<LedPatternType>(reader);
                // UnPack replaces the pattern array with the one decoded from the stream.
                Globals.UnPack(reader, out this.pattern);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Failed is recorded before the exception propagates, so a partly read value is
                // never reported as Complete.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
                
    }
}
