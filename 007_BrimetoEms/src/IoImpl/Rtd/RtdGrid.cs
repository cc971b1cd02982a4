using Brimeto.Ems.Base;

using System.IO;
using System.Runtime.InteropServices;

namespace Brimeto.Ems.IoImpl.Rtd
{
	/// <summary>
	/// Sparse grid held as a singly linked list of rows kept in ascending rowNumber order, each row
	/// holding its own sorted list of column values. Min/max row indices stay -1 until the first
	/// value is added.
	/// </summary>
	public class RtdGrid
	{
		public int gridNumber;
		public int minRowIndex;
		public int maxRowIndex;
		public RtdRow head;

		public RtdGrid(int gridNumber)
		{
			head = null;
			Init();
			this.gridNumber = gridNumber;
		}

		private void Init()
		{
			gridNumber = 0;
			minRowIndex = -1;
			maxRowIndex = -1;
			head = null;
		}

		/// <summary>
		/// Rebuilds this grid from n by re-adding every value, so the copy gets its own row and
		/// value nodes and shares none with n. Copying onto itself is skipped, since Init would
		/// clear the source before it was read.
		/// </summary>
		public void CopyFrom(RtdGrid n)
		{
			if (this != n)
			{
				Init();
				gridNumber = n.gridNumber;
				minRowIndex = n.minRowIndex;
				maxRowIndex = n.maxRowIndex;
				for (RtdRow row = n.head; null != row; row = row.next)
				{
					for (RtdRowValue val = row.head; null != val; val = val.next)
					{
						AddValue(row.rowNumber, val.colNumber, val.value);
					}
				}
			}
		}

		public double GetValue(int row, int col)
		{
			RtdRow r = GetRow(row);
			if (null != r)
			{
				return r.GetValue(col);
			}
			return RtdUtils.MISSING_VALUE;
		}

		/// <summary>
		/// Keeps the row list sorted and free of duplicate row numbers, so GetRow can stop at the
		/// first row number not below the one sought. A value added at an existing row and column
		/// replaces the old one.
		/// </summary>
		public void AddValue(int row, int col, double value)
		{
			// -1 marks "no rows yet", so a real row index of -1 would be taken as empty and
			// replaced by the next row added.
			if (row < minRowIndex || -1 == minRowIndex)
			{
				minRowIndex = row;
			}
			if (row > maxRowIndex || -1 == maxRowIndex)
			{
				maxRowIndex = row;
			}

			if (null != head)
			{
				// A row below the current head becomes the new head, because the loop below only
				// inserts after an existing node.
				if (row < head.rowNumber)
				{
					RtdRow newRow = new RtdRow(row, head);
					newRow.AddValue(col, value);
					head = newRow;
				}
				else
				{
					bool added = false;
					RtdRow r = head;
					while (false == added)
					{
						if (row == r.rowNumber)
						{
							r.AddValue(col, value);
							added = true;
						}
						else if (null != r.next)
						{
							// Inserting before the first larger row number keeps the list
							// ascending; for example, adding row 5 between rows 3 and 8 links 3 ->
							// 5 -> 8.
							if (row < r.next.rowNumber)
							{
								RtdRow newRow = new RtdRow(row, r.next);
								newRow.AddValue(col, value);
								r.next = newRow;
								added = true;
							}
							else
							{
								r = r.next;
							}
						}
						else //last row
						{
							RtdRow newRow = new RtdRow(row, null);
							newRow.AddValue(col, value);
							r.next = newRow;
							added = true;
						}
					}
				}
			}
			else
			{
				head = new RtdRow(row, null);
				head.AddValue(col, value);
			}
		}

		public int GridNumber()
		{
			return gridNumber;
		}

		/// <summary>
		/// This routine processes the internal array data about the grid and 
		/// dumps it to the run time display file. The write is performed from
		/// the top down - which is the first cell to be displayed at by the
		/// dump routine. It works by accessing each row and requesting the
		/// RtdRow class to write out the row. If a problem is encountered
		/// causing the write process to not be able to complete, the routine
		/// returns false, otherwise it returns true when complete.
		/// </summary>
		/// <param name="file"></param>
		/// <returns></returns>
		public bool Write(FileStream file)
		{
			try
			{
				// Each row from min to max is visited; rows absent from the list write nothing, so
				// the file holds only rows that have data.
				for (int row = minRowIndex; row <= maxRowIndex; ++row)
				{
					if (!WriteRow(file, row))
					{
						return false;
					}
				}

				// An all-zero header record is written after the last row, apparently to end the
				// grid in the file; it has the same four-double layout as a row header.
				RTDGridRow gridRow = new RTDGridRow();
				gridRow.gridNumber = 0.0;
				gridRow.firstIndex = 0.0;
				gridRow.lastIndex = 0.0;
				gridRow.rowNumber = 0.0;

				byte[] buffer = ConvertRtdGridRowToBytes(gridRow);
				file.Write(buffer, 0, buffer.Length);

				return true;

			}
			catch (System.Exception exc)
			{
				var str = exc.ToString();
				return false;
			}
		}

