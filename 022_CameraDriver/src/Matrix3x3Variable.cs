/*
 * Stores a 3x3 grid of TD32 values as one variable with a fixed identifier, each cell named by row
 * and then column. The default constructor gives the identity matrix, and the nine-argument
 * constructor takes the cells row by row. ToBinaryStream writes the cells in that same row-major
 * order. Equals compares every cell for objects of exactly this type and stops at the first
 * mismatch, and the == and != operators settle the null cases before deferring to Equals.
 */
using System;
using System.Runtime.CompilerServices;

namespace CameraDriver
{
    [Brimeto.Types.Variable]
    internal partial class Matrix3x3Variable : Brimeto.Types.Devices.VariableType
    {
        private Brimeto.Types.TD32 _Cell11;

        private Brimeto.Types.TD32 _Cell12;

        private Brimeto.Types.TD32 _Cell13;

        private Brimeto.Types.TD32 _Cell21;

        private Brimeto.Types.TD32 _Cell22;

        private Brimeto.Types.TD32 _Cell23;

        private Brimeto.Types.TD32 _Cell31;

        private Brimeto.Types.TD32 _Cell32;

        private Brimeto.Types.TD32 _Cell33;

        public const ushort VariableIdValue = 6979;

        /// <summary>
        /// Builds the identity matrix: 1 at cells 11, 22 and 33 and 0 in the other six, so a
        /// default object maps any vector to itself.
        /// </summary>
        public Matrix3x3Variable()
        {
            this._Cell11 = new Brimeto.Types.TD32(1f);
            this._Cell12 = new Brimeto.Types.TD32(0f);
            this._Cell13 = new Brimeto.Types.TD32(0f);
            this._Cell21 = new Brimeto.Types.TD32(0f);
            this._Cell22 = new Brimeto.Types.TD32(1f);
            this._Cell23 = new Brimeto.Types.TD32(0f);
            this._Cell31 = new Brimeto.Types.TD32(0f);
            this._Cell32 = new Brimeto.Types.TD32(0f);
            this._Cell33 = new Brimeto.Types.TD32(1f);
        }

        /// <summary>
        /// Arguments go in row-major order: a11, a12, a13 fill the first row, a21 to a23 the
        /// second, and a31 to a33 the third; swapping two arguments transposes or scrambles the
        /// stored matrix with no error.
        /// </summary>
        public Matrix3x3Variable(Brimeto.Types.TD32 a11, Brimeto.Types.TD32 a12, Brimeto.Types.TD32 a13, Brimeto.Types.TD32 a21, Brimeto.Types.TD32 a22, Brimeto.Types.TD32 a23, Brimeto.Types.TD32 a31, Brimeto.Types.TD32 a32, Brimeto.Types.TD32 a33)
        {
            this._Cell11 = a11;
            this._Cell12 = a12;
            this._Cell13 = a13;
            this._Cell21 = a21;
            this._Cell22 = a22;
            this._Cell23 = a23;
            this._Cell31 = a31;
            this._Cell32 = a32;
            this._Cell33 = a33;
        }

        /// <summary>The _Cell11</summary>
        public Brimeto.Types.TD32 Cell11
        {
            // Each cell property reads or replaces one field directly; no check ties a cell to any
            // other, so the matrix can be changed one cell at a time.
            get
            {
                return this._Cell11;
            }
            set
            {
                this._Cell11 = value;
            }
        }

        /// <summary>The _Cell12</summary>
        public Brimeto.Types.TD32 Cell12
        {
            get
            {
                return this._Cell12;
            }
            set
            {
                this._Cell12 = value;
            }
        }

        /// <summary>The _Cell13</summary>
        public Brimeto.Types.TD32 Cell13
        {
            get
            {
                return this._Cell13;
            }
            set
            {
                this._Cell13 = value;
            }
        }

        /// <summary>The _Cell21</summary>
        public Brimeto.Types.TD32 Cell21
        {
            get
            {
                return this._Cell21;
            }
            set
            {
                this._Cell21 = value;
            }
        }

        /// <summary>The _Cell22</summary>
        public Brimeto.Types.TD32 Cell22
        {
            get
            {
                return this._Cell22;
            }
            set
            {
                this._Cell22 = value;
            }
        }

        /// <summary>The _Cell23</summary>
        public Brimeto.Types.TD32 Cell23
        {
            get
            {
                return this._Cell23;
            }
            set
            {
                this._Cell23 = value;
            }
        }

        /// <summary>The _Cell31</summary>
        public Brimeto.Types.TD32 Cell31
        {
            get
            {
                return this._Cell31;
            }
            set
            {
                this._Cell31 = value;
            }
        }

