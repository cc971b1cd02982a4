/*
 * Checks argument rules and messages of the total-station observation types. Settings accept at
 * most one parameter of each type and reject null. An invalid-measurement exception lists each
 * flagged reason. Tracking event args rethrow the exception they were given.
 */
using System;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Xunit;

namespace Tests
{
    public class SsiTotalStationTests
    {
        /// <summary>
        /// A minimal parameter that carries only its type, since the settings check only the type.
        /// </summary>
        class Parameter : IMeasurementParameter
        {
            public Parameter(MeasurementParameterType type) { Type = type; }
            public MeasurementParameterType Type { get; private set; }
        }

        [Fact]
        public void MeasurementSettingsTakeOneParameterPerType()
        {
            var settings = new MeasurementSettings(MeasurementType.MeasureAngleAndDistance,
                new[] { new Parameter(MeasurementParameterType.Mode), new Parameter(MeasurementParameterType.DistancePrecision) });
            Assert.Equal(2, System.Linq.Enumerable.Count(settings.MeasurementParameters));

            // Two parameters of the same type are rejected even when everything else is valid.
            Assert.Throws<ArgumentException>(() => new MeasurementSettings(MeasurementType.MeasureAngleAndDistance,
                new[] { new Parameter(MeasurementParameterType.Mode), new Parameter(MeasurementParameterType.Mode) }));
            Assert.Throws<ArgumentNullException>(() => new MeasurementSettings(MeasurementType.MeasureAngle, null));
        }

        [Fact]
        public void InvalidMeasurementNamesEveryReasonInOrder()
        {
            // Three true flags produce three reasons joined by ';' inside one parenthesis, and the
            // one false flag leaves its reason out.
            var ex = new InvalidMeasurementException(null, true, false, true, true);
            Assert.Equal("Measurement is not valid (Tilt is out of range;Wrong target distance;Multiple reflective objects detected)", ex.Message);
        }

        [Fact]
        public void TrackingObservationsRethrowTheAttachedError()
        {
            var error = new InvalidTrackingObservationsException(null, true, false, false, false);
            var args = new TrackingObservationsEventArgs(new Container(), error);
            // Assert.Same proves the exact attached instance is thrown, not a new exception
            // wrapping it.
            Assert.Same(error, Assert.Throws<InvalidTrackingObservationsException>(() => args.GetMeasurement()));
        }

        /// <summary>
        /// An empty container that reports no observations, so the args hold nothing but the error.
        /// </summary>
        class Container : IObservationContainer
        {
            public T GetObservation<T>() where T : IObservation { return default(T); }
            public bool HasObservation<T>() where T : IObservation { return false; }
        }
    }
}
