/*
 * Adds one Z value per vertex to the measured polygon, kept parallel to X, Y and M. Each
 * constructor, SetNumPoints and CreateObject runs the base behaviour first and then handles Z.
 * Closure checking also compares Z, so a ring counts as closed only when its first and last points
 * match in all four values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Io.Shape;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    /// <summary>
    /// shape polygon class
    /// </summary>
    [Code(Developers.ZePing)]
    class ShapePolygonZ : ShapePolygonM, IShapePolygonZ
    {
        #region member value

        protected double[] _zCoord;

        #endregion

        #region constructors

        public ShapePolygonZ(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj,
            List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            // Runs after X, Y, parts and M have been copied, so Z gets the same NumPoints length.
            _zCoord = new double[NumPoints];
            Marshal.Copy(shpObj.padfZ, _zCoord, 0, NumPoints);
        }

        public ShapePolygonZ(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            Type = ShapeType.PolygonZ;
        }
        #endregion

        #region IShapePolygon Members

        /// <summary>
        /// set counts of points
        /// </summary>
        /// <param name="num"></param>
        public override void SetNumPoints(int num)
        {
            // The base chain has already checked for at least 4 points and resized X, Y and M; Z
            // follows, so all four lengths match.
            base.SetNumPoints(num);
            if (num > 0)
            {
                _zCoord = new double[num];
            }
        }

        #endregion

        #region IShapePolygonZ Members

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

        /// <summary>
        /// Overrides the M version rather than chaining to it, so all four comparisons are repeated
        /// here. CheckPolygon reaches this through virtual dispatch.
        /// </summary>
        protected override bool CheckPolygonClose(int start, int end)
        {
            return ValueEqual(X[start], X[end - 1]) &&
                ValueEqual(Y[start], Y[end - 1]) && 
                ValueEqual(M[start], M[end - 1]) &&
                ValueEqual(Z[start], Z[end - 1]);
        }

        /// <summary>
        /// check whether polygon first point equals to the last point
        /// </summary>
        /// <returns></returns>
        internal override IntPtr CreateObject()
        {
            // The rings are checked with X, Y, M and Z closure first, then every per-vertex array
            // is passed to ShapeLib.
            CheckMultiPolygon();
            return ShapeLib.SHPCreateObject((int)Type, Id, NParts,
                _parts, null, Vertices, _xCoord, 
                _yCoord, _zCoord, _measure);
        }

        #endregion
    }
}
