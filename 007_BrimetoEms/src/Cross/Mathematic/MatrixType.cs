namespace Brimeto.Ems.Cross.Mathematic
{
    /// <summary>
    /// Selects the matrix implementation. MathNetMatrix is 0, so it is the default.
    /// </summary>
    [Code(Developers.Peter | Developers.Joshua)]
    public enum MatrixType : byte
    {
        /// <summary>
        /// A matrix type that uses the Math.Net library.
        /// </summary>
        MathNetMatrix = 0,

        /// <summary>
        /// A matrix type that uses the simgle-threaded Survey matrix library.
        /// </summary>
        GeneralMatrix = 1,
        /// <summary>
        /// Other names the callers use for the Math.Net dense matrix.
        /// </summary>
        Dense = MathNetMatrix,
        Square = MathNetMatrix,
    }
}
