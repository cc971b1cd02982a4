/*
 * Extends the multipoint shape with one measure per point, copied after the base class has filled
 * X and Y. CreateObject adds M to what it sends, while Z stays null.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Io.Shape;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Developers.HH)]
    internal class ShapeMultiPointM : ShapeMultiPoint, IShapeMultiPointM
    {
        protected double[] _measure;
        public ShapeMultiPointM(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            _measure = new double[NumPoints];
            System.Runtime.InteropServices.Marshal.Copy(shpObj.padfM, _measure, 0, this.NumPoints);
        }

        public ShapeMultiPointM(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            // Replaces the MultiPoint type set by the base constructor.
            Type = ShapeType.MultiPointM;
        }

        #region IShapeMultiPointM Members

        /// <summary>
        /// The base call sets Vertices and the X and Y arrays first. The measure array is resized
        /// only under the same positive-count rule, so all three arrays keep one length.
        /// </summary>
        public override void SetNumPoints(int num)
        {
            base.SetNumPoints(num);
            if (num > 0)
            {
                _measure = new double[num];
            }
        }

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

        /// <summary>
        /// Live array; it is null on a new instance until SetNumPoints runs.
        /// </summary>
        public double[] M
        {
            get { return _measure; }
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
