namespace Brimeto.Core.Supervisor
{
    using System;
    using System.IO;
    using Brimeto.Types;
    using Brimeto.Types.Devices;

    /// <summary>
    /// Two arrays that must stay in this order on the wire: the per-radio patterns first, then the
    /// switching pattern.
    /// </summary>
    [Variable]
    internal class LedControllerDataRadio : VariableType
    {

        /// <summary>
        /// Field one on the wire.
        /// </summary>
        private TArray<RadioLedPattern> radioLedPatterns;

        /// <summary>
        /// Field two on the wire. Reading it before field one would misparse both arrays.
        /// </summary>
        private TArray<LedCycleDuty> switchingRadioPattern;

        /// <summary>
        /// Variable Id;
        /// </summary>
        public const ushort VariableId = 65300;


        /// <summary>
        ///Default Empty Constructor
        /// </summary>
        public LedControllerDataRadio()
            : base()
        {
            // Both arrays start empty, so serialization works before anything is assigned.
            this.radioLedPatterns = new TArray<RadioLedPattern>();
            this.switchingRadioPattern = new TArray<LedCycleDuty>();
        }

        /// <summary>
        ///Default Constructor with all private attributes
        /// </summary>
        /// <param name="radioLedPatterns"> As  TArray&lt;RadioLedPattern&gt;</param>
        /// <param name="switchingRadioPattern"> As  TArray&lt;LedCycleDuty&gt;</param>
        public LedControllerDataRadio(TArray<RadioLedPattern> radioLedPatterns, TArray<LedCycleDuty> switchingRadioPattern) : base()
        {
            // Both references are stored as passed and are not copied or checked for null.
            this.radioLedPatterns = radioLedPatterns;
            this.switchingRadioPattern = switchingRadioPattern;
        }

        /// <summary>///   @Default=null
        ///@UnitType=None
        ///@Configurable=True
        ///@Required=True
        ///@Timeout=0
        /// </summary>
        public RadioLedPattern[] RadioLedPatterns { get { return (RadioLedPattern[])this.radioLedPatterns; } set { this.radioLedPatterns = (TArray<RadioLedPattern>)value; } }

        /// <summary>///   @Default=null
        ///@UnitType=None
        ///@Configurable=True
        ///@Required=True
        ///@Timeout=0
        /// </summary>
        public LedCycleDuty[] SwitchingRadioPattern { get { return (LedCycleDuty[])this.switchingRadioPattern; } set { this.switchingRadioPattern = (TArray<LedCycleDuty>)value; } }

        /// <summary>
        ///This function returns the Variable Id of the variable
        /// </summary>
        public override ushort Variable_Id {get {return VariableId;}}

        /// <summary>
        ///Category = 2
        ///AccessLevel = API USER - HIGH
        ///Editability = Not Editable
        ///Persistence = Not Persistent
        /// </summary>
        public override ushort Category {get {return 2;}}

        /// <summary>
        ///This function returns the Function Interface Id
        ///Here returns = 255
        /// </summary>
        public override byte Func_InterfaceId{get {return 255;}}

        /// <summary>Get the hash code for an instance of this class.</summary>
        /// <returns>Always returns zero.</returns>
        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals on the mutable arrays.
            return 0;
        }
        /// Test two instances of this class for equality.
        /// <returns>Returns true if two instances contain the same attribues otherwise false</returns>
        public override bool Equals(object obj)
        {
            if (null == obj)
                return false;
            // Any other type, a subclass included, falls back to the base comparison.
            if (obj.GetType() != typeof(LedControllerDataRadio))
                return base.Equals(obj);
            LedControllerDataRadio other = (LedControllerDataRadio)obj;
            // Both arrays must be equal. The check stops early if the first array differs.
            return this.radioLedPatterns.Equals(other.radioLedPatterns)
                && this.switchingRadioPattern.Equals(other.switchingRadioPattern);
        }

        ///<summary>Equality Oprator</summary>
        ///<returns>Returns true if two instances contain the same attribues otherwise false</returns>
        public static Boolean operator==(LedControllerDataRadio a, LedControllerDataRadio b)
        {
            // Same reference or both null counts as equal.
            if ((System.Object)a == (System.Object)b)
            {
                return true;
            }
            if ((object)a == null || (object)b == null)
            {
                return false;
            }
            return (a.Equals((object)b));
        }

        ///<summary>Non Equality Opreator</summary>
        ///<returns>Returns true if atleast one attribute is different otherwise false</returns>
        public static Boolean operator!=(LedControllerDataRadio a, LedControllerDataRadio b)
        {
            return !(a == b);
        }


        /// <summary>
        /// This function description the source variable value into binary stream. Use Globals.PackArray() to convert the object into binary stream.
        /// Refer autogenerated variable for examples.
        /// </summary>
        /// <param name="writer">Binary Stream Writter</param>
        /// <permission cref="System.Security.Permissions.FileIOPermission">Write to BinaryStream</permission>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                    // The write order here must match the UnPack order in ParseBinaryStream.
                    this.radioLedPatterns.ToBinaryStream(writer);
                    this.switchingRadioPattern.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This function description the destination variable from the binary reader. Use Globals.UnPack() to parse the variable from binary stream.
        /// Refer autogenerated variable for examples.
        /// </summary>
        /// <param name="reader">Binary Stream Reader</param>
        /// <param name="count">Specifies no of bytes</param>
        /// <permission cref="System.Security.Permissions.FileIOPermission">Read from BinaryStream</permission> 
        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                     // The read order mirrors the write order.
                     Globals.UnPack(reader, out this.radioLedPatterns);
                     Globals.UnPack(reader, out this.switchingRadioPattern);
                    
                     // The status is set to Complete only after both arrays have been read.
                     this.Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Marks the record as Failed before rethrowing.
                this.Parsed = ParsedStatus.Failed;
                
                throw;
            }
        }
    }
}
