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
using Xunit;

namespace Tests
{
    // The optical survey as the app runs it: the total-station series' driver (the M3 driver, which
    // the mock total station answers for here), a Bluetooth connection to the instrument, then
    // SurveyOpticalActivity's measure and store.
    [Collection("PlatBase")]
    public partial class OpticalSurveyTests : IDisposable
    {
        private readonly string home = Environment.GetEnvironmentVariable("HOME");
        private readonly string folder = Path.Combine(Path.GetTempPath(), "optical-" + Guid.NewGuid().ToString("N"));
        private readonly DevicePoco device = new DevicePoco { Name = "M3 55", MacAddress = "AA:BB:CC:DD:EE:02", connectionType = InstrumentConnectionType.Bluetooth };

        public OpticalSurveyTests()
        {
            // As README sets it (and MockDriverTests, which may run meanwhile).
            Environment.SetEnvironmentVariable("SSI_DRIVER_STANDINS", "Brimeto.Ssi.Driver.CarpoBased.Driver.RSeries.Android=Brimeto.Ssi.Driver.MockGnss;"
                + "Brimeto.Ssi.Driver.CarpoBased.Driver.SP80.Android=Brimeto.Ssi.Driver.MockGnss;Brimeto.Ssi.Driver.CarpoBased.Driver.M3.Android=Brimeto.Ssi.Driver.MockTotalStation");
            Directory.CreateDirectory(Path.Combine(folder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", folder);
            PlatBase.Reset();
            PlatBase.StartWithAssemblies(new[] { "App.Services" });
        }

        public void Dispose()
        {
            PlatBase.Reset();
            Environment.SetEnvironmentVariable("HOME", home);
            Directory.Delete(folder, true);
        }

        // The series a Nikon total station belongs to, and its driver as MainActivity.SetDriver starts it.
        private static IInstrumentService StartTotalStation()
        {
            var instrument = PlatBase.GetService<IInstrumentService>();
            // MainActivity reads the stored series (None at first) before the switch stores another.
            Assert.Equal(InstrumentSeries.None, instrument.GetInstrumentSerie());
            Assert.True(instrument.SetInstrumentSerie(InstrumentSeries.TotalStationNikon));
            Assert.True(instrument.SetInstrumentSeriesDriver(instrument.CurrentInstrumentSerie, "Survey", "1").Result);
            return instrument;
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

            var instrument = StartTotalStation();
            // InstrumentConnectFragment passes the stored type: TS, as the main screen's switch stores it.
            Assert.True(instrument.Connect(PositionInstrumentType.TS, device, InstrumentConnectionType.Bluetooth).Result);
            Assert.Equal(device.Name, instrument.GetSelectedDevice().Name);
            var survey = PlatBase.GetService<ITotalStationService>();
            // Then InstrumentConnectFragment.SetTarget: the stored target type, by its name, is set on the instrument.
            var targets = PlatBase.GetService<ITargetService>();
            var kind = (TargetType)Enum.Parse(typeof(TargetType), targets.GetTarget().TargetType);
            var prism = Assert.IsAssignableFrom<ITarget>(survey.CreateTarget(kind));
            survey.SetTarget(prism);
            Assert.Same(prism, survey.GetTarget());

            // StationSetupActivity: the station on a known point, backsight azimuth 30 degrees read
            // as 10 degrees, 20 C and 1013.25 hPa with the instrument's ppm parameters.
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
            Assert.Equal(ReturnCode.Configuration_Update_Sucessful, jobs.UpdateStationSetup(setup, job).Status);
            // The target screen: a prism 1.8 m high.
            var target = targets.GetTarget();
            target.TargetHight = 1.8;
            target.PrismConstant = 0;
            Assert.True(targets.SetTarget(target));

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

            // The mock sights north of level within 2.5 degrees, 7.5 to 12.5 m off. The stored point
            // lies along the backsight-oriented direction, at the ppm-corrected distance on the
            // grid, raised by the instrument height less the target height.
            Assert.InRange(observed.HA, -2.6, 2.6);
            Assert.InRange(observed.VA, 87.4, 92.6);
            Assert.InRange(observed.SD, 7.5, 12.5);
            double rad = Math.PI / 180, zenith = observed.VA * rad, az = (30 + observed.HA - 10) * rad;
            double slope = observed.SD * (1 + (270.1 - 80.123 * 1013.25 / 293.16) * 1e-6);
            double reach = slope * Math.Sin(zenith) * 0.9996;
            var stored = Assert.Single(data.ListPointsOfDataLayer(point.DataSetId, false, crs));
            Assert.Equal("P1", stored.Name);
            Assert.Equal(5500000 + reach * Math.Cos(az), stored.North, 6);
            Assert.Equal(400000 + reach * Math.Sin(az), stored.East, 6);
            Assert.Equal(100 + slope * Math.Cos(zenith) + 1.5 - 1.8, stored.Elevation, 6);
        }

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

        // Job 38: the kinds of TraverseNewActivity's spinner (GetTraverseType). The one that asks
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
