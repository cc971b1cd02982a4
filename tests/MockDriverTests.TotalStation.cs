using System;
using Brimeto.Ssi;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Xunit;

namespace Tests
{
    public partial class MockDriverTests
    {
        [Fact]
        public void MockTotalStationMeasuresAnglesAndTheSameDistanceToItsPrism()
        {
            using (var sensor = ConnectMockSensor(TotalStationDriver, "BrimetoMockTS"))
            {
                var measurement = sensor.GetInterface<ISsiMeasurement>();
                var onTarget = measurement.Measure(new MeasurementSettings(MeasurementType.AngleAndDistanceOnTarget));
                var plain = measurement.Measure(new MeasurementSettings(MeasurementType.AngleAndDistance));
                // The mock measures angles and distances only; a type it does not list is refused and
                // leaves it ready for the next measurement.
                Assert.Throws<ArgumentException>(() => measurement.Measure(new MeasurementSettings(MeasurementType.MeasureAngles)));
                Assert.Equal(MeasurementState.Ready, measurement.MeasurementState);
                sensor.Disconnect();

                // The simulated instrument points north, level within 2.5 degrees, at a prism 7.5 to
                // 12.5 m away; repeated readings differ only by their noise.
                double degree = Math.PI / 180;
                var angles = onTarget.GetObservation<IAngleObservation>().Angles;
                Assert.InRange(Math.IEEERemainder(angles.HorizontalAngle, 2 * Math.PI), -2.6 * degree, 2.6 * degree);
                Assert.InRange(angles.VerticalAngle, 87.4 * degree, 92.6 * degree);
                var again = plain.GetObservation<IAngleObservation>().Angles;
                Assert.Equal(angles.HorizontalAngle, again.HorizontalAngle, 0.001 * degree);
                Assert.Equal(angles.VerticalAngle, again.VerticalAngle, 0.001 * degree);
                double distance = onTarget.GetObservation<IDistanceObservation>().SlopeDistance;
                Assert.InRange(distance, 7.5, 12.5);
                Assert.Equal(distance, plain.GetObservation<IDistanceObservation>().SlopeDistance, 0.001);
            }
        }
    }
}
