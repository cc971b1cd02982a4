using Brimeto.Types;
using System;
using System.IO;
using Brimeto.Types.Devices;

namespace Brimeto.Core.DeviceCommon
{
    /// <summary>
    /// A test variable holding an array of 32-bit values.
    /// </summary>
    [Variable]
    class Var_Test100 : VariableType
    {
        #region "Constructors"
        /// <summary>
        /// Empty Constructor
        /// </summary>
        public Var_Test100()
        {
            // An empty array instead of null lets Equals and ToBinaryStream run on a new instance.
            _value = new TArray<TU32>();
        }

        /// <summary>
        /// Full Constructor
        /// </summary>
        public Var_Test100(TArray<TU32> value)
        {
            _value = value;
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// The property converts between TU32[] and the TArray field on each access.
        /// </summary>
        public TU32[] Value
        {
            get { return _value; }
            set { _value = value; }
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
            get { return (ushort)DeviceCategory.Status; }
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
        /// The constant hash keeps it consistent with Equals but puts every instance in one bucket.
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
            // Exact type match is required; subclasses are compared with base.Equals.
            if (obj.GetType() == typeof(Var_Test100))
            {
                Var_Test100 val = obj as Var_Test100;
                // Equality depends on TArray's element comparison of the two arrays.
                if(!_value.Equals(val._value)) {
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
        public static bool operator ==(Var_Test100 a, Var_Test100 b)
        {
            // Object casts turn these checks into reference comparisons so the operator does not
            // call itself.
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
        public static bool operator !=(Var_Test100 a, Var_Test100 b)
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
                // The array is the sole payload written for this record.
                _value.ToBinaryStream(writer);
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
                // The count argument is ignored; the array encoding decides how much is consumed.
                Globals.UnPack(reader, out _value);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // The failure is recorded in Parsed before the exception propagates.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
        #endregion

        #region "Members"
        private TArray<TU32> _value;
        /// <summary>
        /// Id 518 must not collide with the other variable ids 513, 515 and 517.
        /// </summary>
        public const ushort VariableId = 518;
        #endregion
    }

}
