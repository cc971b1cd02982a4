/*
 * One row of a sparse grid, linked to the following row through next, holding cells as RtdRowValue
 * nodes in ascending column order; firstIndex and lastIndex track the lowest and highest column
 * added, with -1 meaning none yet.
 */
using Brimeto.Ems.Base;

namespace Brimeto.Ems.IoImpl.Rtd
{
	public class RtdRow
	{
		public int firstIndex;
		public int lastIndex;
		public int rowNumber;

		public RtdRow next;
		public RtdRowValue head;

		public RtdRow(int row, RtdRow next)
		{
			rowNumber = row;
			this.next = next;
			firstIndex = -1;
			lastIndex = -1;
			head = null;
		}

		/// <summary>
		/// Keeps the list sorted by inserting before the first larger column, at the head or the
		/// tail as needed; a repeated column overwrites its value instead of adding a node.
		/// </summary>
		public void AddValue(int col, double value)
		{
			if (-1 == firstIndex || col < firstIndex)
			{
				firstIndex = col;
			}
			if (-1 == lastIndex || col > lastIndex)
			{
				lastIndex = col;
			}

			if (null != head)
			{
				//run list insert algo here
				if (col < head.colNumber)
				{
					RtdRowValue newVal = new RtdRowValue(col, head);
					newVal.value = value;
					head = newVal;
				}
				else
				{
					bool added = false;
					RtdRowValue v = head;
					while (false == added)
					{
						if (col == v.colNumber)
						{
							v.value = value;
							added = true;
						}
						else if (null != v.next)
						{
							if (col < v.next.colNumber)
							{
								RtdRowValue newVal = new RtdRowValue(col, v.next);
								newVal.value = value;
								v.next = newVal;
								added = true;
							}
							else
							{
								v = v.next;
							}
						}
						else
						{
							RtdRowValue newVal = new RtdRowValue(col, null);
							newVal.value = value;
							v.next = newVal;
							added = true;
						}
					}
				}
			}
			else
			{
				head = new RtdRowValue(col, null);
				head.value = value;
			}
		}

		/// <summary>
		/// Stops at the first column not below col; an absent column gives RtdUtils.MISSING_VALUE.
		/// </summary>
		public double GetValue(int col)
		{
			RtdRowValue v = head;
			for (; v != null && col > v.colNumber; v = v.next) ;

			if (v != null && col == v.colNumber)
			{
				return v.value;
			}
			return RtdUtils.MISSING_VALUE;
		}
	}
}
