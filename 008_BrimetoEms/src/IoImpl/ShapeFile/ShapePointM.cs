/*
 * Adds one measure to the point shape. The measure is kept in a one-element array so CreateObject
 * can pass it as the M array beside X and Y, with Z left null.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Io.Shape;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Developers.HH)]
    internal class ShapePointM : ShapePoint, IShapePointM
    {
        protected double[] _measure = new double[1];
        public ShapePointM(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            // Runs after the base has copied X and Y, and reads one measure value.
            System.Runtime.InteropServices.Marshal.Copy(shpObj.padfM, _measure, 0, 1);
        }

        public ShapePointM(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            // Replaces the Point type the base constructor set, while Vertices stays 1 from that
            // constructor.
            Type = ShapeType.PointM;
        }
        #region IShapePointM Members

        public double M
        {
            get { return _measure[0]; }
            set { _measure[0] = value; }
        }

        #endregion

        #region Shape Members
        internal override System.IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, 0, null, null, Vertices, _xCoord, _yCoord, null, _measure);
        }

        #endregion
    }
}
