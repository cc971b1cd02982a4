/*
 * Wraps a Math.Net dense matrix behind IMatrix. Get, Set, SetElements and the SetZero methods
 * change the wrapped matrix in place. Add, Subtract, Multiply, Inverse, Transpose and Clone each
 * wrap a new result and leave this one unchanged. Operands from other IMatrix implementations are
 * copied into a Math.Net matrix first.
 */
namespace Brimeto.Ems.Cross.Mathematic
{
    using System;
    using MathNet.Numerics.LinearAlgebra;

    /// <summary>
    /// <see cref="IMatrix"/> over a Math.Net dense matrix.
    /// </summary>
    [Code(Developers.Joshua)]
    public class MathNetMatrix : IMatrix
    {
        private readonly Matrix<double> m;

        public MathNetMatrix(int rows, int cols, MatrixInitType initType = MatrixInitType.Zero)
        {
            switch (initType)
            {
                case MatrixInitType.Ones:
                    m = Matrix<double>.Build.Dense(rows, cols, 1.0);
                    break;
                case MatrixInitType.Identity:
                    // Identity needs rows equal to cols. Zero, and any value not listed, takes the
                    // default branch and gives an all-zero matrix.
                    if (rows != cols)
                        throw new ArgumentException("An identity matrix must be square.");
                    m = Matrix<double>.Build.DenseIdentity(rows);
                    break;
                default:
                    m = Matrix<double>.Build.Dense(rows, cols);
                    break;
            }
        }

        public MathNetMatrix(double[,] values)
        {
            m = Matrix<double>.Build.DenseOfArray(values);
        }

        /// <summary>
        /// Wraps the given matrix as is; it is passed only results of Math.Net operations and
        /// clones.
        /// </summary>
        private MathNetMatrix(Matrix<double> matrix)
        {
            m = matrix;
        }

        public bool IsEmpty { get { return m.RowCount == 0 || m.ColumnCount == 0; } }
        public bool IsSquare { get { return m.RowCount == m.ColumnCount; } }
        /// <summary>
        /// The &amp;&amp; order matters: Determinant is reached only for a square, non-empty
        /// matrix. The test is exact, so a tiny but non-zero determinant still counts as
        /// invertible.
        /// </summary>
        public bool Invertable { get { return IsSquare && !IsEmpty && m.Determinant() != 0; } }
        public int Rows { get { return m.RowCount; } }
        public int Cols { get { return m.ColumnCount; } }
        public int Elements { get { return m.RowCount * m.ColumnCount; } }
        /// <summary>
        /// Rank and Determinant are recomputed on every read.
        /// </summary>
        public int Rank { get { return m.Rank(); } }
        public double Determinant { get { return m.Determinant(); } }

        public double Get(int i, int j)
        {
            return m[i, j];
        }

        public void Set(int i, int j, double value)
        {
            m[i, j] = value;
        }

        public bool SetElements(double[] collection)
        {
            // A null or wrong-length array returns false and leaves the matrix unchanged.
            if (collection == null || collection.Length != Elements)
                return false;
            // Fills row by row: for a 2x3 matrix, element (1, 0) takes collection[1 * 3 + 0],
            // which is collection[3].
            for (int i = 0; i < m.RowCount; i++)
                for (int j = 0; j < m.ColumnCount; j++)
                    m[i, j] = collection[i * m.ColumnCount + j];
            return true;
        }

        public void SetZero()
        {
            m.Clear();
        }

        public void SetZeroRow(int row)
        {
            m.ClearRow(row);
        }

        public void SetZeroColumn(int column)
        {
            m.ClearColumn(column);
        }

        public IMatrix Clone()
        {
            return new MathNetMatrix(m.Clone());
        }

        /// <summary>
        /// Sizes are not checked here; mismatched operands are left to Math.Net.
        /// </summary>
        public IMatrix Add(IMatrix rhs)
        {
            return new MathNetMatrix(m + Of(rhs));
        }

        public IMatrix Subtract(IMatrix rhs)
        {
            return new MathNetMatrix(m - Of(rhs));
        }

        public IMatrix Multiply(IMatrix rhs)
        {
            return new MathNetMatrix(m * Of(rhs));
        }

        public IMatrix Add(double scalar)
        {
            return new MathNetMatrix(m + scalar);
        }

        public IMatrix Multiply(double scalar)
        {
            return new MathNetMatrix(m * scalar);
        }

        public IMatrix Inverse()
        {
            return new MathNetMatrix(m.Inverse());
        }

        public IMatrix Transpose()
        {
            return new MathNetMatrix(m.Transpose());
        }

        private static Matrix<double> Of(IMatrix matrix)
        {
            // A MathNetMatrix gives its inner matrix directly; the operators that call this only
            // read it.
            var other = matrix as MathNetMatrix;
            if (other != null)
                return other.m;
            // Any other IMatrix is copied element by element through Get.
            var copy = Matrix<double>.Build.Dense(matrix.Rows, matrix.Cols);
            for (int i = 0; i < matrix.Rows; i++)
                for (int j = 0; j < matrix.Cols; j++)
                    copy[i, j] = matrix.Get(i, j);
            return copy;
        }
    }
}
