namespace Brimeto.Ems.Cross.Mathematic
{
    /// <summary>
    /// IMatrix: This interface provides all basic algebraic computations for matrix object.
    /// Matrix elements samples are placed row by row, as follows:
    ///     *** A= 
    ///             da [0] = [ A_11 A_12 ... A_1n ]
    ///                      [ A_21 A_22 ... A_2n ]
    ///                      [   ... ... ... ...  ]
    ///                      [ A_m1 A_n2 ... A_mn ]
    ///                      
    ///     (2015-05-30) C# Interface version.
    /// </summary>
    [Code(Developers.Peter | Developers.Joshua, "2015-05-27, update some interfaces")]
    public interface IMatrix
    {
        /// <summary>
        /// Determine whether or not the rows and columns of the matrix are zero.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Determine whether or not the matrix is square.
        /// </summary>
        bool IsSquare { get; }

        /// <summary>
        /// Determine whether or not the matrix is positive definite.
        /// </summary>
        bool Invertable { get; }

        /// <summary>
        /// Retrieve the number of rows of the matrix.
        /// </summary>
        int Rows { get; }

        /// <summary>
        /// Retrieve the number of columns of the matrix.
        /// </summary>
        int Cols { get; }

        /// <summary>
        /// Retrieve the number of elements of the matrix.
        /// </summary>
        int Elements { get; }

        /// <summary>
        /// Retrieve the rank of the matrix.
        /// </summary>
        int Rank { get; }

        /// <summary>
        /// Retrieve the determinant of the matrix.
        /// </summary>
        double Determinant { get; }

        /// <summary>
        /// Return the value of the element at position (i, j).
        /// </summary>
        double Get(int i, int j);

        /// <summary>
        /// Set the value of the element at position (i, j).
        /// </summary>
        void Set(int i, int j, double value);

        /// <summary>
        /// Set all elements of the matrix against a collection of values.
        /// The number of values to be entered must be equal to m*n.
        /// Return true for success.
        /// </summary>
        bool SetElements(double[] collection);

        /// <summary>
        /// Set all elements of the matrix to zero .
        /// </summary>
        void SetZero();

        /// <summary>
        /// Set all the elements of row i to zero .
        /// </summary>
        void SetZeroRow(int row);

        /// <summary>
        /// Set all the elements of column j to zero .
        /// </summary>
        void SetZeroColumn(int column);

        /// <summary>
        /// Return a copy of the matrix.
        /// </summary>
        IMatrix Clone();

        /// <summary>
        /// Return matrix representing sum of the matrix and another matrix (of the same size).
        /// </summary>
        IMatrix Add(IMatrix rhs);

        /// <summary>
        /// Return matrix representing difference of the matrix and another matrix (of the same size).
        /// </summary>
        IMatrix Subtract(IMatrix rhs);

        /// <summary>
        /// Return matrix representing product of the matrix and another matrix.
        /// </summary>
        IMatrix Multiply(IMatrix rhs);

        /// <summary>
        /// Return matrix representing sum of the matrix and a scalar value.
        /// </summary>
        IMatrix Add(double scalar);

        /// <summary>
        /// Return matrix representing product of the matrix and a scalar value.
        /// </summary>
        IMatrix Multiply(double scalar);

        /// <summary>
        /// Return matrix representing the inverse of the matrix.
        /// </summary>
        IMatrix Inverse();

        /// <summary>
        /// Return matrix representing the transpose of the matrix.
        /// </summary>
        IMatrix Transpose();
    }
}
