using System;
using Brimeto.Vce.Geometry;


namespace Brimeto.Geodetic.Math
{
	/// <summary>
	/// A matrix.
	/// </summary>
	/// <remarks>
	/// This is a base class for <code>Matrix</code> classes.
	/// </remarks>
	public abstract class Matrix
	{
		/// <summary>
		/// The number of rows in the matrix.
		/// </summary>
		public abstract int Rows {get;}

		/// <summary>
		/// The number of columns in the matrix.
		/// </summary>
		public abstract int Columns {get;}

		/// <summary>
		/// Gets the value at a particular row and column.
		/// </summary>
		/// <param name="row"> </param>
		/// <param name="column"> </param>
		/// <returns></returns>
		/// <remarks>
		/// Zero-based counting is used for rows and columns.  The first row 
		/// has a row number of zero.  The first column has a column number of zero.
		/// </remarks>
		public abstract double Get(int row, int column);

		/// <summary>
		/// Deep copies the matrix.
		/// </summary>
		/// <returns></returns>
		public abstract object Clone();

		/// <summary>
		/// Multiply two matrices.
		/// </summary>
		/// <param name="m1">a matrix</param>
		/// <param name="m2">a matrix</param>
		/// <returns></returns>
		/// <exception cref="T:System.ArgumentException">if the dimensions of the matrices are violated
		/// or the matrices are incompatible for multiplication.</exception>
		public static Matrix operator *(Matrix m1, Matrix m2)
		{
			// The product of an r-by-n and an n-by-c matrix is r-by-c, so the inner sizes must
			// match.
			if (m1.Columns != m2.Rows) throw new ArgumentException();

			// The result starts filled with NaN, so each cell is zeroed before its sum is built.
			RectangularMatrix result = new RectangularMatrix(m1.Rows, m2.Columns);
			for (int r = 0; r < m1.Rows; r++)
				for (int c = 0; c < m2.Columns; c++)
				{
					result[r,c] = 0.0;
					// Each cell is the dot product of row r of m1 and column c of m2, so the cost
					// is Rows times Columns times the inner size.
					for (int e = 0; e < m1.Columns; e++)
						result[r,c] += m1.Get(r,e) * m2.Get(e,c);
				}
			return result;
		}

		/// <summary>
		/// Add two matrices.
		/// </summary>
		/// <param name="m1">a matrix</param>
		/// <param name="m2">a matrix</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentException">if the dimensions of the matrices are violated.</exception>
		public static Matrix operator +(Matrix m1, Matrix m2)
		{
			// Both dimensions must agree exactly, and no broadcasting is done.
			if (m1.Rows != m2.Rows || m1.Columns != m2.Columns)
				throw new ArgumentException();
			
			// The copy keeps m1 unchanged, so the operator always returns a new matrix.
			RectangularMatrix result = RectangularMatrix.Copy(m1);
			for (int r = 0; r < m1.Rows; r++)
				for (int c = 0; c < m1.Columns; c++)
					result[r,c] += m2.Get(r,c);
			
			return result;
		}

		/// <summary>
		/// Subtract two matrices.
		/// </summary>
		/// <param name="m1">a matrix</param>
		/// <param name="m2">a matrix</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentException">if the dimensions of the matrices are violated.</exception>
		public static Matrix operator -(Matrix m1, Matrix m2)
		{
			// Subtraction is built from scaling by -1 then addition, so it allocates two matrices,
			// and the size check is done by the addition.
			return m1 + -1.0 * m2;
		}

		/// <summary>
		/// Multiply a matrix by a scalar.
		/// </summary>
		/// <param name="m"></param>
		/// <param name="d"></param>
		/// <returns></returns>
		public static Matrix operator *(Matrix m, double d)
		{
			// Every product goes through RectangularMatrix.Copy, so a matrix with zero rows or
			// columns makes it throw ArgumentException.
			RectangularMatrix result = RectangularMatrix.Copy(m);
			for (int r = 0; r < m.Rows; r++)
				for (int c = 0; c < m.Columns; c++)
					result[r,c] *= d;
			
			return result;
		}

		/// <summary>
		/// Multiply a scalar by a matrix.
		/// </summary>
		/// <param name="d"></param>
		/// <param name="m"></param>
		/// <returns></returns>
		public static Matrix operator *(double d, Matrix m)
		{
			return m * d;
		}
  }
}
