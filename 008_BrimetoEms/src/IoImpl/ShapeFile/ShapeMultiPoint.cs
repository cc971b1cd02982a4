/*
 * Holds a multipoint shape as X and Y arrays. They are either filled from a native shape object by
 * copying NumPoints values each, or allocated empty by SetNumPoints on a new instance.
 * CreateObject passes them back to the native library with a part count of 0 and null part, Z and
 * M arrays.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Io.Shape;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Developers.HH)]
    internal class ShapeMultiPoint : Shape, IShapeMultiPoint
    {
        /// <summary>
        /// These coordinate arrays are shared with the M and Z subclasses, whose overrides of
        /// SetNumPoints and CreateObject extend them.
        /// </summary>
        protected double[] _xCoord;
        protected double[] _yCoord;
        public ShapeMultiPoint(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            _xCoord = new double[NumPoints];
            _yCoord = new double[NumPoints];
            System.Runtime.InteropServices.Marshal.Copy(shpObj.padfX, _xCoord, 0, this.NumPoints);
            System.Runtime.InteropServices.Marshal.Copy(shpObj.padfY, _yCoord, 0, this.NumPoints);
        }

        public ShapeMultiPoint(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            // Subclasses call this constructor and then overwrite Type with their own value.
            Type = ShapeType.MultiPoint;
        }

        #region IShapeMultiPoint Members

        public int NumPoints
        {
            get { return Vertices; }
        }

        /// <summary>
        /// This method is virtual so subclasses can allocate their extra arrays after it runs. A
        /// count of zero or less changes nothing, and a positive count replaces both arrays with
        /// zeroed ones.
        /// </summary>
        public virtual void SetNumPoints(int num)
        {
            if (num > 0)
            {
                Vertices = num;
                _xCoord = new double[num];
                _yCoord = new double[num];
            }

        }
        /// <summary>
        /// Returns the live array, so callers set coordinates by writing into it after
        /// SetNumPoints.
        /// </summary>
        public double[] X
        {
            get { return _xCoord; }
        }

        public double[] Y
        {
            get { return _yCoord; }
        }

        public double BoundingBoxXMin
        {
            get { return BoxXMin; }
            set { BoxXMin = value; }

        }

        public double BoundingBoxYMin
        {
            get { return BoxYMin; }
            set { BoxYMin = value; }
        }

        public double BoundingBoxXMax
        {
            get { return BoxXMax; }
            set { BoxXMax = value; }
        }

        public double BoundingBoxYMax
        {
            get { return BoxYMax; }
            set { BoxYMax = value; }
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
