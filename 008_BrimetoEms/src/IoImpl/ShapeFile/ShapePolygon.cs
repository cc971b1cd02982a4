/*
 * Represents a 2D shapefile polygon as parallel X and Y arrays plus part start indexes, one part
 * per ring. Reading copies points and parts from a native SHPObject. Building uses SetNumParts and
 * SetNumPoints, which reject fewer than 1 part or 4 points. Before CreateObject hands the arrays
 * to ShapeLib, CheckMultiPolygon splits the points into rings and calls CheckPolygon on each. The
 * ring-closure test is virtual, so the M and Z subclasses add their own values to it.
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
    class ShapePolygon : Shape, IShapePolygon
    {
        #region member value

        protected double[] _xCoord;
        protected double[] _yCoord;
        protected PartType[] _partTypes;
        protected int[] _parts;

        #endregion

        #region constructors

        public ShapePolygon(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj,
            List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            // NumPoints and NumParts read the counts the base constructor left in Vertices and
            // NParts. No closure check runs when reading.
            _xCoord = new double[NumPoints];
            _yCoord = new double[NumPoints];
            Marshal.Copy(shpObj.padfX, _xCoord, 0, NumPoints);
            Marshal.Copy(shpObj.padfY, _yCoord, 0, NumPoints);
            _parts = new int[NumParts];
            Marshal.Copy(shpObj.paPartStart, _parts, 0, NumParts);
        }

        /// <summary>
        /// No arrays are allocated here; SetNumPoints and SetNumParts must run before X, Y or
        /// SetPart are used.
        /// </summary>
        public ShapePolygon(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            Type = ShapeType.Polygon;
        }
        #endregion

        #region IShapePolygon Members

        /// <summary>
        /// get count of parts
        /// </summary>
        public int NumParts
        {
            get { return NParts; }
        }

        /// <summary>
        /// get count of points
        /// </summary>
        public int NumPoints
        {
            get { return Vertices; }
        }

        /// <summary>
        /// set count of parts
        /// </summary>
        /// <param name="num"></param>
        public virtual void SetNumParts(int num)
        {
            // Unlike the polyline version, a count below 1 throws instead of being ignored. A
            // valid count replaces the part array and drops earlier values.
            if (num < 1)
            {
                throw new ArgumentException("Polygon part num cannot less than 1");
            }
            NParts = num;
            _parts = new int[num];
        }

        /// <summary>
        /// set counts of points
        /// </summary>
        /// <param name="num"></param>
        public virtual void SetNumPoints(int num)
        {
            // Four is the smallest closed ring: three corners plus a repeat of the first. A valid
            // count replaces X and Y with zeroed arrays.
            if (num < 4)
            {
                throw new ArgumentException("Polygon point num cannot less than 4");
            }
            Vertices = num;
            _xCoord = new double[num];
            _yCoord = new double[num];
        }

        /// <summary>
        /// get or set bounding box
        /// </summary>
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

        /// <summary>
        /// get x coord
        /// </summary>
        public double[] X
        {
            get
            {
                return _xCoord;
            }
        }

        /// <summary>
        /// get y coord
        /// </summary>
        public double[] Y
        {
            get
            {
                return _yCoord;
            }
        }

        /// <summary>
        /// The rules match the polyline: each value is the index in X and Y where a ring starts,
        /// ring 0 starts at 0, and starts must stay below NumPoints once points are sized.
        /// Ascending order is not checked.
        /// </summary>
        public void SetPart(int index, int value)
        {
            if (index < 0 || index >= NumParts)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (index == 0 && value != 0)
            {
                throw new ArgumentException("part[0] must be 0");
            }
            if (value < 0)
            {
                throw new ArgumentException("part value must be positive");
            }
            if (value >= NumPoints && NumPoints > 0)
            {
                throw new ArgumentException("part value must smaller than NumPoints");
            }
            _parts[index] = value;
        }

        public int GetPart(int index)
        {
            if (index < 0 || index >= NumParts)
            {
                throw new ArgumentOutOfRangeException();
            }
            return _parts[index];
        }

        #endregion	
	
        #region utility

        /// <summary>
        /// A ring occupies indexes start to end - 1, so it is closed when its first and last points
        /// have equal X and Y by ValueEqual.
        /// </summary>
        protected virtual bool CheckPolygonClose(int start, int end)
        {
            return ValueEqual(X[start], X[end - 1]) && ValueEqual(Y[start], Y[end - 1]);
        }

        /// <summary>
        /// Throws a plain Exception so the native object is never built from a ring that is too
        /// short or not closed.
        /// </summary>
        protected void CheckPolygon(int start, int end)
        {
            if (end - start < 4)
            {
                throw new Exception("Polygon point num cannot less than 4");
            }
            if (!CheckPolygonClose(start, end))
            {
                throw new Exception("Polygon's first point must be same as the last");
            }
        }

        /// <summary>
        /// With more than one part, each ring runs from its own start to the next part's start, and
        /// the last ring runs to NumPoints. For example, with 9 points and parts {0, 4}, the rings
        /// are [0, 4) and [4, 9). With one part or fewer, all points are checked as a single ring.
        /// </summary>
        protected void CheckMultiPolygon()
        {
            if (this.NParts > 1)
            {
                for (int i = 0; i < NParts; i++)
                {
                    if (i + 1 < NParts)
                    {
                        CheckPolygon(_parts[i], _parts[i + 1]);
                    }
                    else
                    {
                        CheckPolygon(_parts[i], NumPoints);
                    }
                }
            }
            else
            {
                CheckPolygon(0, NumPoints);
            }
        }

        #endregion

        #region overriding

        /// <summary>
        /// check whether polygon first point equals to the last point
        /// </summary>
        /// <returns></returns>
        internal override IntPtr CreateObject()
        {
            // The rings are checked first, so invalid geometry throws before ShapeLib is called.
            CheckMultiPolygon();
            return ShapeLib.SHPCreateObject((int)Type, Id, NParts,
                _parts,  null, Vertices,  _xCoord,
                _yCoord, null, null);
        }

        #endregion
    }
}
