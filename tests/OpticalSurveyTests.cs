using System;
using System.IO;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Bsi.Data;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;
using Android.App;
using App.Droid.Methods;
using App.Droid.Utils;
using Start;
using Xunit;

namespace Tests
{
    // The optical survey as the app runs it: the total-station series' driver (the M3 driver, which
    // the mock total station answers for here), a Bluetooth connection to the instrument, then
    // SurveyOpticalActivity's measure and store.
    public partial class OpticalSurveyTests : PlatBaseTestBase
    {
        private readonly DevicePoco device = new DevicePoco { Name = "M3 55", MacAddress = "AA:BB:CC:DD:EE:02", connectionType = InstrumentConnectionType.Bluetooth };

        static OpticalSurveyTests()
        {
            // As README sets it (and MockDriverTests, which may run meanwhile).
            Environment.SetEnvironmentVariable("SSI_DRIVER_STANDINS", MockDriverTests.DriverStandIns);
        }

        // A task's result, the main loop running meanwhile: with the app started, its awaits come back there.
        private static T Done<T>(System.Threading.Tasks.Task<T> task)
        {
            AndroidHost.RunUntil(() => task.IsCompleted, 30000);
            return task.Result;
        }

        // The series a Nikon total station belongs to, and its driver as MainActivity.SetDriver starts it.
        private static IInstrumentService StartTotalStation(bool fresh = true)
        {
            var instrument = PlatBase.GetService<IInstrumentService>();
            // None before the app has started, then the series as MainActivity's popup stores it; the started app's
            // popup has stored it already.
            var stored = instrument.GetInstrumentSerie();
            if (fresh) Assert.True(stored == InstrumentSeries.None && instrument.SetInstrumentSerie(InstrumentSeries.TotalStationNikon));
            else Assert.Equal(InstrumentSeries.TotalStationNikon, stored);
            Assert.True(Done(instrument.SetInstrumentSeriesDriver(instrument.CurrentInstrumentSerie, "Survey", "1")));
            return instrument;
        }

        // InstrumentConnectFragment passes the stored type: TS, as the main screen's switch stores
        // it; then its SetTarget: the stored target type, by its name, is set on the instrument.
        private ITotalStationService ConnectTotalStation(bool fresh = true)
        {
            var instrument = StartTotalStation(fresh);
            Assert.True(Done(instrument.Connect(PositionInstrumentType.TS, device, InstrumentConnectionType.Bluetooth)));
            Assert.Equal(device.Name, instrument.GetSelectedDevice().Name);
            var survey = PlatBase.GetService<ITotalStationService>();
            var kind = (TargetType)Enum.Parse(typeof(TargetType), PlatBase.GetService<ITargetService>().GetTarget().TargetType);
            var prism = Assert.IsAssignableFrom<ITarget>(survey.CreateTarget(kind));
            survey.SetTarget(prism);
            Assert.Same(prism, survey.GetTarget());
            return survey;
        }

        // StationSetupActivity: the station on a known point, backsight azimuth 30 degrees read
        // as 10 degrees, 20 C and 1013.25 hPa with the instrument's ppm parameters; then the
        // target screen: a prism 1.8 m high.
        private static OpticalTarget SetUpStation(IJobService jobs, JobPoco job, ITotalStationService survey, ITargetService targets)
        {
            var setup = jobs.GetStationSetup(job);
            setup.InstrumentHeight = 1.5;
            setup.CombineScaleFactor = 0.9996;
            setup.BacksightAzimuth = 30;
            setup.station = new PointPoco { Name = "ST1", North = 5500000, East = 400000, Elevation = 100 };
            setup.Backsight.BacksightPointMeasured = new PointPoco { HA = 10 };
            survey.GetPpmCorrectionParameter(out double carrierWaveLength, out double refractiveIndex);
            setup.StationCorrections.CarrierWaveLength = carrierWaveLength;
            setup.StationCorrections.ReflectiveIndex = refractiveIndex;
            setup.StationCorrections.Temperature = 20;
            setup.StationCorrections.Pressure = 101325;
            setup.IsDefault = false;
            Assert.Equal(ReturnCode.Configuration_Update_Sucessful, jobs.UpdateStationSetup(setup, job).Status);
            var target = targets.GetTarget();
            target.TargetHight = 1.8;
            target.PrismConstant = 0;
            Assert.True(targets.SetTarget(target));
            return target;
        }

