using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Core.CommonTypes;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Record with identifier 65288 in category 2, holding the production number and the prototype
    /// flag. Its fields are written in declaration order.
    /// </summary>
    [Variable]
    internal class ProductionData : VariableType
    {
        TStringA productionNumber;
        TBool prototypeInstrument;
        public const ushort VariableId = 65288;

        /// <summary>
        /// Instance access to the variable type
        /// </summary>
        public ProductionData()
        {
            // Empty values in each field keep Equals and ToBinaryStream from meeting null on a
            // default instance.
            this.productionNumber = new TStringA();
this.prototypeInstrument = new TBool();

        }

        /// <summary>
        /// Constructor used by parsers and recorders, to construct a variable type with all fields.
        /// </summary>
        public ProductionData(TStringA productionNumber
, TBool prototypeInstrument)
        {
            // The given references are kept as they are. Passing null leaves a field that later
            // calls would dereference.
            this.productionNumber = productionNumber;
this.prototypeInstrument = prototypeInstrument;

        }



        public TStringA ProductionNumber
        {
            get
            {
                return this.productionNumber;
            }
            set
            {
                this.productionNumber = value;
            }
        }
public TBool PrototypeInstrument
        {
            get
            {
                return this.prototypeInstrument;
            }
            set
            {
                this.prototypeInstrument = value;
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
            get { return 2;  }
        }

        public override byte Func_InterfaceId
        {
            get { return 255; }
        }

        #endregion



        #region Object overrides

        /// <summary>
        /// A constant hash stays consistent with value equality, but every instance lands in the
        /// same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
        	    return false;

            // Only an exact ProductionData is compared field by field. Any other type uses the
            // base comparison.
            if (obj.GetType() != typeof(ProductionData))
                return base.Equals(obj);

            var v = (ProductionData)obj;
            return (this.productionNumber.Equals(v.productionNumber)==true
&& this.prototypeInstrument.Equals(v.prototypeInstrument)==true
);
        }

        public static bool operator ==(ProductionData a, ProductionData b) 
        {
            // The object casts avoid recursing into this operator. Null equals only null.
            if ((object)a == null) 
            {
                if ((object)b == null)
                    return true;
            }
            if ((object)a == null)
                return false;
            return a.Equals(b);
        }

        public static bool operator !=(ProductionData a, ProductionData b) 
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
                
                // The production number is written before the flag, and parsing must read them in
                // the same order.
                this.productionNumber.ToBinaryStream(writer);
                
                this.prototypeInstrument.ToBinaryStream(writer);
                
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
                
                // The count is not consulted, so both fields are always expected in the input.
                Globals.UnPack<TStringA>(reader, out this.productionNumber);

                
                Globals.UnPack<TBool>(reader, out this.prototypeInstrument);

                
                this.Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Failed is set before rethrowing, and a production number read earlier stays in
                // place.
                this.Parsed = ParsedStatus.Failed;
                throw;
            }
        }


        #endregion
    }
}
