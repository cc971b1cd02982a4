namespace Brimeto.Core.Supervisor
{
    using System;
    using System.IO;
    using Brimeto.Types;
    using Brimeto.Types.Devices;

    /// <summary>
    /// Record with two 32-bit timeouts, written and read in field order. ToBinaryStream and
    /// ParseBinaryStream must keep the same order, or the values swap places on the wire.
    /// </summary>
    [Variable]
    internal class StateTimeOutsV1 : VariableType
    {

        /// <summary>
        /// Written first. It must stay before systemSuspend in both stream methods.
        /// </summary>
        private TU32 systemIdleDetachDevices;

        /// <summary>
        /// Written second. Its default is set in the empty constructor.
        /// </summary>
        private TU32 systemSuspend;

        /// <summary>
        /// Variable Id;
        /// </summary>
        public const ushort VariableId = 65295;


        /// <summary>
        ///Default Empty Constructor
        /// </summary>
        public StateTimeOutsV1()
            : base()
        {
            // The default of 300 matches the @Default note on the property below.
            SystemIdleDetachDevices = new TU32(300);
            // 4000000000 fits in an unsigned 32-bit value, whose maximum is 4294967295. It is not
            // the 0xFFFFFFFF off value named in the property comment, so this default does not
            // turn auto-wakeup off.
            SystemSuspend = new TU32(4000000000);
        }

        /// <summary>
        ///Default Constructor with all private attributes
        /// </summary>
        /// <param name="systemIdleDetachDevices"> As  TU32</param>
        /// <param name="systemSuspend"> As  TU32</param>
        public StateTimeOutsV1(TU32 systemIdleDetachDevices, TU32 systemSuspend) : base()
        {
            // The caller's instances are stored as given. Null is not checked, so Equals or
            // ToBinaryStream would throw later on a null argument.
            SystemIdleDetachDevices = systemIdleDetachDevices;
            SystemSuspend = systemSuspend;
        }

        /// <summary>/// It is the limit on the amount of time that the TEM3 is to allow to idle
        ///before the TEM3 enters the Suspended_Soft state
        ///  @Default=300
        ///@UnitType=None
        ///@Configurable=True
        ///@Required=True
        ///@Timeout=0
        /// </summary>
        public TU32 SystemIdleDetachDevices { get { return this.systemIdleDetachDevices; } set { this.systemIdleDetachDevices = value; } }


        /// <summary>/// It is the number of minutes that the TEM3 is to be in the Suspended state
        ///before the TEM3 unsuspend due to no activity. 0xFFFFFFFF= OFF
        ///I.e. Disable auto wakeup unless an user event occurs
        ///  @Default=4000000000
        ///@UnitType=None
        ///@Configurable=True
        ///@Required=True
        ///@Timeout=0
        /// </summary>
        public TU32 SystemSuspend { get { return this.systemSuspend; } set { this.systemSuspend = value; } }

        /// <summary>
        ///This function returns the Variable Id of the variable
        /// </summary>
        public override ushort Variable_Id {get {return VariableId;}}

        /// <summary>
        ///Category = 16
        ///AccessLevel = END_USER
        ///Editability = Editable
        ///Persistence = Under Threshold Event
        /// </summary>
        public override ushort Category {get {return 16;}}

        /// <summary>
        ///This function returns the Function Interface Id
        ///Here returns = 255
        /// </summary>
        public override byte Func_InterfaceId{get {return 255;}}

        /// <summary>Get the hash code for an instance of this class.</summary>
        /// <returns>Always returns zero.</returns>
        public override int GetHashCode()
        {
            // A constant hash keeps equal instances in the same bucket even when a field changes
            // after insertion. The cost is that every instance in a hashed collection collides.
            return 0;
        }
        /// Test two instances of this class for equality.
        /// <returns>Returns true if two instances contain the same attribues otherwise false</returns>
        public override bool Equals(object obj)
        {
            if (null == obj)
                return false;
            // Any other type, a subclass included, falls back to the base comparison instead of
            // comparing fields.
            if (obj.GetType() != typeof(StateTimeOutsV1))
                return base.Equals(obj);
            StateTimeOutsV1 other = (StateTimeOutsV1)obj;
            // Both fields must match. The object casts route the call to the Equals(object)
            // overload of TU32.
            return this.systemIdleDetachDevices.Equals((object)other.systemIdleDetachDevices)
                && this.systemSuspend.Equals((object)other.systemSuspend);
        }

        ///<summary>Equality Oprator</summary>
        ///<returns>Returns true if two instances contain the same attribues otherwise false</returns>
        public static Boolean operator==(StateTimeOutsV1 a, StateTimeOutsV1 b)
        {
            // This reference check also makes two nulls compare equal before any member is
            // touched.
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
        public static Boolean operator!=(StateTimeOutsV1 a, StateTimeOutsV1 b)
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
            // The catch only rethrows, so any exception from a field writer reaches the caller
            // unchanged.
            try
            {
                    // Writes the same fields in the same order that ParseBinaryStream reads them.
                    this.systemIdleDetachDevices.ToBinaryStream(writer);
                    this.systemSuspend.ToBinaryStream(writer);
                    
                    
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
                     // Reads in the order the fields were written. The count parameter is not
                     // used, so the field types decide how many bytes are read.
                     Globals.UnPack(reader, out this.systemIdleDetachDevices);
                     Globals.UnPack(reader, out this.systemSuspend);
                    
                     // The status is set to Complete only after both fields have been read.
                     this.Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // A partial read leaves the fields already unpacked replaced, marks the record as
                // Failed, and still passes the exception up.
                this.Parsed = ParsedStatus.Failed;
                
                throw;
            }
        }
    }
}