        // The mock sights north of level within 2.5 degrees, 7.5 to 12.5 m off. The stored point
        // lies along the backsight-oriented direction, at the ppm-corrected distance on the
        // grid, raised by the instrument height less the target height.
        private const double Ppm = 1 + (270.1 - 80.123 * 1013.25 / 293.16) * 1e-6;

        private static void AssertStoredFrom(PointPoco stored, double ha, double va, double sd)
        {
            Assert.InRange(Math.IEEERemainder(ha, 360), -2.6, 2.6);
            Assert.InRange(va, 87.4, 92.6);
            Assert.InRange(sd, 7.5, 12.5);
            double rad = Math.PI / 180, zenith = va * rad, az = (30 + ha - 10) * rad;
            double slope = sd * Ppm;
            double reach = slope * Math.Sin(zenith) * 0.9996;
            Assert.Equal("P1", stored.Name);
            Assert.Equal(5500000 + reach * Math.Cos(az), stored.North, 6);
            Assert.Equal(400000 + reach * Math.Sin(az), stored.East, 6);
            Assert.Equal(100 + slope * Math.Cos(zenith) + 1.5 - 1.8, stored.Elevation, 6);
        }

        [Fact]
        public void TopoPoint_MeasuredFromTheStation_IsStoredAtTheCoordinatesOfItsObservation()
        {
            var jobs = PlatBase.GetService<IJobService>();
            var coordSys = PlatBase.GetService<ICoordSysService>();
            var data = PlatBase.GetService<IDataService>();
            // JobActivity: the job with its points data set, named after the job and its points' kind.
            var crs = coordSys.GetCoordSys("UTM", "33 North");
            var created = new JobPoco { Name = "J1", CoordSys = new CoordSysPoco("UTM", "33 North", coordSys) };
            created.DataSetList.Add(data.CreateDataSet("J1" + ConfigTags.ConfigSeparator + FeatureSourceType.Measured.Name(), crs.Id, DataSetType.Vector).Id);
            Assert.Equal(ReturnCode.New_Configuration_Created, jobs.Create(created).Status);
            var job = jobs.Open(new NamePoco { Name = "J1" });

            var survey = ConnectTotalStation();
            var targets = PlatBase.GetService<ITargetService>();
            var target = SetUpStation(jobs, job, survey, targets);

            // SurveyOpticalActivity: measure, reduce the sighting from the station (GetForesight),
            // then SavePoint.
            var algorithm = PlatBase.GetService<IOpticalAlgorithmService>();
            var observed = survey.MeasureAsync(new OpticalMeasureParam { MeasurementType = MeasurementType.AnglesAndDistance }).Result;
            var station = jobs.GetStationSetup(job);
            double azimuth = algorithm.CalcForesightAzimuthByBacksight(observed.HA, station.BacksightAzimuth, station.Backsight.BacksightPointMeasured.HA);
            double va = algorithm.CalcVAByPrismCurvatureAndRefraction(observed.VA, observed.SD, target.PrismConstant, station.StationCorrections);
            double sd = algorithm.CalcSDByPrismCurvatureAndRefraction(observed.VA, observed.SD, target.PrismConstant, station.StationCorrections);
            double vaFinal = algorithm.CalcVaByInstrumentAndTargetHeight(va, sd, station.InstrumentHeight, target.TargetHight);
            double sdFinal = algorithm.CalcSDByInstrumentAndTargetHeight(va, sd, station.InstrumentHeight, target.TargetHight);
            var point = algorithm.CalcNee(station.station, algorithm.CalcHorizontalDistance(sdFinal, vaFinal) * station.CombineScaleFactor,
                algorithm.CalcVerticalDistance(sdFinal, vaFinal), azimuth);
            point.Name = "P1";
            point.SourceType = FeatureSourceType.Measured;
            point.DataSetId = data.GetDatasetIdBySourceType(point.SourceType, job.DataSetList);
            point.CoordinateType = CoordinateType.Grid;
            point.InstrumentHeight = station.InstrumentHeight;
            point.TargetHeight = target.TargetHight;
            Assert.True(data.SavePoint(point, crs, coordSys.DefaultCrs, true).Status.IsSuccess());

            AssertStoredFrom(Assert.Single(data.ListPointsOfDataLayer(point.DataSetId, false, crs)), observed.HA, observed.VA, observed.SD);
        }

