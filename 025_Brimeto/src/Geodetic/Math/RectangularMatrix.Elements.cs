namespace Brimeto.Geodetic.Math
{
	public partial class RectangularMatrix
	{
		/// <summary>
		/// Sets every cell of the matrix to the given value.
		/// </summary>
		public void SetAllElementsTo(double value)
		{
			for (int r = 0; r < Rows; r++)
				for (int c = 0; c < Columns; c++)
					_data[r,c] = value;
		}

		/// <summary>
		/// A new matrix with the rows and columns swapped; this matrix is left as it is.
		/// </summary>
		public RectangularMatrix Transposed
		{
			get
			{
				RectangularMatrix result = new RectangularMatrix(Columns, Rows);
				for (int r = 0; r < Rows; r++)
					for (int c = 0; c < Columns; c++)
						result[c,r] = this[r,c];
				return result;
			}
		}
	}
}
