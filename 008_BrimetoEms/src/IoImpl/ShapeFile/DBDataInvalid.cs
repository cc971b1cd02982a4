using System;
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    /// <summary>
    /// Stands for a field value with no usable type; writing it stores a NULL attribute rather than
    /// any data.
    /// </summary>
    [Code(Developers.Richard)]
    class DBDataInvalid : IDBData
    {
        public DBDataInvalid()
        {
        }

        /// <summary>
        /// Gets the type of data.
        /// </summary>
        /// <value>The type of the data.</value>

        /**
         Gets the type of data.
         
         @return The type of the data.
         */

        public DBFFieldType Type
        {
            get { return DBFFieldType.FTInvalid; }
        }

        /**
         * <summary>
         * Gets the data.
         * </summary>
         * <value>The data.</value>
         */

        /**
         Gets the data.
         
         @return The data.
         */

        public object Data
        {
            // Data is always null, so callers reading Data must not assume a value exists for this
            // type.
            get { return null; }
        }

        /** 
         * <summary>
         * Writes the data.
         * </summary>
         * <param name="dbf">The dbf.</param>
         * <param name="index">Index of the record.</param>
         * <param name="fieldIndex">Index of the field.</param>
         */

        public bool WriteData(IntPtr dbf, int index, int fieldIndex)
        {
            // Writes a NULL marker regardless of the field's declared type, so it fits any column.
            return ShapeLib.DBFWriteNULLAttribute(dbf, index, fieldIndex) != 0;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "DBDataInvalid");
        }
    }
}
