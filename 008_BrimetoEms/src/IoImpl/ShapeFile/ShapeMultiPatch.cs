/*
 * Wraps a multipatch shape record. It either copies the coordinates, measures, part start offsets
 * and part types out of a native shape object into managed arrays, or starts empty so a caller can
 * size it with SetNumPoints and SetNumParts and then fill it through X, Y, Z and the part setters.
 * The counts come from the base class's Vertices and NParts, and those counts also fix how many
 * values are copied. CreateObject hands all six arrays back to the native library to build a new
 * object, so sizes must be set before any values are written.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Io.Shape;

namespace Brimeto.Ems.IoImpl.ShapeFile
{
    [Code(Developers.HH)]
    internal class ShapeMultiPatch : Shape, IShapeMultiPatch
    {
        /// <summary>
        /// X, Y and Z return these same arrays, so writes through those properties change what
        /// CreateObject sends.
        /// </summary>
        protected double[] _xCoord;
        protected double[] _yCoord;
        protected double[] _measure;
        protected double[] _zCoord;
        /// <summary>
        /// _parts holds the index of each part's first vertex, and _partTypes holds the matching
        /// part type at the same index.
        /// </summary>
        protected int[] _parts;
        protected PartType[] _partTypes;

        public ShapeMultiPatch(IDBFieldTypes dbfTypeBuilder, ShapeLib.SHPObject shpObj, List<IDBData> meta)
            : base(dbfTypeBuilder, shpObj, meta)
        {
            _xCoord = new double[this.NumPoints];
            // Marshal.Copy reads NumPoints doubles from the native buffer, so it relies on the
            // base constructor having already set Vertices from the record.
            System.Runtime.InteropServices.Marshal.Copy(shpObj.padfX, _xCoord, 0, this.NumPoints);
            _yCoord = new double[NumPoints];
            System.Runtime.InteropServices.Marshal.Copy(shpObj.padfY, _yCoord, 0, this.NumPoints);
            _measure = new double[NumPoints];
            System.Runtime.InteropServices.Marshal.Copy(shpObj.padfM, _measure, 0, this.NumPoints);
            _zCoord = new double[NumPoints];
            System.Runtime.InteropServices.Marshal.Copy(shpObj.padfZ, _zCoord, 0, this.NumPoints);
            _parts = new int[NumParts];
            System.Runtime.InteropServices.Marshal.Copy(shpObj.paPartStart, _parts, 0, this.NumParts);
            _partTypes = new PartType[NumParts];
            // Marshal.Copy has no overload for enum arrays, so part types are copied as ints and
            // then cast one by one.
            int[] tempTypes = new int[NumParts];
            System.Runtime.InteropServices.Marshal.Copy(shpObj.paPartType, tempTypes, 0, this.NumParts);
            for (int idx = 0; idx < this.NumParts; ++idx)
                _partTypes[idx] = (PartType)tempTypes[idx];
        }

        public ShapeMultiPatch(IDBFieldTypes dbfTypeBuilder)
            : base(dbfTypeBuilder)
        {
            // On this path every array stays null until SetNumPoints and SetNumParts allocate it.
            Type = ShapeType.MultiPatch;
        }

        #region IShapeMultiPatch Members

        public int NumParts
        {
            get { return NParts; }
        }

        public int NumPoints
        {
            get { return Vertices; }
        }

        /// <summary>
        /// A count of zero or less is ignored and leaves the old arrays in place. A positive count
        /// replaces both part arrays with zeroed ones, dropping any parts already set.
        /// </summary>
        public void SetNumParts(int num)
        {
            if (num > 0)
            {
                NParts = num;
                _parts = new int[num];
                _partTypes = new PartType[num];
            }
        }

        /// <summary>
        /// A positive count allocates fresh zeroed X, Y, Z and M arrays, and existing part offsets
        /// are not rechecked against the new count.
        /// </summary>
        public void SetNumPoints(int num)
        {
            if (num > 0)
            {
                Vertices = num;
                _xCoord = new double[num];
                _yCoord = new double[num];
                _zCoord = new double[num];
                _measure = new double[num];
            }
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

        public double[] X
        {
            get { return _xCoord; }
        }

        public double[] Y
        {
            get { return _yCoord; }
        }

        public double[] Z
        {
            get { return _zCoord; }
        }

        /// <summary>
        /// Part 0 must start at 0, and every offset must be below NumPoints, though that upper
        /// check is skipped while NumPoints is 0. For example, with 10 points SetPart(1, 4) is
        /// stored, while SetPart(1, 10) and SetPart(0, 3) throw. Offsets are not checked to rise
        /// from one part to the next.
        /// </summary>
        public void SetPart(int index, int value)
        {
            if (index < 0 || index >= NumParts)
                throw new ArgumentOutOfRangeException();
            if (index == 0 && value != 0)
                throw new ArgumentException("part[0] must be 0");
            if (value < 0)
                throw new ArgumentException("part value must be positive");
            if (value >= NumPoints && NumPoints > 0)
                throw new ArgumentException("part value must smaller than NumPoints");
            _parts[index] = value;
        }

        public int GetPart(int index)
        {
            if (index < 0 || index >= NumParts)
                throw new ArgumentOutOfRangeException();
            return _parts[index];
        }

        public void SetPartType(int index, PartType type)
        {
            if (index < 0 || index >= NumParts)
                throw new ArgumentOutOfRangeException();
            _partTypes[index] = type;
        }

        public PartType GetPartType(int index)
        {
            if (index < 0 || index >= NumParts)
                throw new ArgumentOutOfRangeException();
            return _partTypes[index];
        }

        /// <summary>
        /// The checks match SetPart and all run before either array is written, so a rejected call
        /// changes neither the type nor the offset.
        /// </summary>
        public void SetPartTypeAndValue(int index, PartType type, int value)
        {
            if (index < 0 || index >= NumParts)
                throw new ArgumentOutOfRangeException();
            if (index == 0 && value != 0)
                throw new ArgumentException("part[0] must be 0");
            if (value < 0)
                throw new ArgumentException("part value must be positive");
            if (value >= NumPoints && NumPoints > 0)
                throw new ArgumentException("part value must smaller than NumPoints");
            _partTypes[index] = type;
            _parts[index] = value;
        }

        #endregion

        #region Shape Members

        internal override System.IntPtr CreateObject()
        {
            // Passes the shape's own arrays, with Vertices as the point count and NumParts as the
            // part count.
            return ShapeLib.SHPCreateObject(Type, Id, NumParts, _parts, _partTypes, Vertices, _xCoord, _yCoord, _zCoord, _measure);
        }
        #endregion

    }
}