        // The optical survey through the started app: behind a passed TPSDK check (the app's own refuses here
        // and stays), the driver as MainActivity.SetDriver sets it, the M3 the Bluetooth stand-in
        // lists connected, a job as JobActivity creates it; then SurveyOpticalActivity's measure
        // button, pressed as a user does, stores the point (the default face order stores at once).
        [Fact]
        public void TopoPoint_MeasuredOnSurveyOpticalActivity_IsStoredInTheJob() => OnTheStartedApp((main, jobs, job) =>
        {
            AtomNavMethods.StartSurveyOpticalActivity(job, main, new SurveyOpticalParam { surveyType = SurveyOpticalType.TopoPoint });
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.SurveyOpticalActivity, 5000), StartProgram.Describe());
            StartProgram.Run("type surveyPointName P1");
            StartProgram.Run("tap surveyMeasure");

            var data = PlatBase.GetService<IDataService>();
            int points = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, job.DataSetList);
            var crs = PlatBase.GetService<ICoordSysService>().GetCoordSys("UTM", "33 North");
            Assert.True(AndroidHost.RunUntil(() => data.ListPointsOfDataLayer(points, false, crs).Count > 0, 5000), StartProgram.Describe());
            var stored = Assert.Single(data.ListPointsOfDataLayer(points, false, crs));
            AssertStoredFrom(stored, stored.HA, stored.VA, stored.SD / Ppm);
        });

        // The app's licence manager is made once a process, on the data root of that start; each start
        // here (another data root in the same process) gets a new one, as a new process would.
        internal static void FreshLicenseManager() =>
            typeof(App.Droid.License.LicenseManager).GetField("ins", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

        // InstrumentConnectFragment's disconnect, then a measurement: the survey screen gets no
        // point (it alerts "measure failed") and the instrument's device is let go.
        [Fact]
        public void MeasuringAfterTheTotalStationIsDisconnected_GivesNoPoint()
        {
            var instrument = StartTotalStation();
            Assert.True(instrument.Connect(PositionInstrumentType.TS, device, InstrumentConnectionType.Bluetooth).Result);
            var survey = PlatBase.GetService<ITotalStationService>();
            Assert.True(survey.IsReady);

            Assert.True(instrument.Disconnect("None").Result);
            Assert.Equal(InstrumentStatus.Disconnected, instrument.InstrumentStatus);
            Assert.Null(instrument.UsedDevice);
            Assert.Null(survey.MeasureAsync(new OpticalMeasureParam { MeasurementType = MeasurementType.AnglesAndDistance }).Result);
            // A second disconnect finds nothing connected.
            Assert.False(instrument.Disconnect("None").Result);
        }

        // Tracking started without a mode (the interface's default, null) reaches the instrument as
        // a start in the first mode it lists: the mock total station takes it up and, as it offers
        // no finelock prism to track, stops (Stopped); as connected it is STOPPED.
        [Fact]
        public void TrackingStartedWithoutAMode_ReachesTheInstrument()
        {
            var survey = ConnectTotalStation();
            Assert.Equal(Brimeto.Ssi.Interfaces.TotalStation.Observations.TrackingState.STOPPED, survey.TrackingState);
            survey.StartTracking();
            Assert.Equal(Brimeto.Ssi.Interfaces.TotalStation.Observations.TrackingState.Stopped, survey.TrackingState);
        }

        // The kinds of TraverseNewActivity's spinner (GetTraverseType). The one that asks
        // for an end point is adjusted as connecting and closed on that end point (ClosedLoop);
        // the closed traverse closes on its start point (ClosedLine).
        [Fact]
        public void TraverseSpinnerLabels_ParseToOpenConnectingAndClosed()
        {
            Android.App.AndroidHost.ResourceFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            Android.App.AndroidHost.ResourceClass = typeof(App.Droid.Resource);
            try
            {
                var r = Android.Content.Res.Resources.System;
                TraverseType Parse(int label) => App.Droid.Methods.AtomTypeParseMethods.GetTraverseType(r, r.GetString(label));
                Assert.Equal(TraverseType.OpenTraverse, Parse(App.Droid.Resource.String.Measurement_Type_Traverse));
                Assert.Equal(TraverseType.ConnectingTraverse, Parse(App.Droid.Resource.String.Measurement_Type_OpenTr));
                Assert.Equal(TraverseType.ClosedLoop, Parse(App.Droid.Resource.String.Measurement_Type_OpenTr));
                Assert.Equal(TraverseType.ClosedTraverse, Parse(App.Droid.Resource.String.Measurement_Type_ClosedTr));
                Assert.Equal(TraverseType.ClosedLine, Parse(App.Droid.Resource.String.Measurement_Type_ClosedTr));
            }
            finally
            {
                Android.App.AndroidHost.ResourceFolder = null;
                Android.App.AndroidHost.ResourceClass = null;
            }
        }
    }
}
