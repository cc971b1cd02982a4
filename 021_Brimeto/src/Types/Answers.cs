/*
 * Provides a type converter that turns TBool values into strings or bool, and a generic list,
 * TArray, that reads and writes itself on a binary stream as an element count followed by each
 * element's own serialized form. It also provides a helper that copies a byte array into a TU8
 * array. ParseBinaryStream reads the count, builds that many new elements through UnArray, appends
 * them and records Parsed as Complete or Failed. ToBinaryStream writes the same layout back.
 * Equality compares elements in order, while every instance of one TArray<T> shares a single hash
 * code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Brimeto.Ssi.Interface;

namespace Brimeto.Types
{
    public class TBoolConverter : BooleanConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            // Only bool and string are accepted as sources; any other type returns false without
            // asking the base converter.
            if (!(sourceType == typeof(bool)) && !(sourceType == typeof(string)))
                return false;
            return true;


        }

        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            if (!(destinationType == typeof(TBool)) && !(destinationType == typeof(string)))
                return false;
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            // A null value fails the is test, so it falls through to the null return.
            if (value is TBool)
            {
                TBool tBool = (TBool)value;
                if (destinationType == typeof(string))
                {
                    if (tBool == null) return string.Empty;
                    return tBool.ToString();
                }
                // Conversion to bool relies on TBool's own cast operator.
                if (destinationType == typeof(bool))
                    return (bool)tBool;
            }
            else
            if (value is bool)
                return base.ConvertTo(context, culture, value, destinationType);

            // Every other pairing, such as a TBool target or an unrecognised value type, yields
            // null rather than throwing.
            return null;
        }
    }
}
namespace Brimeto.Types
{
    [TypeConverter(typeof(TypeConverter))]
    internal class TArray<T> : List<T>, ICalrivoTypeSerialize
        where T : class, new()
    {
        public TArray() : base() { }
        public TArray(int capacity) : base(capacity) { }
        public TArray(T[] values)
            : base(values == null ? 0 : values.Length)
        {
            if (values != null)
                AddRange(values);
        }

        public TArray(int capacity, T[] values)
            : base(capacity)
        {
            if (values != null)
                AddRange(values);
        }

        /// <summary>
        /// Creates length fresh T instances in stream order, and each one reads exactly one item
        /// from the reader if it implements ICalrivoTypeSerialize; other elements stay
        /// default-constructed and consume no bytes. For example, a length of 3 reads three items,
        /// while 0 or a negative length returns null.
        /// </summary>
        protected static T[] UnArray(BinaryReader reader, int length)
        {
            ICalrivoTypeSerialize calrivoType = null;
            if (length > 0)
            {
                List<T> items = new List<T>();
                for (int i = 0; i < length; i++)
                {
                    T item = new T();
                    calrivoType = item as ICalrivoTypeSerialize;
                    if (calrivoType != null)
                        calrivoType.ParseBinaryStream(reader, 1);
                    items.Add(item);
                }

                return items.ToArray();
            }
            return null;
        }

        private ParsedStatus parsed;
        [System.ComponentModel.Browsable(false)]
        public ParsedStatus Parsed { get { return parsed; } protected set { parsed = value; } }

        [Browsable(false)]
        public bool ParsedOk
        {
            get
            {
                return Parsed == ParsedStatus.Complete;
            }
        }

        /// <summary>
        /// Items read here are appended, so any elements already in the list are kept ahead of
        /// them.
        /// </summary>
        public void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                TU32 tu32 = new TU32();
                tu32.ParseBinaryStream(reader, 1);
                // A zero count marks the parse Complete and leaves the list untouched, matching
                // the lone count that ToBinaryStream writes for an empty list.
                if (tu32 == 0)
                {
                    Parsed = ParsedStatus.Complete;
                    return;
                }

                // The TU32 count is converted implicitly to the int length that UnArray expects.
                T[] data = UnArray(reader, tu32);

                if (data != null && data.Length > 0)
                {
                    AddRange(data);
                }

                Parsed = ParsedStatus.Complete;

            }
            catch (Exception)
            {
                // The status is set to Failed before rethrowing, so callers see the original
                // exception and can still inspect Parsed afterwards.
                Parsed = ParsedStatus.Failed;
                throw;
            }

        }

        public void ToBinaryStream(BinaryWriter writer)
        {
            // The count is always written, even when it is zero, so the reader knows when to stop;
            // a two-element list writes 2 and then each element in list order.
            writer.Write((int)(TU32)Count);
            if (Count == 0) return;

            foreach (var item in this)
            {
                // This cast throws InvalidCastException if an element does not implement
                // ICalrivoTypeSerialize.
                ICalrivoTypeSerialize tts = (ICalrivoTypeSerialize)item;
                if (tts != null)
                    tts.ToBinaryStream(writer);
            }
        }

        #region operators & interface
        public override bool Equals(object obj)
        {
            TArray<T> Tarr = obj as TArray<T>;
            if (Tarr == null)
                return false;

            // Two lists are equal only when they hold equal elements, compared with T's default
            // equality, in the same order.
            return this.SequenceEqual(Tarr);
        }

        public static implicit operator T[](TArray<T> other)
        {
            if (other == null)
                return null;

            return other.ToArray();
        }

        public static implicit operator TArray<T>(T[] other)
        {
            if (other == null)
                return null;

            // The new list gets a capacity equal to the array length and copies the elements, so
            // later changes to either one do not affect the other.
            return new TArray<T>(other.Length, other);
        }

        public static bool operator ==(TArray<T> a, TArray<T> b)
        {
            // Two nulls compare equal, and a null compared with a non-null list is unequal.
            if ((object)a != null)
                return a.Equals(b);
            else
            {
              if ((object)b != null)
                return false;
              return true;
            }
        }

        public static bool operator !=(TArray<T> a, TArray<T> b)
        {

            if ((object)a != null)
                return !a.Equals(b);
            else
            {
                if ((object)b != null)
                    return true;
                return false;
            }
        }

        public static TArray<T> FromBinaryStream(System.IO.BinaryReader reader)
        {
            TArray<T> retVal;
            // Globals.UnPack fills retVal from the reader.
            Globals.UnPack(reader, out retVal);
            return retVal;
        }

        #region IEquatable<T> Members
        //
        // Summary:
        //     Indicates whether the current object is equal to another object of the same type.
        //
        // Parameters:
        //   other:
        //     An object to compare with this object.
        //
        // Returns:
        //     true if the current object is equal to the other parameter; otherwise, false.
        public bool Equals(TArray<T> other)
        {
            if ((object)other == null) return false;
            if ((object)this == (object)other) return true;
            return this.SequenceEqual(other);
        }
        #endregion

        static int classHashcode;
        //
        // Summary:
        //     Serves as a hash function for a particular type.
        //
        // Returns:
        //     A hash code for the current System.Object.
        public override int GetHashCode()
        {
            // The hash comes from the type's full name and is cached in a static field, which
            // exists once per closed generic type. As a result, every list of the same T, whatever
            // its contents, returns one value, which is consistent with Equals.
            if (classHashcode == 0)
                classHashcode = this.GetType().FullName.GetHashCode();
            return classHashcode;
        }
        #endregion
    }
}
namespace Brimeto.Types
{
    internal class Converter
    {
        internal class ArrayTU8
        {
            public static TU8[] FromByte(byte[] values)
            {
                // A null values argument throws when its Length is read; each byte is converted to
                // TU8 implicitly.
                TU8[] retval = new TU8[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    retval[i] = values[i];
                }

                return retval;
            }
        }
    }
}
