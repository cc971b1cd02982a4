/*
 * Carries an idle-data observation container to event handlers. The constructor refuses null, so
 * GetObservationContainer always returns a non-null container.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
	using System;

	public class IdleDataChangedEventArgs : EventArgs
	{
		readonly IObservationContainer _observationContainer;
		public IdleDataChangedEventArgs(IObservationContainer observationContainer)
		{
			if (observationContainer == null)
			{
				throw new ArgumentNullException("observationContainer");
			}
			_observationContainer = observationContainer;
		}

		public IObservationContainer GetObservationContainer()
		{
			return _observationContainer;
		}
	}
}
