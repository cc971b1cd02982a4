/*
 * Carries a column and row pair of TS16 values as a single variable with a fixed identifier and
 * its own category value. ToBinaryStream writes column then row, and ParseBinaryStream reads them
 * back in that order, so the two must change together. Equals compares both values for objects of
 * exactly this type, and the operators resolve nulls before deferring to Equals.
 */
using System;
using System.Runtime.CompilerServices;

namespace CameraDriver
{
    [Brimeto.Types.Variable]
    internal class ColumnRowVariable : Brimeto.Types.Devices.VariableType
    {
        private Brimeto.Types.TS16 _Object_Column;

        private Brimeto.Types.TS16 _Object_Row;

        public const ushort VariableIdValue = 6978;

        /// <summary>
        /// A default-built object starts with column 0 and row 0.
        /// </summary>
        public ColumnRowVariable()
        {
            this._Object_Column = new Brimeto.Types.TS16((short)0);
            this._Object_Row = new Brimeto.Types.TS16((short)0);
        }

        /// <summary>
        /// Keeps the given values as they are; no range check is made on either coordinate.
        /// </summary>
        public ColumnRowVariable(Brimeto.Types.TS16 column, Brimeto.Types.TS16 row)
        {
            this._Object_Column = column;
            this._Object_Row = row;
        }

        /// <summary>The _Object_Column</summary>
        public Brimeto.Types.TS16 Column
        {
            get
            {
                return this._Object_Column;
            }
            set
            {
                this._Object_Column = value;
            }
        }

        /// <summary>The _Object_Row</summary>
        public Brimeto.Types.TS16 Row
        {
            get
            {
                return this._Object_Row;
            }
            set
            {
                this._Object_Row = value;
            }
        }

        /// <summary>
        /// Gets a value indicating the object's Variable ID
        /// </summary>
        public override ushort Variable_Id
        {
            get
            {
                // Must stay equal to VariableIdValue, which is a separate literal.
                return 6978;
            }
        }

        /// <summary>
        /// Gets a value indicating the object's Category/Subsystem
        /// </summary>
        public override ushort Category
        {
            get
            {
                // This variable reports category 8, while the array-pair and matrix variables
                // report 1.
                return 8;
            }
        }

        /// <summary>
        /// Gets a value indicating the object's Function Interface Id
        /// </summary>
        public override byte Func_InterfaceId
        {
            get
            {
                return 27;
            }
        }

        /// <summary>Override of Object.GetHashCode()</summary>
        public override int GetHashCode()
        {
            // Returning 0 for every instance keeps equal objects on one hash code even after
            // Column or Row is reassigned.
            return 0;
        }

        /// <summary>Override of Object.Equals(object)</summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            bool result;
            // Only an exact type match compares coordinates; other types go to the base class
            // Equals.
            if (obj.GetType() == typeof(ColumnRowVariable))
            {
                ColumnRowVariable other = (ColumnRowVariable)obj;
                // The row is compared only after the columns match; for example column 3 row 5
                // against column 3 row 6 fails at the row check.
                if (!this._Object_Column.Equals(other._Object_Column))
                {
                    result = false;
                }
                else
                {
                    if (this._Object_Row.Equals(other._Object_Row))
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            else
            {
                result = base.Equals(obj);
            }
            return result;
        }

        /// <summary>Equality operator</summary>
        public static bool operator ==(ColumnRowVariable a, ColumnRowVariable b)
        {
            // Holding a as object makes the null test a reference check instead of a recursive
            // call to this operator.
            object obj = a;
            bool result;
            if (obj != null)
            {
                if ((object)b == null)
                {
                    result = false;
                    return result;
                }
            }
            else
            {
                result = (object)b == null;
                return result;
            }
            // Both operands are non-null here, so Equals decides the result.
            result = a.Equals(b);
            return result;
        }

        /// <summary>Inequality operator</summary>
        public static bool operator !=(ColumnRowVariable a, ColumnRowVariable b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Writes column first, then row; ParseBinaryStream depends on this order.
        /// </summary>
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                this._Object_Column.ToBinaryStream(writer);
                this._Object_Row.ToBinaryStream(writer);
            }
            catch
            {
                // The exception is rethrown unchanged; if the row write fails, the column is
                // already in the writer.
                throw;
            }
        }

        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                // Reads into the fields through out parameters, in the same order ToBinaryStream
                // wrote them.
                Brimeto.Types.Globals.UnPack(reader, out this._Object_Column);
                Brimeto.Types.Globals.UnPack(reader, out this._Object_Row);
                // Set only after both values are read.
                base.Parsed = Brimeto.Types.ParsedStatus.Parsed;
            }
            catch
            {
                // Any failure is recorded in Parsed before the exception is rethrown; a failure on
                // the row read leaves the column field holding what was read first.
                base.Parsed = Brimeto.Types.ParsedStatus.ParseFailed;
                throw;
            }
        }
    }
}
