/*
 * Passes the new MeasurementState, set once in the constructor, to handlers of a measurement state
 * change.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
	public class MeasurementStateChangedEventArgs : EventArgs
	{
		public MeasurementStateChangedEventArgs(MeasurementState measurementstate)
		{
			this.MeasurementState = measurementstate;
		}

		public MeasurementState MeasurementState { get; private set; }
	}
}
