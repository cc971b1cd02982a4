/*
 * Carries one measured observation container to event handlers. The constructor rejects null, so
 * GetObservation never returns null.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
	public class MeasureDataEventArgs : EventArgs
	{
		readonly IObservationContainer _observation;
		public MeasureDataEventArgs(IObservationContainer observation)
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
