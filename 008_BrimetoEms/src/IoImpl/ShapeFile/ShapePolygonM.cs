/*
 * Extends the 2D polygon with one measure value per vertex, kept parallel to X and Y. Reading,
 * resizing and CreateObject each run the base behaviour and then handle the measure array. The
 * ring-closure override also requires the first and last measures of a ring to be equal, and
 * CheckPolygon reaches it through virtual dispatch.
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
    class ShapePolygonM : ShapePolygon, IShapePolygonM
    {
        #region member value

        protected double[] _measure;

        #endregion

        #region constructors

        public ShapePolygonM(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj,
            List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            // Runs after the base has copied X, Y and parts, so NumPoints is already set.
            _measure = new double[NumPoints];
            Marshal.Copy(shpObj.padfM, _measure, 0, NumPoints);
        }

        public ShapePolygonM(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            Type = ShapeType.PolygonM;
        }
        #endregion

        #region IShapePolygon Members

        /// <summary>
        /// set counts of points
        /// </summary>
        /// <param name="num"></param>
        public override void SetNumPoints(int num)
        {
            // The base throws below 4, so when it returns num is at least 4 and M is always
            // reallocated to match X and Y.
            base.SetNumPoints(num);
            if (num > 0)
            {
                _measure = new double[num];
            }
        }

        #endregion

        #region IShapePolygonM Members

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

        /// <summary>
        /// The base CheckPolygon calls this override, so a measured ring counts as closed only if
        /// X, Y and M all match between its first point and the point at end - 1.
        /// </summary>
        protected override bool CheckPolygonClose(int start, int end)
        {
            return ValueEqual(X[start], X[end -1]) && 
                ValueEqual(Y[start], Y[end - 1]) && 
                ValueEqual(M[start], M[end - 1]);
        }

        /// <summary>
        /// check whether polygon first point equals to the last point
        /// </summary>
        /// <returns></returns>
        internal override IntPtr CreateObject()
        {
            // The rings are checked with the measure-aware closure test before ShapeLib is called;
            // measures are passed and Z is left null.
            CheckMultiPolygon();
            return ShapeLib.SHPCreateObject((int)Type, Id, NParts,
                _parts, null, Vertices, _xCoord, 
                _yCoord, null, _measure);
        }

        #endregion
    }
}
