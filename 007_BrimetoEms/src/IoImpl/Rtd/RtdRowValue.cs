/*
 * One cell of a row's sorted list: column, value (0.0 until set) and next cell.
 */
using Brimeto.Ems.Base;

namespace Brimeto.Ems.IoImpl.Rtd
{
	public class RtdRowValue
	{
		public RtdRowValue next;
		public double value;
		public int colNumber;

		public RtdRowValue(int col, RtdRowValue next)
		{
			colNumber = col;
			this.next = next;
			value = 0.0;
		}
	}
}
