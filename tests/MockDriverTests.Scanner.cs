/*
 * Tests of the mock scanner driver. One connects the mock sensor and checks which interfaces it
 * offers without the licence. The other loads the scanner assembly by reflection and checks that
 * its static estimate predicts the same point count for an angular and a spatial resolution over
 * the same frame.
 */
using System;
using System.Linq;
using System.Reflection;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon.Interfaces.Scanner;
using Brimeto.Ssi.DriverCommon.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Power;
using Brimeto.Ssi.Interfaces.Scanner;
using Brimeto.Ssi.Interfaces.Utilities.Types;
using Xunit;

namespace Tests
{
    public partial class MockDriverTests
    {
        [Fact]
        public void MockScannerOffersNoScanningWithoutTheAdvancedTotalStationLicence()
        {
            using (var sensor = ConnectMockSensor("MockScanner", "BrimetoMockScanner"))
            {
                Assert.Null(sensor.GetInterface<ISsiScanner>());
                Assert.NotNull(sensor.GetInterface<ISsiPower>());
                Assert.Equal(4, sensor.ListSupportedInterfaceTypes().Count());
                sensor.Disconnect();
            }
        }

        // A spacing in metres is the angle it spans at the simulated distance (150 m at the start),
        // so 0.15 m is estimated as the 0.001 rad angular spacing the scan steps by.
        [Fact]
        public void MockScannerEstimatesASpatialSpacingAsTheAngleItSpansAtTheScanDistance()
        {
            // CreateScanEstimate is found by name and invoked as a static method (null target), so
            // renaming it or its type fails this test only at run time.
            var estimate = Assembly.Load("MockScanner").GetType("MockScanner.PointScanner", true).GetMethod("CreateScanEstimate");
            var frame = new FrameRectangular(0, Math.PI);
            // The frame spans PI/6 rad, or 30 degrees, in both horizontal and vertical angle.
            frame.SetOppositeCorners(new HaVaAngles(0, 0), new HaVaAngles(Math.PI / 6, Math.PI / 6));
            var angle = new SphericalAngles(0.15 / 150.0, 0.15 / 150.0);
            var angular = (IScanEstimate)estimate.Invoke(null, new object[] { frame, new ResolutionAngular(angle, angle) });
            var spatial = (IScanEstimate)estimate.Invoke(null, new object[] { frame, new Spacing(0.15) });
            Assert.Equal(angular.PointsNumberPredicted, spatial.PointsNumberPredicted);
        }

        class Spacing : ResolutionSpatial
        {
            /// <summary>
            /// The constructor passes 0.001 and double.MaxValue to the base, then sets
            /// IntervalInMeter to the given metres.
            /// </summary>
            public Spacing(double metres) : base(0.001, double.MaxValue) { IntervalInMeter = metres; }
        }
    }
}
