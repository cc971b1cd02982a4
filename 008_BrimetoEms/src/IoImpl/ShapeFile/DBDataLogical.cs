using System;
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.IoImpl.ShapeFile
{
    /// <summary>
    /// Holds one logical attribute value for a record field and writes it through the DBF logical
    /// writer.
    /// </summary>
    [Code(Developers.Richard)]
    class DBDataLogical : IDBData
    {
        private bool _data;

        public DBDataLogical(bool data)
        {
            _data = data;
        }

        public bool LogicData
        {
            get { return _data; }
        }

        /**
         Gets the type of data.
         
         @return The type of the data.
         */

        public DBFFieldType Type
        {
            get { return DBFFieldType.FTLogical; }
        }

        /**
         Gets the data.
         
         @return The data.
         */

        public object Data
        {
            get { return _data; }
        }

        /**
         Writes the data.
         
         @param dbf    The dbf.
         @param index  Zero-based index of the record.
         @param fieldIndex Zero-based index of the field.
         */

        public bool WriteData(IntPtr dbf, int index, int fieldIndex)
        {
            // The native call reports success as nonzero; any zero result maps to false here.
            return ShapeLib.DBFWriteLogicalAttribute(dbf, index, fieldIndex, _data) != 0;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "DBDataLogical({0})", _data);
        }

    }
}
