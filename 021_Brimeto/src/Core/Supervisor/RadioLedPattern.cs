using System;
using System.ComponentModel;
using System.IO;
using Brimeto.Types;


namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Encapsulates RadioLedState
    /// </summary>
    [Data(Description = "Supervisor.I.RadioLedPattern", Length = 8 + sizeof(uint) + (LedCycleDutyLength * TypesLimits.MaxNumLedCycles))]
    internal partial class RadioLedPattern : Types.Devices.DeviceValueType
    {
        /// <summary>
        /// The wire layout follows field order: state, radio link type, then the array of LED cycle
        /// durations.
        /// </summary>
        private StateId eState;
        private LinkTypes eRadio;
        private Types.TArray<LedCycleDuty> pattern;

        /// <summary>
        /// Type ID constant
        /// </summary>
        public const UInt16 TypeId = 65291;

        /// <summary>
        /// Instantiate an instance of TRadioLedPattern.
        /// </summary>
        public RadioLedPattern()
        {
            pattern = new TArray<LedCycleDuty>();
            this.eState = StateId.None;
            this.eRadio = LinkTypes.Invalid;
        }
        /// <summary>
        /// Instantiate an instance of TRadioLedPattern.
        /// </summary>
        /// <param name="state">Value of state for this instance.</param>
        /// <param name="radio">Value of radio for this instance.</param>
        /// <param name="pattern">Value of pattern for this instance.</param>
        public RadioLedPattern(StateId state, LinkTypes radio, TArray<LedCycleDuty> pattern)
        {
            this.eState = state;
            this.eRadio = radio;
            // The array is stored as given, not copied, so later changes through the caller's
            // reference show up in this pattern.
            this.pattern = pattern;
        }

        /// <summary>
        /// State (see enum TStateId)
        /// </summary>
        public StateId State
        {
            get { return this.eState; }
            set { this.eState = value; }
        }
        /// <summary>
        /// Radio link type (see enum TLinkTypes)
        /// </summary>
        public LinkTypes Radio
        {
            get { return this.eRadio; }
            set { this.eRadio = value; }
        }
        /// <summary>
        /// Pattern (see TLedCycleDuty)
        /// </summary>
        public LedCycleDuty[] Pattern
        {
            // Reading Pattern converts the internal TArray to a plain array, and setting it
            // converts back. The internal array is stored and serialized as TArray.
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
            // A constant hash keeps hashing consistent with the value-based Equals, because state,
            // radio and pattern all have setters.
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
            // Only an object of exactly this runtime type gets the field comparison; anything else
            // falls to the base comparison.
            if (obj.GetType() == typeof(RadioLedPattern))
            {
                RadioLedPattern other = (RadioLedPattern)obj;
                if (!this.eState.Equals(other.eState)) return false;
                if (!this.eRadio.Equals(other.eRadio)) return false;
                // Equality of the patterns relies on TArray's own Equals, so two patterns match
                // only if that comparison says their cycles match.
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
        public static bool operator ==(RadioLedPattern a, RadioLedPattern b)
        {
            // The casts to object avoid recursion into this operator during the null checks.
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
        public static bool operator !=(RadioLedPattern a, RadioLedPattern b)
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
                // The write order must mirror ParseBinaryStream: state, radio, pattern. Any
                // reordering breaks round-tripping with the device.
                WriteEnum<StateId>(this.eState, writer);
                WriteEnum<LinkTypes>(this.eRadio, writer);
                // The pattern writes itself, including whatever count or length prefix TArray
                // uses, and Globals.UnPack reads that same layout back.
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
                this.eState = (StateId)ReadEnum<StateId>(reader);
                this.eRadio = (LinkTypes)ReadEnum<LinkTypes>(reader);
                // The out parameter replaces the array from the constructor with the one read from
                // the stream.
                Globals.UnPack(reader, out this.pattern);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Parsed is marked Failed before rethrowing. Fields already read before the
                // failure keep their new values.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
                
    }
}
