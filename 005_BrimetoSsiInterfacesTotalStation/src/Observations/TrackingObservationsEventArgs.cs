/*
 * Carries a tracking measurement and, optionally, the exception describing why it is invalid.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
	using System;

	public class TrackingObservationsEventArgs : EventArgs
	{
		readonly IObservationContainer _measurement;
		readonly InvalidTrackingObservationsException _exception;

		public TrackingObservationsEventArgs(IObservationContainer measurement, InvalidTrackingObservationsException exception)
		{
			if (measurement == null)
			{
				throw new ArgumentNullException("Measurement");
			}
			this._measurement = measurement;
			this._exception = exception;
		}

		/// <summary>
		/// A stored exception is thrown on every call instead of returning the measurement. A null
		/// exception means the measurement is valid. Throwing a stored exception resets its stack
		/// trace to this point.
		/// </summary>
		public IObservationContainer GetMeasurement()
		{
			if (this._exception != null){
				throw this._exception;
			}
			return this._measurement;
		}
	}
}
