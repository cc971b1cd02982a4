/*
 * Holds a single point in one-element X and Y arrays, so CreateObject can pass them to the native
 * library as ordinary coordinate arrays.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Io.Shape;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Developers.HH)]
    internal class ShapePoint : Shape, IShapePoint
    {
        /// <summary>
        /// These arrays are allocated at construction, so the X and Y setters work on a new
        /// instance without any sizing call.
        /// </summary>
        protected double[] _xCoord = new double[1];
        protected double[] _yCoord = new double[1];

        public ShapePoint(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            // Copies exactly one value per axis, whatever count the record reports.
            System.Runtime.InteropServices.Marshal.Copy(shpObj.padfX, _xCoord, 0, 1);
            System.Runtime.InteropServices.Marshal.Copy(shpObj.padfY, _yCoord, 0, 1);
        }

        public ShapePoint(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            Type = ShapeType.Point;
            Vertices = 1;
        }
        #region IShapePoint Members

        public double X
        {
            get { return _xCoord[0]; }
            set { _xCoord[0] = value; }
        }

        public double Y
        {
            get { return _yCoord[0]; }
            set { _yCoord[0] = value; }
        }

        #endregion

        #region Shape Members

        internal override System.IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, 0, null, null, Vertices, _xCoord, _yCoord, null, null);
        }
        #endregion

    }
}
