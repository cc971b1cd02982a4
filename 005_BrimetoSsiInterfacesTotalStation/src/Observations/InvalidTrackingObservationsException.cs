/*
 * Reports invalid tracking observations with the measurement and four cause flags. Its message is
 * fixed and lists none of the flags, so callers must read the properties.
 * TrackingObservationsEventArgs stores an instance of it and throws it from GetMeasurement.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
	public class InvalidTrackingObservationsException : SsiException
	{
		/// <summary>
		/// The flag set differs from InvalidMeasurementException: a lost target replaces the
		/// unreached standard deviation.
		/// </summary>
		public InvalidTrackingObservationsException(IObservationContainer measurement, Boolean isTiltOutOfRange, Boolean isWrongTargetDistance, Boolean isTargetLostOnMeasurement, Boolean multipleReflectiveObjectsDetected) : base("Measurement is not valid")
		{
			this.Measurement = measurement;
			this.IsTiltOutOfRange = isTiltOutOfRange;
			this.IsWrongTargetDistance = isWrongTargetDistance;
			this.IsTargetLostOnMeasurement = isTargetLostOnMeasurement;
            this.MultipleReflectiveObjectsDetected = multipleReflectiveObjectsDetected;
		}

		public IObservationContainer Measurement { get; private set; }

		public Boolean IsTiltOutOfRange { get; private set; }

		public Boolean IsWrongTargetDistance { get; private set; }

		public Boolean IsTargetLostOnMeasurement { get; private set; }

        public Boolean MultipleReflectiveObjectsDetected { get; private set; }
    }
}
