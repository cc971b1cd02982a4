/*
 * Extends the 2D polyline with one measure value per vertex, kept in an array parallel to X and Y.
 * Reading copies the measures after the base has copied points and parts, and resizing reallocates
 * M together with X and Y. CreateObject adds the measure array to what the base passes to
 * ShapeLib.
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
    class ShapePolyLineM : ShapePolyLine, IShapePolyLineM
    {
        #region member value

        protected double[] _measure;

        #endregion

        #region constructors

        public ShapePolyLineM(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj,
            List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            // The base constructor has already set NumPoints, so M is given the same length as X
            // and Y.
            _measure = new double[NumPoints];
            Marshal.Copy(shpObj.padfM, _measure, 0, NumPoints);
        }

        public ShapePolyLineM(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            Type = ShapeType.PolyLineM;
        }
        #endregion

        #region IShapePolyline Members

        /// <summary>
        /// set counts of points
        /// </summary>
        /// <param name="num"></param>
        public override void SetNumPoints(int num)
        {
            // The base resizes X and Y first. The same num > 0 guard means M is reallocated in
            // exactly the cases X and Y are, which keeps all three the same length.
            base.SetNumPoints(num);
            if (num > 0)
            {
                _measure = new double[num];
            }
        }

        #endregion

        #region IShapePolyLineM Members

        public double BoundingBoxMMin
        {
            get { return BoxMMin; }
            set { BoxMMin = value; }
        }

        public double BoundingBoxMMax
        {
            get { return BoxMMax; }
            set { BoxMMax = value; }
        }

        public double[] M
        {
            get
            {
                return _measure;
            }
        }

        #endregion

        #region overriding

        internal override IntPtr CreateObject()
        {
            // Same as the base call, but the measure array is also passed; Z is still null.
            return ShapeLib.SHPCreateObject((int)Type, Id, NParts,
                 _parts, null, Vertices, _xCoord,
                _yCoord, null, _measure);
        }

        #endregion
    }
}
