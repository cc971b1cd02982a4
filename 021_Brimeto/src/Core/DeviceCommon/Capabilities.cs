using Brimeto.Core.CommonTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;
using System;
using System.IO;

namespace Brimeto.Core.DeviceCommon
{
    /// <summary>
    /// A variable type that identifies the Variable IDs and sub-functions supported on the device.
    /// </summary>
    [Obsolete()]
    [Variable]
    class Capabilities : VariableType
    {
        #region "Constructors"
        /// <summary>
        /// Empty Constructor
        /// </summary>
        public Capabilities()
        {
            // Starts with an empty list rather than null so Equals and ToBinaryStream work on a
            // new instance.
            _capabilityList = new TArray<Capability>();
        }

        /// <summary>
        /// Full Constructor
        /// </summary>
        public Capabilities(TArray<Capability> capabilityList)
        {
            _capabilityList = capabilityList;
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// CapabilityList
        /// </summary>
        /// <value>
        /// The capability list.
        /// </value>
        public Capability[] CapabilityList
        {
            // The property converts between Capability[] and the TArray field on every get and
            // set.
            get { return _capabilityList; }
            set { _capabilityList = value; }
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
            get { return (ushort)DeviceCategory.Analog; }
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
        /// A constant hash keeps equal instances in the same bucket, as Equals requires, at the
        /// cost of every instance colliding.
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
            // Only an exact Capabilities type gets the list comparison; other types go to
            // base.Equals.
            if (obj.GetType() == typeof(Capabilities))
            {
                Capabilities val = obj as Capabilities;
                // Equality rests entirely on how TArray compares its elements.
                if(!_capabilityList.Equals(val._capabilityList)) {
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
        public static bool operator ==(Capabilities a, Capabilities b)
        {
            // Object casts keep these null checks from recursing into this operator.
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
        public static bool operator !=(Capabilities a, Capabilities b)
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
                // The list is the only content of this record, so the stream holds just its
                // serialized form.
                _capabilityList.ToBinaryStream(writer);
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
                // The count argument is ignored; the list's own encoding decides how much is read.
                Globals.UnPack(reader, out _capabilityList);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Failed is set before rethrowing so callers checking Parsed see the failure.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
        #endregion

        #region "Members"
        private TArray<Capability> _capabilityList;
        
        /// <summary>
        /// Id 515 must stay distinct from the other variable ids in this namespace.
        /// </summary>
        public const ushort VariableId = 515;
        #endregion
    }

}
