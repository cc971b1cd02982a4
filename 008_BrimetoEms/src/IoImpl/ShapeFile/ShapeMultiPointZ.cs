/*
 * Adds a Z value per point on top of the measured multipoint. The constructor chain copies X and
 * Y, then M, then Z from the native object, and CreateObject passes all four arrays.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Io.Shape;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Developers.HH)]
    internal class ShapeMultiPointZ : ShapeMultiPointM, IShapeMultiPointZ
    {
        protected double[] _zCoord;
        public ShapeMultiPointZ(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            _zCoord = new double[NumPoints];
            System.Runtime.InteropServices.Marshal.Copy(shpObj.padfZ, _zCoord, 0, this.NumPoints);
        }

        public ShapeMultiPointZ(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            // The constructor chain sets MultiPoint, then MultiPointM, and this last assignment
            // wins.
            Type = ShapeType.MultiPointZ;
        }

        #region IShapeMultiPointZ Members
        /// <summary>
        /// The call resolves through the chain, so X, Y and M are resized before Z. A count of zero
        /// or less changes none of them.
        /// </summary>
        public override void SetNumPoints(int num)
        {
            base.SetNumPoints(num);
            if (num > 0)
            {
                _zCoord = new double[num];
            }
        }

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

        public double[] Z
        {
            get { return _zCoord; }
        }
        #endregion

        #region Shape Members
        /// <summary>
        /// Overrides the M version so the Z array is sent as well.
        /// </summary>
        internal override System.IntPtr CreateObject()
        {
            return ShapeLib.SHPCreateObject(Type, Id, 0, null, null, Vertices, _xCoord, _yCoord, _zCoord, _measure);
        }
        #endregion
    }
}
