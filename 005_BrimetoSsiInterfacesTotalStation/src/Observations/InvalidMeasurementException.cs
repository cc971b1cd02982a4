/*
 * Reports a failed measurement by keeping the measurement together with four flags that give the
 * causes. The constructor builds the message from those same flags through Reasons, so the message
 * and the flag properties always agree. Callers can test each flag on its own or just read the
 * text.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
    using System;
    using System.Collections.Generic;

    public class InvalidMeasurementException : SsiException
	{
		/// <summary>
		/// Reasons must be static because it runs inside the base constructor call, before the
		/// instance exists.
		/// </summary>
		public InvalidMeasurementException(IObservationContainer measurement, Boolean isTiltOutOfRange, Boolean isStdDevNotReached, Boolean isWrongTargetDistance, Boolean multipleReflectiveObjectsDetected) : base(String.Format("Measurement is not valid ({0})", Reasons(isTiltOutOfRange, isStdDevNotReached, isWrongTargetDistance, multipleReflectiveObjectsDetected)))
		{
			this.Measurement = measurement;
			this.IsTiltOutOfRange = isTiltOutOfRange;
			this.IsStdDevNotReached = isStdDevNotReached;
			this.IsWrongTargetDistance = isWrongTargetDistance;
            this.MultipleReflectiveObjectsDetected = multipleReflectiveObjectsDetected;
		}

		public Boolean IsTiltOutOfRange { get; private set; }

		public Boolean IsStdDevNotReached { get; private set; }

		public Boolean IsWrongTargetDistance { get; private set; }

        public Boolean MultipleReflectiveObjectsDetected { get; private set; }

        public IObservationContainer Measurement { get; private set; }
		
		/// <summary>
		/// Joins one fixed phrase per true flag with ";" and no spaces, in parameter order. With
		/// tilt and wrong distance set, the message reads "Measurement is not valid (Tilt is out of
		/// range;Wrong target distance)". With no flags set, it ends in "()".
		/// </summary>
		private static string Reasons(bool isTiltOutOfRange, bool isStdDevNotReached, bool isWrongTargetDistance, bool multipleReflectiveObjectsDetected)
		{
			var reasons = new List<string>();

			if (isTiltOutOfRange)
			{
				reasons.Add("Tilt is out of range");
			}

			if (isStdDevNotReached)
			{
				reasons.Add("Standard deviation is not reached");
			}

			if (isWrongTargetDistance)
			{
				reasons.Add("Wrong target distance");
			}

            if (multipleReflectiveObjectsDetected)
            {
                reasons.Add("Multiple reflective objects detected");
            }

            return string.Join(";", reasons.ToArray());
		}

	}
}
