/*
 * Keeps a native shape-file handle and a ShapeDB for the matching attribute table, so that
 * geometry and attributes are created, opened, closed and written together. Create and Open first
 * close anything already open, then set up the shape handle and the table; if the table step
 * fails, the shape handle is closed again. ReadObject pairs each marshalled geometry record with
 * the attribute row at the same index. WriteObject checks the shape's type and attributes, writes
 * the geometry and then appends the attribute row.
 */
using System;
using Brimeto.Ems.Io.Shape;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Developers.Richard)]
    class ShapeFile : DisposableObject, IShapeFile, IDisposable
    {
        #region fields and properties

        /// <summary>
        /// IntPtr.Zero means no file is open, and IsOpen tests exactly this.
        /// </summary>
        private IntPtr _shp = IntPtr.Zero;
        private ShapeDB _shapeDB = new ShapeDB();
        private const string TAG = "ShapeLib";
        private int _count;
        private ShapeType _shapeType;
        /// <summary>
        /// Indexes 0 to 3 hold X, Y, Z and M in that order. SHPGetInfo fills them on Open, and the
        /// BoundingBox properties read them.
        /// </summary>
        private double[] _boundsMin = new double[4];
        private double[] _boundsMax = new double[4];

        public IShapeDB DB
        {
            get { return _shapeDB; }
        }

        public bool IsDBOpen 
        {
            get { return DB.IsOpen; }
        }
        
        public bool IsOpen
        {
            get { return !_shp.Equals(IntPtr.Zero); }
        }

        /// <summary>
        /// The property is backed by _count so that Open can pass the field by ref to SHPGetInfo
        /// and WriteObject can increment it.
        /// </summary>
        public int Count { get { return _count; } private set { _count = value; } }

        public ShapeType ShapeType { get { return _shapeType; } private set { _shapeType = value; } }

        public double BoundingBoxXMin { get { return _boundsMin[0]; } }

        public double BoundingBoxYMin { get { return _boundsMin[1]; } }

        public double BoundingBoxZMin { get { return _boundsMin[2]; } }

        public double BoundingBoxMMin { get { return _boundsMin[3]; } }

        public double BoundingBoxXMax { get { return _boundsMax[0]; } }

        public double BoundingBoxYMax { get { return _boundsMax[1]; } }

        public double BoundingBoxZMax { get { return _boundsMax[2]; } }

        public double BoundingBoxMMax { get { return _boundsMax[3]; } }
        #endregion fields and properties

        public override string ToString()
        {
            return base.ToString() +
           string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    " Type={0} Count={1} BXMin={2} BYMin={3} BZMin={4} BMMin={5} BXMax={6} BYMax={7} BZMax={8} BMMax={9}",
                    ShapeType, Count, BoundingBoxXMin, BoundingBoxYMin, BoundingBoxZMin, BoundingBoxMMin,
                    BoundingBoxXMax, BoundingBoxYMax, BoundingBoxZMax, BoundingBoxMMax);
        }

        #region public methods
        public bool Create(String path, ShapeType type, IDBFieldTypes builder)
        {
            if (path == null || builder == null || builder.Count <= 0)
                return false;

            // Either handle may be open on its own, so both are checked.
            if (IsOpen || IsDBOpen)
                Close();

            _shp = ShapeLib.SHPCreate(path, type);
            if (ShapeLib.IsIntPtrNull(_shp))
            {
                return false;
            }

            ShapeType = type;

            // On failure, Close also releases the shape handle just created, so a half-created
            // pair is not left open.
            if (!DB.Create(path, builder))
            {
                Close();
                return false;
            }

            return true;
        }

        public bool Open(string path)
        {
            if (path == null)
                return false;

            if (IsOpen || IsDBOpen)
                Close();

            // "rb+" opens for reading and update, which lets WriteObject append to a file opened
            // here.
            _shp = ShapeLib.SHPOpen(path, "rb+");
            if (ShapeLib.IsIntPtrNull(_shp))
            {
                return false;
            }

            // Count and ShapeType come from the file header. Close later resets Count to 0 but
            // leaves the type and bounds as they were.
            ShapeLib.SHPGetInfo(_shp, ref _count, ref _shapeType, _boundsMin, _boundsMax);
            
            if (!DB.Open(path))
            {
                Close();
                return false;
            }
            
            return true;
        }

        public void Close()
        {
            if (IsOpen)
                ShapeLib.SHPClose(_shp);
			_shp = IntPtr.Zero;

            DB.Close();
            
            Count = 0;
        }

        /**
         Releases the unmanaged resources used by the Brimeto.Ems.IoImpl.ShapeFile.ShapeFile.
         */ 
        protected override void ReleaseUnmanagedResources()
        {
            Close();
        }

        public IShape ReadObject(int index)
        {
            if (!IsOpen)
                return null;

            if (index < 0 || index >= Count)
                return null;

            var shpObj = ShapeLib.SHPReadObject(_shp, index);
            if (ShapeLib.IsIntPtrNull(shpObj))
                return null;

            var unMngObj = new ShapeLib.SHPObject();
            // The native record is copied into a managed SHPObject, so the native one can be
            // destroyed right after CreateShape.
            System.Runtime.InteropServices.Marshal.PtrToStructure(shpObj, unMngObj);

            // DB.ReadObjectData returns null when the table is closed or the index is past its
            // record count; the shape then gets empty MetaData.
            var ret = ShapeBuilder.CreateShape(DB.DBFTypes, unMngObj, DB.ReadObjectData(index));
            ShapeLib.SHPDestroyObject(shpObj);
            return ret;
        }

        public int WriteObject(IShape s)
        {
            // A NullShape may go into a file of any type; any other type mismatch throws
            // ArgumentException.
            if (s.Type != ShapeType && s.Type != ShapeType.NullShape)
                throw new ArgumentException();

            // Only this assembly's Shape subclasses have the internal CreateObject, so other
            // IShape implementations give -1.
            var shape = s as Shape;
            if (shape == null)
                return -1;

            var ptr = shape.CreateObject();
            if (ptr == IntPtr.Zero)
                return -1;
            
            // The attributes are checked before the geometry is written, so a shape rejected here
            // adds nothing to either file.
            if (!_shapeDB.WriteObjectDataTest(s))
            	return -1;
            
            // A negative result means the write failed, and then no attribute row is added and
            // Count stays the same.
            var ret = ShapeLib.SHPWriteObject(_shp, -1, ptr);
            
            ShapeLib.SHPDestroyObject(ptr);
            
            if (ret >= 0)
            {
                // The row goes in at the table's current RecordCount, which keeps rows and
                // geometry records aligned. If a field write fails it throws, after the geometry
                // record has already been stored.
                _shapeDB.WriteObjectDataWithoutTest(s);
                _count ++;
            }
            
            return ret;
        }
        #endregion public methods
    }
}
