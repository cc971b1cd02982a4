/*
 * Passes the new SearchState, fixed at construction, to handlers of a search state change.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.Search
{
	public class SearchStateChangedEventArgs : EventArgs
	{
		public SearchStateChangedEventArgs(SearchState state)
		{
			this.SearchState = state;
		}

		public SearchState SearchState { get; private set; }
	}
}
