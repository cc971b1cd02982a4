using System;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Record with identifier 65290 in category 4, carrying a single maintenance flag.
    /// </summary>
    [Variable]
    internal class MaintenanceServiceNeeded : VariableType
    {
        TBool serviceNeeded;
        public const ushort VariableId = 65290;

        /// <summary>
        /// Instance access to the variable type
        /// </summary>
        public MaintenanceServiceNeeded()
        {
            // An empty TBool keeps the default instance usable for Equals and writing.
            this.serviceNeeded = new TBool();

        }

        /// <summary>
        /// Constructor used by parsers and recorders, to construct a variable type with all fields.
        /// </summary>
        public MaintenanceServiceNeeded(TBool serviceNeeded)
        {
            // The reference is stored as given, so null is not rejected here.
            this.serviceNeeded = serviceNeeded;

        }



        public TBool ServiceNeeded
        {
            get
            {
                return this.serviceNeeded;
            }
            set
            {
                this.serviceNeeded = value;
            }
        }


        #region VariableType implementation

        /// <summary>
        /// The unique varid for this variable.
        /// </summary>
        public override ushort Variable_Id
        {
            get { return VariableId; }
        }

        public override ushort Category
        {
            get { return 4;  }
        }

        public override byte Func_InterfaceId
        {
            get { return 255; }
        }

        #endregion



        #region Object overrides

        /// <summary>
        /// The same hash for every instance still agrees with value equality.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
        	    return false;

            // Exact type match only. Subclasses and other types go to the base Equals.
            if (obj.GetType() != typeof(MaintenanceServiceNeeded))
                return base.Equals(obj);

            var v = (MaintenanceServiceNeeded)obj;
            return (this.serviceNeeded.Equals(v.serviceNeeded)==true
);
        }

        public static bool operator ==(MaintenanceServiceNeeded a, MaintenanceServiceNeeded b) 
        {
            // The object casts avoid calling this operator recursively. Null equals only null.
            if ((object)a == null) 
            {
                if ((object)b == null)
                    return true;
            }
            if ((object)a == null)
                return false;
            return a.Equals(b);
        }

        public static bool operator !=(MaintenanceServiceNeeded a, MaintenanceServiceNeeded b) 
        {
            return ! (a == b);
        }
#endregion

#region NotificationVariable necessary operations


        /// <summary>
        /// Writes this variable type's data in binary format to the stream.
        /// </summary>
        /// <param name="writer">System.IO.BinaryWriter for output</param>
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                
                // The record's whole binary form is this one flag.
                this.serviceNeeded.ToBinaryStream(writer);
                
            }
            catch (Exception)
            {
                throw;
            }
        }



        /// <summary>
        /// Parses the variable data from the binary data. It is assumed the type has been seen and is desirable based upon
        /// calls to the ParserConstructorFromBinaryStream() interface. The field count is passed to allow
        /// detection of missing/default fields.
        /// </summary>
        /// <param name="reader">System.IO.BinaryReader with input</param>
        /// <param name="count">Count of field data available for read. Normally not used, but can help with backward
        /// compatibility with fewer fields on input.</param>
        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                
                // The count is ignored, so the flag is always read.
                Globals.UnPack<TBool>(reader, out this.serviceNeeded);

                
                this.Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Failed is recorded before the exception propagates, leaving the status
                // consistent with the partial read.
                this.Parsed = ParsedStatus.Failed;
                throw;
            }
        }


        #endregion
    }
}
