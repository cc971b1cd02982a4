/*
 * Represents a 2D shapefile polyline as parallel X and Y arrays plus an array of part start
 * indexes. One constructor copies points and parts out of a native SHPObject; the other starts an
 * empty shape whose arrays stay unallocated until SetNumPoints and SetNumParts are called. Callers
 * then fill X and Y in place through the returned arrays and set part starts with SetPart.
 * CreateObject hands these arrays to ShapeLib to build the native object. The M and Z subclasses
 * add arrays and extend SetNumPoints and CreateObject.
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
    class ShapePolyLine : Shape, IShapePolyLine
    {
        #region member value

        protected double[] _xCoord;
        protected double[] _yCoord;
        protected int[] _parts;

        #endregion

        #region constructors

        public ShapePolyLine(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj, 
            List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            // NumPoints and NumParts return the base's Vertices and NParts, so these copies rely
            // on the base constructor having filled those counts from shpObj.
            _xCoord = new double[NumPoints];
            _yCoord = new double[NumPoints];
            Marshal.Copy(shpObj.padfX, _xCoord, 0, NumPoints);
            Marshal.Copy(shpObj.padfY, _yCoord, 0, NumPoints);
            _parts = new int[NumParts];
            Marshal.Copy(shpObj.paPartStart, _parts, 0, NumParts);
        }

        /// <summary>
        /// No coordinate or part arrays are allocated here, so X, Y and the part methods only work
        /// after SetNumPoints and SetNumParts.
        /// </summary>
        public ShapePolyLine(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            Type = ShapeType.PolyLine;
        }
        #endregion

        #region IShapePolyline Members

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
            // A count of zero or less is ignored and leaves the old count and array in place. A
            // positive count replaces the array, so part values set earlier are lost.
            if (num > 0)
            {
                NParts = num;
                _parts = new int[num];
            }
        }

        /// <summary>
        /// set counts of points
        /// </summary>
        /// <param name="num"></param>
        public virtual void SetNumPoints(int num)
        {
            // Gives X and Y new zeroed arrays of the new length, so coordinates written earlier
            // are lost. Subclasses call this first and then resize their own arrays.
            if (num > 0)
            {
                Vertices = num;
                _xCoord = new double[num];
                _yCoord = new double[num];
            }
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
            // Returns the live array rather than a copy, which is how callers write coordinates
            // before CreateObject.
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
        /// A part value is the index in X and Y where that part begins. Part 0 must start at 0, and
        /// no start may reach NumPoints once points are sized. For example, with 5 points and 2
        /// parts, SetPart(1, 3) is accepted and SetPart(1, 5) throws. When NumPoints is still 0 the
        /// upper bound is skipped, so parts can be set before points. Ascending order between parts
        /// is not checked.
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

        /// <summary>
        /// Only the index range is checked. An unset entry returns 0.
        /// </summary>
        public int GetPart(int index)
        {
            if (index < 0 || index >= NumParts)
            {
                throw new ArgumentOutOfRangeException();
            }
            return _parts[index];
        }

        #endregion

        #region overriding

        internal override IntPtr CreateObject()
        {
            // Passes the part starts and null part types, with Vertices points taken from X and Y.
            // No Z or M arrays are passed.
            return ShapeLib.SHPCreateObject((int)Type, Id, NParts,
                _parts,  null, Vertices,  _xCoord, 
                _yCoord, null, null);
        }

        #endregion		
	
    }
}
