using System;
using System.Collections.Generic;
using System.Text;
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    /// <summary>
    /// Wraps one native DBF handle and keeps the field layout and record count in step with it.
    /// </summary>
    [Code(Developers.Richard)]
    class ShapeDB : DisposableObject, IShapeDB, IDisposable
    {
        private IntPtr _dbf = IntPtr.Zero;
        private const string TAG = "ShapeLib";
        private IDBFieldTypes _dbfTypes = new DBFieldTypes();

        public int RecordCount { get; private set; }

        public int FieldCount { get { return DBFTypes.Count; } }

        public DBFFieldType GetFieldType(int index)
        {
            if (index < 0 || index >= DBFTypes.Count)
                throw new ArgumentException("index not in range");

            return DBFTypes.At(index).Type;
        }

        public string GetFieldName(int index)
        {
            if (index < 0 || index >= DBFTypes.Count)
                throw new ArgumentException("index not in range");

            return DBFTypes.At(index).Name;
        }

        public IDBFieldTypes DBFTypes { get { return _dbfTypes; } private set { _dbfTypes = value; } }

        public bool IsOpen
        {
            get { return !_dbf.Equals(IntPtr.Zero); }
        }

        /// <summary>
        /// Creates a new DBF file if not exist.
        /// </summary>
        /// <param name="path">The path to the DBF file.</param>
        /// <param name="dbfTypes">The DBF types and field definition layout.</param>
        /// <returns>true if succeeded, false otherwise.</returns>

        /**
         Creates the given path.
         
         @param path     Full pathname of the file.
         @param dbfTypes The dbf types.
         
         @return true if succeeded, false otherwise.
         */

        public bool Create(string path, IDBFieldTypes dbfTypes)
        {
            // An empty layout is refused because a DBF needs at least one field.
            if (path == null || dbfTypes == null || dbfTypes.Count <= 0)
                return false;

            // Reusing an instance closes the previous handle first so it is not leaked.
            if (IsOpen)
                Close();

            _dbf = ShapeLib.DBFCreate(path);
            if (ShapeLib.IsIntPtrNull(_dbf))
                return false;

            RecordCount = 0;
            DBFTypes.Clear();

            for (int i = 0; i < dbfTypes.Count; i++)
            {
                // A failed field add returns false with the handle still open; Close or disposal
                // releases it.
                if (ShapeLib.DBFAddField(_dbf, dbfTypes.At(i).Name, dbfTypes.At(i).Type, dbfTypes.At(i).Width, 
                	                     dbfTypes.At(i).Decimals) < 0)
                    return false;
                    
                DBFTypes.Add(dbfTypes.At(i).Type, dbfTypes.At(i).Name, dbfTypes.At(i).Width, dbfTypes.At(i).Decimals);
            }
        	
            return true;
        }

        /// <summary>
        /// Opens the specified DBF file if exists.
        /// </summary>
        /// <param name="path">The path to the DBF file.</param>
        /// <returns>true if succeeded, false otherwise.</returns>

        /**
         Opens the given path.
         
         @param path Full pathname of the file.
         
         @return true if it succeeds, false if it fails.
         */

        public bool Open(string path)
        {
            if (path == null)
                return false;

            if (IsOpen)
                Close();

            // Opens for reading and update, so records can be appended to an existing file.
            _dbf = ShapeLib.DBFOpen(path, "rb+");
            if (ShapeLib.IsIntPtrNull(_dbf))
                return false;

            // RecordCount is read once here and then advanced locally by each write, not
            // requeried.
            RecordCount = ShapeLib.DBFGetRecordCount(_dbf);

            var numVar = ShapeLib.DBFGetFieldCount(_dbf);
            DBFTypes.Clear();

            int fieldWidth = 0;
            int fieldDecimals = 0;
            for (int i = 0; i < numVar; i++)
            {
                // The name buffer holds 12 characters; DBF field names fit within this.
                StringBuilder sbField = new StringBuilder(12);
                DBFFieldType fieldType = ShapeLib.DBFGetFieldInfo(_dbf, i, sbField, ref fieldWidth, ref fieldDecimals);
                string name = sbField.ToString();

                DBFTypes.Add(fieldType, name, fieldWidth, fieldDecimals);
            }

            return true;
        }

        /// <summary>
        /// Closes the DBF file.
        /// </summary>

        /**
         Closes this object.
         */

        public void Close()
        {
            if (IsOpen)
                ShapeLib.DBFClose(_dbf);
            // The handle is reset even when already closed, so IsOpen is false afterwards.
            _dbf = IntPtr.Zero;

            DBFTypes.Clear();
        }

        /// <summary>
        /// Releases unmanaged resources.
        /// </summary>

        /**
         Releases the unmanaged resources used by the Brimeto.Ems.IoImpl.ShapeFile.ShapeDB.
         */

        protected override void ReleaseUnmanagedResources()
        {
            Close();
        }

        /// <summary>
        /// Tests if writting data is valid.
        /// </summary>
        /// <param name="s">The shape object.</param>

        /**
         Tests Write Object Data.
         
         @param s The IShape to process.
         
         @return true if it succeeds, false if it fails.
         */

        internal bool WriteObjectDataTest(IShape s)
        {
            if (s == null)
                return false;

            // Writing requires an open file whose layout equals the shape's layout field for
            // field.
            if (!IsOpen || DBFTypes.Count == 0 || !DBFTypes.Equals(s.DBFTypes))
                return false;

            if (!s.IsMetaDataOk())
                return false;

            return true;
        }

        /// <summary>
        /// Writes the data into database without testing whether it's valid.
        /// </summary>
        /// <param name="s">The shape object.</param>
        /// <returns>whether successfully write the data.</returns>

        /**
         Writes the object data without test.
         
         @exception Exception Thrown when an exception error condition occurs.
         
         @param s The IShape to process.
         
         @return true if it succeeds, false if it fails.
         */

        internal bool WriteObjectDataWithoutTest(IShape s)
        {
            for (int i = 0; i < DBFTypes.Count; i++)
            {
                // Each record is appended at index RecordCount; a failing field throws and leaves
                // RecordCount unchanged, though earlier fields of that record may already be
                // written.
                if (!s.MetaData[i].WriteData(_dbf, RecordCount, i))
                    throw new Exception(s.MetaData[i].ToString() + " Invalid value");
            }

            RecordCount++;

            return true;
        }
    
        /// <summary>
        /// Writes the specified shape.
        /// </summary>
        /// <param name="s">The shape object to write</param>

        /**
         Writes an object data.
         
         @param s The IShape to process.
         
         @return true if it succeeds, false if it fails.
         */

        public bool WriteObjectData(IShape s)
        {
            if (!WriteObjectDataTest(s))
                return false;

            return WriteObjectDataWithoutTest(s);
        }

        /// <summary>
        /// Reads the object data.
        /// </summary>
        /// <param name="index">Zero-based index of the record.</param>

        /**
         Reads an object data.
         
         @param index Zero-based index of the record.
         
         @return The list of IDBData.
         */

        public List<IDBData> ReadObjectData(int index)
        {
            if (!IsOpen)
                return null;

            // Only indices within the record count known to this instance are readable.
            if (index < 0 || index >= RecordCount)
                return null;

            var ret = new List<IDBData>();

            for (int i = 0; i < DBFTypes.Count; i++)
            {
                // Zero from the native check means the attribute is present; NULL attributes get a
                // typed default instead.
                if (ShapeLib.DBFIsAttributeNULL(_dbf, index, i) == 0)
                {
                    var fieldType = DBFTypes.At(i).Type;
                    switch (fieldType)
                    {
                        case DBFFieldType.FTString: { 
                            var v = ShapeLib.DBFReadStringAttribute(_dbf, index, i);
                            ret.Add(DBDataFactory.CreateDataString(v));
                        }
                        	break;
                        case DBFFieldType.FTDouble: { 
                            var v = ShapeLib.DBFReadDoubleAttribute(_dbf, index, i);
                            ret.Add(DBDataFactory.CreateDataDouble(v));
                        }
                        	break;
                        case DBFFieldType.FTLogical: { 
                            var v = ShapeLib.DBFReadLogicalAttribute(_dbf, index, i);
                            ret.Add(DBDataFactory.CreateDataLogical(v));
                        }
                        	break;
                        case DBFFieldType.FTInteger: { 
                            var v = ShapeLib.DBFReadIntegerAttribute(_dbf, index, i);
                            ret.Add(DBDataFactory.CreateDataInteger(v));
                        }
                        	break;
                        case DBFFieldType.FTInvalid: { 
                            ret.Add(GetDefaultDataWhenInvalid(i));
                        }
                            break;
                        default:
                            ret.Add(GetDefaultDataWhenInvalid(i));
                            break;
                    }
                }
                else
                {
                    ret.Add(GetDefaultDataWhenInvalid(i));
                }
            }

            return ret;
        }

        /// <summary>
        /// Defaults by field type: empty string, 0.0, false or 0; invalid and unknown types yield
        /// an empty string, so every record list keeps one entry per field.
        /// </summary>
        private IDBData GetDefaultDataWhenInvalid(int field)
        {
            var fieldType = DBFTypes.At(field).Type;
            switch (fieldType)
            {
                case DBFFieldType.FTString:
                    return DBDataFactory.CreateDataString("");
                case DBFFieldType.FTDouble:
                    return DBDataFactory.CreateDataDouble(0.0);
                case DBFFieldType.FTLogical:
                    return DBDataFactory.CreateDataLogical(false);
                case DBFFieldType.FTInteger:
                    return DBDataFactory.CreateDataInteger(0);
                case DBFFieldType.FTInvalid:
                    return DBDataFactory.CreateDataString("");
                default:
                    return DBDataFactory.CreateDataString("");
            }
        }
    }
}