		/// <summary>
		/// Packs the four fields as consecutive 8-byte doubles in field order, in the machine's
		/// byte order. The buffer is sized from the marshalled struct size, so the struct's layout
		/// must match these four doubles.
		/// </summary>
		private byte[] ConvertRtdGridRowToBytes(RTDGridRow gridRow)
		{
			int cursor = 0;
			byte[] buffer = new byte[Marshal.SizeOf(typeof(RTDGridRow))];

			byte[] temp = System.BitConverter.GetBytes(gridRow.gridNumber);
			System.Array.Copy(temp, 0, buffer, cursor, temp.Length);
			cursor += temp.Length;

			temp = System.BitConverter.GetBytes(gridRow.firstIndex);
			System.Array.Copy(temp, 0, buffer, cursor, temp.Length);
			cursor += temp.Length;

			temp = System.BitConverter.GetBytes(gridRow.lastIndex);
			System.Array.Copy(temp, 0, buffer, cursor, temp.Length);
			cursor += temp.Length;

			temp = System.BitConverter.GetBytes(gridRow.rowNumber);
			System.Array.Copy(temp, 0, buffer, cursor, temp.Length);
			cursor += temp.Length;

			return buffer;
		}

		/// <summary>
		/// This routine writes the specific row requested from the internal
		/// cross section array. The row data is packaged by the RtdRow class
		/// so the WriteRow routine only needs to write out the row header data
		/// and then request the row itself. If a problem is encountered the
		/// routine returns false, otherwise it returns true once the row has
		/// been written.
		/// </summary>
		/// <param name="file"></param>
		/// <param name="row"></param>
		/// <returns></returns>
		public bool WriteRow(FileStream file, int row)
		{
			// Record layout: four header doubles (grid, first column, last column, row), then one
			// double per column from first to last, including columns that were never set.
			try
			{
				int firstIndex = -1;
				int lastIndex = -1;

				RtdRow r = GetRow(row);
				if (null != r)
				{
					firstIndex = r.firstIndex;
					lastIndex = r.lastIndex;

					// A row node always gets a value when it is created, so -1 is only a guard
					// here.
					if (-1 == firstIndex)
					{
						return true; //no data
					}

					int cursor = 0;
					// For example, columns 3..7 give 7 - 3 + 5 = 9 doubles: 4 header values plus 5
					// column values.
					int count = lastIndex - firstIndex + 5; //gridnumber, firstcolnumber, lastcolnumber, rownumber
					double[] buffer = new double[count];

					// The 0.5 offset lets a reader truncate each index back to the exact integer
					// despite floating-point error; for example, row 12 is stored as 12.5.
					buffer[cursor++] = gridNumber + 0.5;
					buffer[cursor++] = firstIndex + 0.5;
					buffer[cursor++] = lastIndex + 0.5;
					buffer[cursor++] = row + 0.5;

					for (int i = firstIndex; i <= lastIndex; ++i)
					{
						double posiSouthNeg = r.GetValue(i);

						// Unset columns return MISSING_VALUE from GetValue; anything below
						// MISSING_LIMIT is written as RTD_BAD_VALUE so gaps share one marker value
						// in the file.
						if (posiSouthNeg < RtdUtils.MISSING_LIMIT)
						{
							posiSouthNeg = RtdUtils.RTD_BAD_VALUE;
						}

						buffer[cursor++] = posiSouthNeg;
					}//4 + (lastIndex - firstIndex+1 ) == count

					// 8 bytes per double; BlockCopy copies the raw doubles in the machine's byte
					// order.
					byte[] target = new byte[count * 8];
					System.Buffer.BlockCopy(buffer, 0, target, 0, target.Length);

					file.Write(target, 0, target.Length);
				}
				return true;
			}
			catch (System.Exception exc)
			{
				var str = exc.ToString();
				return false;
			}
		}

		/// <summary>
		/// Stops once the row numbers pass the one sought, which relies on the list being
		/// ascending. Returns null if the row is not present.
		/// </summary>
		public RtdRow GetRow(int row)
		{
			RtdRow r = head;
			for (; r != null && row > r.rowNumber; r = r.next) ;

			if (r != null && row == r.rowNumber)
			{
				return r;
			}
			return null;
		}
	}
}
