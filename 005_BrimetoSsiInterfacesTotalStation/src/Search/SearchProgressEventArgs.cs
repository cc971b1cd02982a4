/*
 * Reports search progress as a whole percentage. Values from 0 to 100 inclusive are accepted, and
 * anything else, such as -1 or 101, throws.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.Search
{
	public class SearchProgressEventArgs : EventArgs
	{
		public SearchProgressEventArgs(int percentage)
		{
			if (percentage < 0 || percentage > 100)
			{
				throw new ArgumentOutOfRangeException("percentage", "Should be between 0 and 100." );
			}
			this.Percentage = percentage;
		}

		public int Percentage { get; private set; }
	}
}
