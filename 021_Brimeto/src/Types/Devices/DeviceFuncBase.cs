namespace Brimeto.Types.Devices
{
  using System;
  using System.IO;
  using System.ComponentModel;
    /// <summary>
    /// Implementation of the base device functions.
    /// </summary>
    internal abstract class DeviceFuncBase : CalrivoSerializeRoot, ICalrivoTypeSerialize, ICalrivoTypeFIMessage
    {
      #region Fields

      /// <summary>
      /// Held as a plain object so any caller type can own a function; it is never read by the base
      /// class except through Func_Owner.
      /// </summary>
      protected object owner;

        #endregion
        #region Properties

        /// <summary>
        /// A value indicating if a function is internal to a design.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public abstract bool IsInternal { get; }

        /// <summary>
        /// The owner of the function.
        /// </summary>
        [Browsable(false)]
        public object Func_Owner
        {
            get
            {
                return owner;
            }

            set
            {
                owner = value;
            }
        }

        /// <summary>
        /// A value indicating which type of function it is (request, response or event).
        /// </summary>
        [Category("Static")]
        [Browsable(false)]
        public abstract CalrivoFIMessageType MessageType { get; }

        /// <summary>
        /// The identifier of the function.
        /// </summary>
        [Category("Static")]
        public abstract byte Func_Id { get; }

        /// <summary>
        /// The name of the function.
        /// </summary>
        [Category("Static")]
        public abstract string Func_Name { get; }

        /// <summary>
        /// The interface identifier of the function.
        /// </summary>
        [Category("Static")]
        public abstract byte Func_InterfaceId { get; }

        #endregion Properties

        #region Initializing

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DeviceFuncBase()
        {
        }

        /// <summary>
        /// Constructor for the client calling the function.
        /// </summary>
        /// <param name="owner">The object that are using the function.</param>
        public DeviceFuncBase(object owner)
        {
            // Only this constructor sets the owner; the default constructor leaves it null until
            // Func_Owner is assigned.
            this.owner = owner;
        }

        #endregion Initializing

        #region Operators & Conversions

        /// <summary>
        /// The simple function name.
        /// </summary>
        /// <returns>The name of the function type.</returns>
        public override string ToString()
        {
            // Uses the runtime type, so a derived function reports its own class name, not this
            // base name.
            return this.GetType().Name;
        }

        /// <summary>
        /// Checking two functions against each other.
        /// </summary>
        /// <param name="a">The first function.</param>
        /// <param name="b">The second function.</param>
        /// <returns>True if the two functions are the same, otherwise false.</returns>
        public static bool operator ==(DeviceFuncBase a, DeviceFuncBase b)
        {
            // The casts to object force reference comparison, so these null checks do not call
            // this operator again and recurse.
            if ((object)a == null || (object)b == null)
            {
                // Two nulls compare equal; one null against a non-null function compares unequal.
                return (object)a == null && (object)b == null;
            }

            // Equality of two non-null functions is whatever Equals decides, so a derived override
            // changes the meaning of == too.
            return a.Equals(b);
        }

        /// <summary>
        /// Checking two functions against each other.
        /// </summary>
        /// <param name="a">The first function.</param>
        /// <param name="b">The second function.</param>
        /// <returns>True if the two functions are not the same, otherwise false.</returns>
        public static bool operator !=(DeviceFuncBase a, DeviceFuncBase b)
        {
            // Defined through == so the two operators always give opposite answers.
            return !(a == b);
        }

        /// <summary>
        /// Generates a number corresponding to the value of the object to support the use of a hash table.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Every function hashes to the same bucket, which keeps the hash consistent with any
            // Equals override at the cost of linear lookups in hash tables.
            return 0;
        }

        /// <summary>
        /// Determines whether the specified object is equal to a function.
        /// </summary>
        /// <param name="obj">The object to compare with this function.</param>
        /// <returns>true if the specified object is equal to this type; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Falls back to the base class comparison; nothing in this class compares field
            // values.
            return base.Equals(obj);
        }

        /// <summary>
        /// Parses the received stream and sets the values to the function.
        /// </summary>
        /// <param name="reader">The binary reader with access to the message bytes.</param>
        /// <param name="count">The count of xml bytes.</param>
        public virtual void ParseBinaryStream(BinaryReader reader, int count)
        {
        }

        /// <summary>
        /// Converts the content of the function to network binary string.
        /// </summary>
        /// <param name="writer">The binary write with access to the message bytes.</param>
        public virtual void ToBinaryStream(BinaryWriter writer)
        {
        }

        #endregion Operators & Conversions
    }
}
