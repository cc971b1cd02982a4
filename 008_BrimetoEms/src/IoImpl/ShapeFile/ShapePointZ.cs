/*
 * Holds one shapefile point with a Z value added to the X, Y and measure of ShapePointM. One
 * constructor reads the point from a native record and the other starts an empty PointZ for
 * writing. CreateObject passes all four coordinate arrays to ShapeLib to build the native object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Io.Shape;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    /// <summary>
    /// shape point class
    /// </summary>
    [Code(Developers.ZePing)]
    class ShapePointZ : ShapePointM, IShapePointZ
    {
        #region member value

        protected double[] _zCoord = new double[1];

        #endregion

        #region constructors

        public ShapePointZ(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj,
            List<IDBData> meta)
            :base(dbfTypeBuilder, shpObj, meta)
        {
            // A point has exactly one vertex, so only one double is copied from the native Z
            // buffer into the one-slot array that the Z property reads and writes.
            Marshal.Copy(shpObj.padfZ, _zCoord, 0,1);
        }

        public ShapePointZ(IDBFieldTypes dbfTypeBuilder)
            :base(dbfTypeBuilder)
        {
            Type = ShapeType.PointZ;
        }
        
        #endregion

        #region IShapePoint Members
        
        /// <summary>
        /// get or set z coordinate
        /// </summary>
        public double Z 
        { 
            get { return _zCoord[0]; }
            set { _zCoord[0] = value; }
        }

        #endregion

        #region overriding

        internal override IntPtr CreateObject()
        {
            // Zero parts and null part arrays are passed because a point has no parts; Vertices is
            // the count ShapeLib reads from each coordinate array.
            return ShapeLib.SHPCreateObject((int)Type, Id, 0, 
                null, null, Vertices,
                _xCoord, _yCoord, _zCoord, _measure);
        }

        #endregion
		
    }
}
