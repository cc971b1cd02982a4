using System;
using System.Globalization;
using Brimeto.Ems.Io.Shape;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    /// <summary>
    /// Creates the attribute values of a record, one class per DBF field type.
    /// </summary>
    static class DBDataFactory
    {
        /// <summary>
        /// Converts the value to the field type; an invalid type gives the NULL value.
        /// </summary>
        public static IDBData CreateData(DBFFieldType type, object o)
        {
            switch (type)
            {
                case DBFFieldType.FTString:
                    return CreateDataString(Convert.ToString(o, CultureInfo.InvariantCulture));
                case DBFFieldType.FTInteger:
                    return CreateDataInteger(Convert.ToInt32(o, CultureInfo.InvariantCulture));
                case DBFFieldType.FTDouble:
                    return CreateDataDouble(Convert.ToDouble(o, CultureInfo.InvariantCulture));
                case DBFFieldType.FTLogical:
                    return CreateDataLogical(Convert.ToBoolean(o, CultureInfo.InvariantCulture));
                default:
                    return CreateDataInvalid();
            }
        }

        public static IDBData CreateDataString(string o)
        {
            return new DBDataString(o);
        }

        public static IDBData CreateDataInteger(int o)
        {
            return new DBDataInteger(o);
        }

        public static IDBData CreateDataDouble(double o)
        {
            return new DBDataDouble(o);
        }

        public static IDBData CreateDataLogical(bool o)
        {
            return new DBDataLogical(o);
        }

        public static IDBData CreateDataInvalid()
        {
            return new DBDataInvalid();
        }
    }

    /// <summary>
    /// Holds one string attribute value and writes it through the DBF string writer.
    /// </summary>
    class DBDataString : IDBData
    {
        private string _data;

        public DBDataString(string data)
        {
            _data = data;
        }

        public DBFFieldType Type
        {
            get { return DBFFieldType.FTString; }
        }

        public object Data
        {
            get { return _data; }
        }

        public bool WriteData(IntPtr dbf, int index, int fieldIndex)
        {
            return ShapeLib.DBFWriteStringAttribute(dbf, index, fieldIndex, _data) != 0;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "DBDataString({0})", _data);
        }
    }

    /// <summary>
    /// Holds one integer attribute value and writes it through the DBF integer writer.
    /// </summary>
    class DBDataInteger : IDBData
    {
        private int _data;

        public DBDataInteger(int data)
        {
            _data = data;
        }

        public DBFFieldType Type
        {
            get { return DBFFieldType.FTInteger; }
        }

        public object Data
        {
            get { return _data; }
        }

        public bool WriteData(IntPtr dbf, int index, int fieldIndex)
        {
            return ShapeLib.DBFWriteIntegerAttribute(dbf, index, fieldIndex, _data) != 0;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "DBDataInteger({0})", _data);
        }
    }

    /// <summary>
    /// Holds one double attribute value and writes it through the DBF double writer.
    /// </summary>
    class DBDataDouble : IDBData
    {
        private double _data;

        public DBDataDouble(double data)
        {
            _data = data;
        }

        public DBFFieldType Type
        {
            get { return DBFFieldType.FTDouble; }
        }

        public object Data
        {
            get { return _data; }
        }

        public bool WriteData(IntPtr dbf, int index, int fieldIndex)
        {
            return ShapeLib.DBFWriteDoubleAttribute(dbf, index, fieldIndex, _data) != 0;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "DBDataDouble({0})", _data);
        }
    }
}
