/*
 * Loads mock sensor drivers through the SDK's driver manager and checks what the connected sensors
 * offer: the licence refusal under AdminPc, the connection state rules, autonomous positions, and
 * an RTK survey over NTRIP. The static constructor publishes the driver name mapping in an
 * environment variable before any test in the class runs. ConnectMockSensor is the shared path: it
 * registers the assembly, takes the sensor from NewDriver and connects it virtually. Event
 * handlers add to lists under a lock because observations arrive on other threads, and the tests
 * poll with bounded sleeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverManagement;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Xunit;

namespace Tests
{
    public partial class MockDriverTests
    {
        /// <summary>
        /// These two driver names, with an SP80 one, are the keys of the mapping below; its
        /// key=value entries are separated by semicolons, and each value names the mock assembly.
        /// </summary>
        const string GnssDriver = "Brimeto.Ssi.Driver.CarpoBased.Driver.RSeries.Android";
        const string TotalStationDriver = "Brimeto.Ssi.Driver.CarpoBased.Driver.M3.Android";

        // The setting that has this machine's mocks answer for the drivers 008 loads by name (as README sets it).
        internal const string DriverStandIns = GnssDriver + "=Brimeto.Ssi.Driver.MockGnss;"
            + "Brimeto.Ssi.Driver.CarpoBased.Driver.SP80.Android=Brimeto.Ssi.Driver.MockGnss;" + TotalStationDriver + "=Brimeto.Ssi.Driver.MockTotalStation";

        static MockDriverTests()
        {
            // A static constructor runs once before the class is first used, so every test, in
            // either part of the class, sees the setting.
            Environment.SetEnvironmentVariable("SSI_DRIVER_STANDINS", DriverStandIns);
        }

        // Loads a driver as 008's StartDriver does: the SDK's driver manager registers the assembly
        // loaded by name and hands the driver on through NewDriver; its sensor is then connected virtually.
        static SensorBase ConnectMockSensor(string assemblyName, string licenseName)
        {
            // With no licensing, the mock's licence is not checked here; the AdminPc test below is
            // where it is refused.
            var driverManager = new DriverManager(LicensingMode.None, IsvDetails.Developer, Application.Context);
            driverManager.RegisterDriverAssembly(Assembly.Load(assemblyName));
            SensorBase sensor = null;
            driverManager.NewDriver += (o, e) =>
            {
                // Each driver must report the expected licence name, which tells which mock was
                // loaded.
                Assert.Equal(licenseName, ((DriverBase)e.Driver).LicenseName);
                sensor = (SensorBase)e.Driver.CreateSensor();
            };
            // A virtual connection needs no parameters, and the sensor must reach Connected or the
            // helper fails the calling test.
            sensor.Connect(new ConnectionSettings(ConnectionType.Virtual, new IConnectionParameter[0]));
            Assert.Equal(ConnectionState.Connected, sensor.ConnectionState);
            return sensor;
        }

        // 008 loads the GNSS driver under AdminPc: the licence service refuses the mock's licence.
        [Fact]
        public void MockGnssUnderTheGnssDriverNameIsRefusedWithoutTheLicenceService()
        {
            // Under AdminPc the refusal must carry the mock's licence name, and no driver may be
            // announced.
            var driverManager = new DriverManager(LicensingMode.AdminPc, IsvDetails.Developer, Application.Context);
            driverManager.RegisterDriverAssembly(Assembly.Load(GnssDriver));
            var refusals = new List<LicenseExceptionEventArgs>();
            int drivers = 0;
            driverManager.LicenseException += (o, e) => refusals.Add(e);
            driverManager.NewDriver += (o, e) => drivers++;

            Assert.Equal(0, drivers);
            Assert.Equal("BrimetoMockGnss", Assert.Single(refusals).DriverInformation.LicenseName);
        }

        [Fact]
        public void MockSensorOffersItsFeaturesOnlyWhileConnected()
        {
            using (var sensor = ConnectMockSensor(GnssDriver, "BrimetoMockGnss"))
            {
                // The sensor offers eleven interface types while connected and none after
                // Disconnect.
                Assert.Equal(11, sensor.ListSupportedInterfaceTypes().Count());
                // A second Connect on a connected sensor throws rather than reconnecting.
                Assert.Throws<AlreadyConnectedException>(() => sensor.Connect(new ConnectionSettings(ConnectionType.Virtual, new IConnectionParameter[0])));
                sensor.Disconnect();
                Assert.Equal(ConnectionState.Disconnected, sensor.ConnectionState);
                Assert.Empty(sensor.ListSupportedInterfaceTypes());
                // After Disconnect, both an interface lookup and a second Disconnect throw
                // NotConnectedException.
                Assert.Throws<NotConnectedException>(() => sensor.GetInterface<ISsiPositioning>());
                Assert.Throws<NotConnectedException>(() => sensor.Disconnect());

                // A connection canceled while it is being made leaves the sensor disconnected.
                var connecting = Task.Run(() => sensor.Connect(new ConnectionSettings(ConnectionType.Virtual, new IConnectionParameter[0])));
                // Polls up to 50 × 10 ms, half a second, for Connecting, so that CancelConnect
                // hits a connection still in progress.
                for (int i = 0; i < 50 && sensor.ConnectionState != ConnectionState.Connecting; i++)
                    Thread.Sleep(10);
                sensor.CancelConnect();
                // The cancellation surfaces through the task as the SDK's own
                // OperationCanceledException, not the System one.
                Assert.Throws<Brimeto.Ssi.OperationCanceledException>(() => connecting.GetAwaiter().GetResult());
                Assert.Equal(ConnectionState.Disconnected, sensor.ConnectionState);
            }
        }

        [Fact]
        public void MockGnssStreamsAutonomousPositionsAroundItsStartHeight()
        {
            using (var sensor = ConnectMockSensor(GnssDriver, "BrimetoMockGnss"))
            {
                var positioning = sensor.GetInterface<ISsiPositioning>();
                var updates = new List<IObservationContainer>();
                // Observations are raised on another thread, so each addition goes under the
                // list's lock.
                positioning.NewPositioningObservations += (s, e) => { lock (updates) updates.Add(e.GetObservations()); };

                positioning.StartPositioning(new PositioningSettings(new IPositioningParameter[0]));
                // Waits up to 100 × 100 ms, ten seconds, for three updates.
                for (int i = 0; i < 100 && updates.Count < 3; i++)
                    Thread.Sleep(100);
                positioning.StopPositioning();
                int received;
                // Counting once after StopPositioning and again after a 1.2 s pause shows that no
                // update arrives once positioning has stopped.
                lock (updates) received = updates.Count;
                Thread.Sleep(1200);
                Assert.Equal(received, updates.Count);
                sensor.Disconnect();

                Assert.True(received >= 3);
                var heights = new List<double>();
                foreach (var update in updates)
                {
                    // Without a reference station the simulated receiver has an autonomous fix of
                    // 0.5 to 2.5 m precision from its ten satellites.
                    Assert.Equal(SolutionType.Autonomous, update.GetObservation<ISolutionTypeObservation>(ObservationType.SolutionType).SolutionType);
                    var precision = update.GetObservation<IPrecisionObservation>(ObservationType.Precision);
                    Assert.InRange(precision.HorizontalPrecision, 0.5, 2.5);
                    Assert.InRange(precision.VerticalPrecision, 0.5, 2.5);
                    Assert.Equal(10, update.GetObservation<ISatellitesObservation>(ObservationType.Satellites).NumberOfSatellites);
                    heights.Add(update.GetObservation<ICoordinateObservation>(ObservationType.Coordinate).Coordinates.Height);
                }
                // Positions fall within a metre of the 91 m start height, on alternating sides.
                Assert.All(heights, h => Assert.InRange(h, 90.0, 92.0));
                // Consecutive heights must lie on opposite sides of 91 m. For example, 90.6 then
                // 91.3 gives (−0.4)(0.3) = −0.12 ≤ 0, and a height of exactly 91 passes either
                // way.
                for (int i = 1; i < heights.Count; i++)
                    Assert.True((heights[i] - 91) * (heights[i - 1] - 91) <= 0);
            }
        }

        [Fact]
        public void MockGnssSurveyOverNtripGivesRtkFixedPositionsUntilEnded()
        {
            using (var sensor = ConnectMockSensor(GnssDriver, "BrimetoMockGnss"))
            {
                var rtk = sensor.GetInterface<ISsiRtkSurvey>();
                var states = new List<SurveyState>();
                var stations = new List<IReferenceStation>();
                rtk.SurveyStateChanged += (s, e) => { lock (states) states.Add(e.SurveyState); };
                rtk.ReferenceStationUpdated += (s, e) => { lock (stations) stations.Add(e.ReferenceStation); };
                var link = rtk.CreateLinkParameter(LinkParameterType.InternetViaInternalDevice);
                var source = rtk.CreateCorrectionDataSource(CorrectionDataSourceType.NTRIP);
                // Each Begin call is paired with its End call, so the survey start completes
                // before positioning begins.
                rtk.EndStartSurvey(rtk.BeginStartSurvey(new SurveySettings(link, source, new IRtkFeature[0]), null, null));

                var positioning = sensor.GetInterface<ISsiPositioning>();
                var solutions = new List<SolutionType>();
                positioning.NewPositioningObservations += (s, e) => { lock (solutions) solutions.Add(e.GetObservations().GetObservation<ISolutionTypeObservation>(ObservationType.SolutionType).SolutionType); };
                positioning.StartPositioning(new PositioningSettings(new IPositioningParameter[0]));
                // Waits up to ten seconds for two solutions and two reference station updates
                // while the survey runs.
                for (int i = 0; i < 100 && (solutions.Count < 2 || stations.Count < 2); i++)
                    Thread.Sleep(100);
                rtk.EndEndSurvey(rtk.BeginEndSurvey(null, null));
                int fixedCount;
                // Solutions counted up to the end of the survey are expected to be RtkFixed; the
                // loop then waits up to ten more seconds for two further solutions.
                lock (solutions) fixedCount = solutions.Count;
                for (int i = 0; i < 100 && solutions.Count < fixedCount + 2; i++)
                    Thread.Sleep(100);
                positioning.StopPositioning();
                sensor.Disconnect();

                // The survey state passes through starting, ongoing, ending and back to Idle
                // exactly once, in that order.
                Assert.Equal(new[] { SurveyState.StartingSurvey, SurveyState.SurveyOngoing, SurveyState.EndingSurvey, SurveyState.Idle }, states);
                // The reference station is named after the correction source it was started with.
                Assert.All(stations.ToArray(), r => Assert.Equal("NTRIP", r.Name));
                // Skipping one more than fixedCount allows the one update at the boundary to be
                // either type, while every later update must be Autonomous.
                Assert.All(solutions.Take(fixedCount), t => Assert.Equal(SolutionType.RtkFixed, t));
                Assert.All(solutions.Skip(fixedCount + 1), t => Assert.Equal(SolutionType.Autonomous, t));
            }
        }
    }
}
