/*
 * Carries a search observation container to event handlers. The constructor rejects null, so
 * GetObservation always returns a container.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
	public class SearchObservationsEventArgs : EventArgs
	{
		readonly IObservationContainer _observation;
		public SearchObservationsEventArgs(IObservationContainer observation)
		{
			if (observation == null)
			{
				throw new ArgumentNullException("observation");
			}
			this._observation = observation;
		}

		public IObservationContainer GetObservation()
		{
			return this._observation;
		}
	}
}