        /// <summary>The _Cell32</summary>
        public Brimeto.Types.TD32 Cell32
        {
            get
            {
                return this._Cell32;
            }
            set
            {
                this._Cell32 = value;
            }
        }

        /// <summary>The _Cell33</summary>
        public Brimeto.Types.TD32 Cell33
        {
            get
            {
                return this._Cell33;
            }
            set
            {
                this._Cell33 = value;
            }
        }

        /// <summary>
        /// Gets a value indicating the object's Variable ID
        /// </summary>
        public override ushort Variable_Id
        {
            get
            {
                // Must match VariableIdValue; the getter and the constant are separate literals
                // and do not update each other.
                return 6979;
            }
        }

        /// <summary>
        /// Gets a value indicating the object's Category/Subsystem
        /// </summary>
        public override ushort Category
        {
            get
            {
                // Reports category 1, the same value the array-pair variables use;
                // ColumnRowVariable reports 8.
                return 1;
            }
        }

        /// <summary>
        /// Gets a value indicating the object's Function Interface Id
        /// </summary>
        public override byte Func_InterfaceId
        {
            get
            {
                return 27;
            }
        }

        /// <summary>Override of Object.GetHashCode()</summary>
        public override int GetHashCode()
        {
            // Every matrix hashes to 0, so two matrices that Equals accepts always share a hash
            // code, even after cells change through the setters.
            return 0;
        }

        /// <summary>Override of Object.Equals(object)</summary>
        public override bool Equals(object obj)
        {
            // A null argument is never equal, and returning here keeps GetType from being called
            // on null.
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            // Only an exact type match compares cells; a subclass or any other type is judged by
            // the base class Equals.
            if (obj.GetType() != typeof(Matrix3x3Variable))
            {
                return base.Equals(obj);
            }
            Matrix3x3Variable other = (Matrix3x3Variable)obj;
            // Cells are checked row by row and the first mismatch returns false, so an identity
            // matrix compared with one whose Cell12 is 0.5 stops at the second check without
            // reading the rest.
            if (!this._Cell11.Equals(other._Cell11))
            {
                return false;
            }
            if (!this._Cell12.Equals(other._Cell12))
            {
                return false;
            }
            if (!this._Cell13.Equals(other._Cell13))
            {
                return false;
            }
            if (!this._Cell21.Equals(other._Cell21))
            {
                return false;
            }
            if (!this._Cell22.Equals(other._Cell22))
            {
                return false;
            }
            if (!this._Cell23.Equals(other._Cell23))
            {
                return false;
            }
            if (!this._Cell31.Equals(other._Cell31))
            {
                return false;
            }
            if (!this._Cell32.Equals(other._Cell32))
            {
                return false;
            }
            // The last cell decides the result only when all eight earlier cells matched; each
            // comparison uses TD32's own Equals.
            return this._Cell33.Equals(other._Cell33);
        }

        /// <summary>Equality operator</summary>
        public static bool operator ==(Matrix3x3Variable a, Matrix3x3Variable b)
        {
            // Holding a as object makes the null test a reference comparison rather than a
            // recursive call to this operator.
            object obj = a;
            bool result;
            if (obj != null)
            {
                if ((object)b == null)
                {
                    result = false;
                    return result;
                }
            }
            else
            {
                // With a null, the result is true only when b is null as well.
                result = (object)b == null;
                return result;
            }
            // Both operands are non-null here, so the answer comes from the cell-by-cell Equals.
            result = a.Equals(b);
            return result;
        }

        /// <summary>Inequality operator</summary>
        public static bool operator !=(Matrix3x3Variable a, Matrix3x3Variable b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Writes all nine cells through each TD32's own serializer, first row first and left to
        /// right within a row; a reader has to take them in this exact order to rebuild the same
        /// matrix.
        /// </summary>
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                // Row one goes first: Cell11, Cell12, Cell13, then rows two and three in the same
                // pattern.
                this._Cell11.ToBinaryStream(writer);
                this._Cell12.ToBinaryStream(writer);
                this._Cell13.ToBinaryStream(writer);
                this._Cell21.ToBinaryStream(writer);
                this._Cell22.ToBinaryStream(writer);
                this._Cell23.ToBinaryStream(writer);
                this._Cell31.ToBinaryStream(writer);
                this._Cell32.ToBinaryStream(writer);
                this._Cell33.ToBinaryStream(writer);
            }
            catch
            {
                // The exception is rethrown unchanged; a failure partway leaves the earlier cells
                // already in the writer.
                throw;
            }
        }
    }
}
