namespace Brimeto.Ems.Cross.Types
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The value 17 is skipped, so String is 18. Stored values depend on these exact numbers.
    /// </summary>
    [Code(Developers.Peter)]
    [ComVisible(true)]
    public enum TypeCode : byte
    {
        /// <summary>
        /// Null reference.
        /// </summary>
        Empty = 0,
        /// <summary>
        /// Instance that does not represent a value.
        /// </summary>
        Object,
        /// <summary>
        /// Represents a database null (column) value.
        /// </summary>
        DBNull,
        /// <summary>
        /// true or false value.
        /// </summary>
        Boolean,
        /// <summary>
        /// A character (Unicode).
        /// </summary>
        Char,
        /// <summary>
        /// An signed byte.
        /// </summary>
        SByte,
        /// <summary>
        /// A byte.
        /// </summary>
        Byte,
        /// <summary>
        /// A 16-bit signed integer.
        /// </summary>
        Int16,
        /// <summary>
        /// A 16-bit unsigned integer.
        /// </summary>
        UInt16,
        /// <summary>
        /// A 32-bit signed integer.
        /// </summary>
        Int32,
        /// <summary>
        /// A 32-bit unsigned integer.
        /// </summary>
        UInt32,
        /// <summary>
        /// A 64-bit signed integer.
        /// </summary>
        Int64,
        /// <summary>
        /// A 64-bit unsigned integer.
        /// </summary>
        UInt64,
        /// <summary>
        /// A single-precision floating-point number.
        /// </summary>
        Single,
        /// <summary>
        /// A double-precision floating-point number.
        /// </summary>
        Double,
        /// <summary>
        /// A decimal.
        /// </summary>
        Decimal,
        /// <summary>
        /// A DateTime.
        /// </summary>
        DateTime,
        /// <summary>
        /// A sequence of characters.
        /// </summary>
        String = 18,
    }
}
