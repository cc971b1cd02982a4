/*
 * Adds one Z value per vertex to the measured polyline, kept parallel to X, Y and M. The
 * constructors, SetNumPoints and CreateObject each run the base behaviour first and then handle
 * the Z array, so all four arrays keep the same length.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Io.Shape;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    /// <summary>
    /// shape polyline class
    /// </summary>
    [Code(Developers.ZePing)]
    class ShapePolyLineZ : ShapePolyLineM, IShapePolyLineZ
    {
        #region member value

        protected double[] _zCoord;

        #endregion

        #region constructors

        public ShapePolyLineZ(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj,
            List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            // Runs after the base constructors have copied X, Y, parts and M, and uses the same
            // NumPoints length.
            _zCoord = new double[NumPoints];
            Marshal.Copy(shpObj.padfZ, _zCoord, 0, NumPoints);
        }

        public ShapePolyLineZ(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            Type = ShapeType.PolyLineZ;
        }

        #endregion

        #region IShapePolyline Members

        /// <summary>
        /// set counts of points
        /// </summary>
        /// <param name="num"></param>
        public override void SetNumPoints(int num)
        {
            // The base has already resized X, Y and M; Z is resized under the same guard so the
            // lengths stay equal.
            base.SetNumPoints(num);
            if (num > 0)
            {
                _zCoord = new double[num];
            }
        }
        #endregion

        #region IShapePolyLineZ Members

        public double BoundingBoxZMin
        {
            get { return BoxZMin; }
            set { BoxZMin = value; }
        }

        public double BoundingBoxZMax
        {
            get { return BoxZMax; }
            set { BoxZMax = value; }
        }

        public double[] Z { get { return _zCoord; } }        

        #endregion

        #region overriding

        internal override IntPtr CreateObject()
        {
            // Passes every per-vertex array, Z and M included, so ShapeLib gets full 3D measured
            // data.
            return ShapeLib.SHPCreateObject((int)Type, Id, NParts,
                 _parts, null, Vertices, _xCoord, 
                _yCoord, _zCoord, _measure);
        }

        #endregion
    }
}
