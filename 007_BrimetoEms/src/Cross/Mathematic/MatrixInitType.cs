namespace Brimeto.Ems.Cross.Mathematic
{
    /// <summary>
    /// Fill modes for a new matrix. Identity needs a square size, for example 2 by 2.
    /// </summary>
    [Code(Developers.Joshua)]
    public enum MatrixInitType : byte
    {
        /// <summary>
        /// A matrix with all elements being zero, for example, new MathNetMatrix( 2, 3, MatrixInitType.Zero ) 
        /// will create a matrix as follows,
        /// | 0 0 0 |
        /// | 0 0 0 |
        /// </summary>
        Zero,
        
        /// <summary>
        /// A matrix with all elements being one, for example, new MathNetMatrix(2, 3, MatrixInitType.Ones)
        /// will create a matrix as follows,
        /// | 1 1 1 |
        /// | 1 1 1 |
        /// </summary>
        Ones,
        
        /// <summary>
        /// An identify matrix, required to have the same number of rows and columns, 
        /// for example, new MathNetMatrix(2, 2, MatrixInitType.Identity) will create a matrix as follows,
        /// | 1 0 |
        /// | 0 1 |
        /// </summary>
        Identity,
        /// <summary>
        /// Another name for Zero.
        /// </summary>
        InitZero = Zero,
    }
}
