using System;
using Brimeto.Vce.Geometry;


namespace Brimeto.Geodetic.Math
{
	/// <summary>
	/// A matrix.
	/// </summary>
	/// <remarks>
	/// This matrix class defines what how rectangular matrices (which may or may not be square) are
	/// composed.  Operations on matrices are also provided.
	/// </remarks>
	public partial class RectangularMatrix : Matrix
	{
		/// <summary>
		/// Indexed as row and column, so GetLength(0) gives the row count and GetLength(1) the
		/// column count.
		/// </summary>
		private double[,] _data;
		
		/// <summary>
		/// Leaves _data null, so Rows, Columns and the indexer are unusable until a derived class
		/// assigns storage.
		/// </summary>
		protected RectangularMatrix():base()
		{
			_data = null;
		}

		/// <param name="rows"></param>
		/// <param name="columns"></param>
		/// <exception cref="System.ArgumentException">if <paramref name="rows"/> or
		/// <paramref name="columns"/>&lt;= 0</exception>
		public RectangularMatrix(int rows, int columns):base()
		{
			if (rows < 1 || columns < 1) throw new ArgumentException();
			_data = new double[rows,columns];
			// Cells start as NaN rather than 0, so any cell never written stays visible in
			// results.
			SetAllElementsTo(Double.NaN);
		}

		/// <param name="from"></param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentException">is thrown if <paramref name="from"/> 
		/// has a row or column count &lt;= 0</exception>
		public static RectangularMatrix Copy(Matrix from)
		{
			if (from.Rows < 1 || from.Columns < 1) throw new ArgumentException();

			// Copying element by element through Get lets any Matrix subclass be the source and
			// returns independent storage.
			RectangularMatrix to = new RectangularMatrix(from.Rows, from.Columns);
			for (int r = 0; r < from.Rows; r++)
				for (int c = 0; c < from.Columns; c++)
					to[r,c] = from.Get(r,c);
			return to; // it was really important to pass a new object 
						// instance.
		}
		
		public override int Rows { get {return _data.GetLength(0);}}
		
		public override int Columns { get {return _data.GetLength(1);}}			

		/// <param name="row"> </param>
		/// <param name="column"> </param>
		/// <returns></returns>
		public override double Get(int row, int column)
		{
			return this[row,column];
		}


		/// <summary>
		/// Sets or get the value at a particular row and column.
		/// </summary>
		/// <remarks>
		/// Zero-based counting is used for rows and columns.  The first row 
		/// has a row number of zero.  The first column has a column number of zero.
		/// If rows or columns exceed exception <code>IndexOutOfRangeException</code> is thrown.
		/// </remarks>
		public double this[int row, int column]
		{
			get
			{
				// These checks give IndexOutOfRangeException for bad indices with the same type
				// the array would throw.
				if (row < 0 || row >= Rows) throw new IndexOutOfRangeException();
				if (column < 0 || column >= Columns) throw new IndexOutOfRangeException();
				
				return _data[row,column];
			}
			
			set 
			{
				if (row < 0 || row >= Rows ) throw new IndexOutOfRangeException();
				if (column < 0 || column >= Columns) throw new IndexOutOfRangeException();

				_data[row,column] = value;
			}
		}

        public override object Clone()
        {
            return RectangularMatrix.Copy(this);
        }
    }
}
