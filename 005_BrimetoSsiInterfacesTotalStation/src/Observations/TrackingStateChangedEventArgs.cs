/*
 * Passes the new TrackingState, set once in the constructor, to handlers of a tracking state
 * change.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
	public class TrackingStateChangedEventArgs : EventArgs
	{
		public TrackingStateChangedEventArgs(TrackingState state)
		{
			this.TrackingState = state;
		}

		public TrackingState TrackingState { get; private set; }
	}
}
