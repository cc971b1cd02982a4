using Brimeto.Types;
using Brimeto.Types.Devices;
using System;
using System.IO;

namespace Brimeto.Core.DeviceCommon
{
    /// <summary>
    /// A variable type holding the TCP/IP address used to connect to the device.
    /// </summary>
    [Variable]
    class Var_ConnectionParams : VariableType
    {
        #region "Constructors"
        /// <summary>
        /// Empty Constructor
        /// </summary>
        public Var_ConnectionParams()
        {
            // Defaults to the loopback address so a newly created instance already holds a usable
            // address string.
            _tcpIpAddr = new TStringA("127.0.0.1");
        }

        /// <summary>
        /// Full Constructor
        /// </summary>
        public Var_ConnectionParams(TStringA tcpIpAddr)
        {
            // The passed reference is stored as given; a null here makes Equals and ToBinaryStream
            // throw.
            _tcpIpAddr = tcpIpAddr;
        }
        #endregion
        #region "Properties"
        /// <summary>
        /// TcpIpAddr
        /// </summary>
        /// <value>
        /// The TCPIP address.
        /// </value>
        public TStringA TcpIpAddr 
        {
            get { return _tcpIpAddr; }
            set { _tcpIpAddr = value; }
        }

        #endregion

        #region "Overrides"
        /// <summary>
        /// Variable_Id
        /// </summary>
        /// <value>
        /// The variable_ id.
        /// </value>
        public override ushort Variable_Id
        {
            get { return VariableId; }
        }

        /// <summary>
        /// Category
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public override ushort Category
        {
            get { return (ushort)DeviceCategory.EngineeringConfig; }
        }

        /// <summary>
        /// Func_InterfaceId
        /// </summary>
        /// <value>
        /// The Func_InterfaceId.
        /// </value>
        public override byte Func_InterfaceId
        {
            get { return (byte)Enums.eDestination.DeviceDeviceDriver; }
        }
        /// <summary>
        /// A constant hash keeps equal instances consistent with Equals, though every instance
        /// hashes alike.
        /// </summary>
        public override int GetHashCode() 
        {
            return 0;
        }
        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Only an exact Var_ConnectionParams type has its address compared; any other type
            // falls back to base.Equals.
            if (obj.GetType() == typeof(Var_ConnectionParams))
            {
                Var_ConnectionParams val = obj as Var_ConnectionParams;
                // The address is compared through TStringA.Equals, so matching depends on that
                // type's comparison rules.
                if(!_tcpIpAddr.Equals(val._tcpIpAddr)) {
                    return false;
                }
                return true;
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">The b.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator ==(Var_ConnectionParams a, Var_ConnectionParams b)
        {
            // The object casts make these checks reference comparisons, avoiding recursion into
            // this operator.
            if (((object)a) == null)
            {
                if (((object)b) == null)
                    return true;
            }

            if (((object)a) == null)
            {
                return false;
            }

            return (a.Equals(b));
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">The b.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator !=(Var_ConnectionParams a, Var_ConnectionParams b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Serializes to a binary stream.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                // The address is the whole payload; the reader must unpack exactly one TStringA to
                // stay aligned.
                _tcpIpAddr.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }
		
        /// <summary>
        /// Desirializes packets from a binary stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="count">The count.</param>
        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                // The count argument is unused; TStringA's own encoding decides how many bytes are
                // read.
                Globals.UnPack(reader, out _tcpIpAddr);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Parsed is marked Failed before rethrowing, so it never reads Complete after a
                // failed read.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
        #endregion

        #region "Members"
        private TStringA _tcpIpAddr;
        /// <summary>
        /// Id 517 identifies this record and must stay unique among the variable ids.
        /// </summary>
        public const ushort VariableId = 517;
        #endregion
    }

}
