using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Start;
using Xunit;

namespace Tests
{
    /// <summary>
    /// From the start command: the continuous survey with the phone's GPS (moving east), and
    /// the control point with the mock receiver surveying over NTRIP. A UTM 31 North job j1, antenna
    /// "Undefined" 1.8 m.
    /// </summary>
    public class GnssContinuousControlTests
    {
        static readonly string[] Job = { "pick gridView 0", "tap new_job", "type jobName j1", "pick coordSys 4", "pick zone 0", "tap ok", "tap btnOK", "back" };

        // Fixes one a second, moving east by the given degrees a second.
        static string Fixes(double step) => string.Join("\n", Enumerable.Range(0, 120).Select(i =>
            string.Format(CultureInfo.InvariantCulture, "52.1,{0:0.000000},10.7,3.0,2026-12-14T06:{1:00}:{2:00}Z", 3.2 + i * step, i / 60, i % 60)));

        static void Run(IEnumerable<string> commands)
        {
            foreach (var c in commands)
                StartProgram.Run(c);
        }

        // The job's point list: each row's cells (name 1, time 2, control flag 6, east 7, north 8, elevation 9).
        static List<string[]> Points()
        {
            Run(new[] { "back", "back", "pick gridView 1", "tap manageDataRelLt", "pick listView 0" });
            return StartProgram.Describe().Split('\n').Where(l => l.Contains(" | Measured | ")).Select(l => l.Split(" | ")).ToList();
        }

        static double Metres(string cell) => double.Parse(cell.TrimEnd('m'), CultureInfo.InvariantCulture);

        // Continuous by time, every 2 s: a point when measuring starts and one every 2 s after,
        // named C1, C2, ... until Measure is tapped again; none after that.
        [Fact]
        public void ContinuousByTime_StoresAPointEveryIntervalUntilStopped() => StartCommandTests.Use(_ =>
        {
            Run(Job.Concat(new[] { "pick gridView 2", "tap cvw_survey_manage_survey_continuous" }).Concat(GnssStakeoutRoadTests.Antenna).Concat(new[] {
                "type survey_point_name_value C1", "type survey_continuous_time_interval 2", "tap survey_continuous_type_value", "tap survey_measure",
                "tap survey_point_code_value", "tap survey_point_code_value", "tap survey_measure", "tap survey_point_code_value", "tap survey_point_code_value" }));
            var rows = Points();
            Assert.Equal(new[] { "C1", "C2", "C3", "C4" }, rows.Select(r => r[1]));
            var times = rows.Select(r => DateTime.Parse(r[2], CultureInfo.InvariantCulture)).ToList();
            Assert.All(times.Skip(1).Zip(times), t => Assert.Equal(TimeSpan.FromSeconds(2), t.First - t.Second));
        }, Fixes(0.0001));

        // Continuous by distance, every 5 m, walking east 1.37 m a second: a point when measuring
        // starts and one each time 5 m from the last are covered (every 4 s, 5.48 m), until stopped.
        [Fact]
        public void ContinuousByDistance_StoresAPointEveryIntervalCoveredUntilStopped() => StartCommandTests.Use(_ =>
        {
            Run(Job.Concat(new[] { "pick gridView 2", "tap cvw_survey_manage_survey_continuous" }).Concat(GnssStakeoutRoadTests.Antenna).Concat(new[] {
                "type survey_point_name_value C1", "type survey_continuous_distance 5", "tap survey_measure",
                "tap survey_point_code_value", "tap survey_point_code_value", "tap survey_point_code_value", "tap survey_point_code_value",
                "tap survey_measure", "tap survey_point_code_value", "tap survey_point_code_value", "tap survey_point_code_value" }));
            var rows = Points();
            Assert.Equal(new[] { "C1", "C2", "C3" }, rows.Select(r => r[1]));
            var east = rows.Select(r => Metres(r[8])).ToList();
            Assert.All(east.Skip(1).Zip(east), e => Assert.InRange(e.First - e.Second, 5.47, 5.49));
        }, Fixes(0.00002));

        // Continuous by distance: the points kept as the distance is covered are stored with their
        // fix's PDOP (0.75 from the phone's 3 m accuracy), as the first one is, not with 0.
        [Fact]
        public void ContinuousByDistance_StoresThePdopOfEachFix() => StartCommandTests.Use(_ =>
        {
            Run(Job.Concat(new[] { "pick gridView 2", "tap cvw_survey_manage_survey_continuous" }).Concat(GnssStakeoutRoadTests.Antenna).Concat(new[] {
                "type survey_point_name_value C1", "type survey_continuous_distance 5", "tap survey_measure", "tap survey_point_code_value", "tap survey_point_code_value", "tap survey_measure" }));
            var data = PlatBase.GetService<IDataService>();
            var crs = PlatBase.GetService<ICoordSysService>().DefaultCrs;
            var points = data.ListPointsOfJob(PlatBase.GetService<IJobService>().GetActiveJob(), false, crs, FeatureFlag.All, FeatureSourceType.All, 0, 100);
            Assert.Equal(2, points.Count);
            Assert.All(points, p => Assert.Equal(0.75, data.GetPoint(p.Id, crs, crs).PDOP, 6));
        }, Fixes(0.00002));

        // Control point: the survey menu offers it on the RTK-over-NTRIP source, the receiver's
        // positions; the receiver surveys over an NTRIP caster, three epochs are taken and stored as
        // one point at their mean, flagged as a control point.
        [Fact]
        public void ControlPoint_OverNtrip_IsStoredAtTheMeanOfItsEpochs() => StartCommandTests.Use(_ =>
        {
            Run(Job);
            GnssSurveyTests.ConnectMockReceiver();
            try
            {
                var positions = PlatBase.GetService<IPositioningService>();
                var fixes = new List<PointPoco>();
                positions.PositionChanged += (o, p) => { lock (fixes) fixes.Add(p); };
                positions.UseInstrumentAsPositionSource();
                var ntrip = new RtkRtxPoco { LinkParameterType = LinkParameterType.InternalInternet, CorrectionDataSourceType = CorrectionDataSourceType.RTKNetwork,
                    RtkNetwork = new RtkNetworkPoco { Ip = "caster.example", Port = 2101, SelectedMountPoint = "M1", BroadcastFormat = "" } };
                var started = PlatBase.GetService<IReceiverService>().StartRtkRtx(ntrip, default);
                Assert.True(AndroidHost.RunUntil(() => started.IsCompleted, 10000));
                Assert.Equal(ReturnCode.Success, started.Result);
                // The receiver's internal antenna, 1.8 m.
                Run(new[] { "pick gridView 2", "tap cvw_survey_manage_survey_control_point", "type input_ai 1.8m", "tap button3" }
                    .Concat(new[] { "type survey_point_name_value K1", "type survey_point_epoches 3", "tap survey_measure" }));
                Assert.True(AndroidHost.RunUntil(() => StartProgram.Describe().Contains("survey_point_name_value: K2"), 20000), StartProgram.Describe());
                var row = Assert.Single(Points());
                Assert.Equal(("K1", "Control point"), (row[1], row[6]));
                // The mean of three of the fixes received: their mean latitude and longitude, as the app
                // stores them (the mock's fixes lie kilometres apart, over which the mean of their grid
                // coordinates leaves that point by metres to tens of metres far from the central meridian).
                List<PointPoco> taken;
                lock (fixes) taken = fixes.ToList();
                var means = from a in Enumerable.Range(0, taken.Count) from b in Enumerable.Range(a + 1, taken.Count - a - 1) from c in Enumerable.Range(b + 1, taken.Count - b - 1)
                            select new[] { taken[a], taken[b], taken[c] };
                var data = PlatBase.GetService<IDataService>();
                var crs = PlatBase.GetService<ICoordSysService>().DefaultCrs;
                var stored = data.GetPoint(data.ListPointsOfJob(PlatBase.GetService<IJobService>().GetActiveJob(), false, crs, FeatureFlag.All, FeatureSourceType.All, 0, 1)[0].Id, crs, crs);
                Assert.Contains(means, m => Math.Abs(m.Average(p => p.Latitude) - stored.Latitude) < 1e-8 && Math.Abs(m.Average(p => p.Longitude) - stored.Longitude) < 1e-8
                    && Math.Abs(m.Average(p => p.Elevation) - Metres(row[9])) < 1e-3);
            }
            finally
            {
                var disconnecting = PlatBase.GetService<IInstrumentService>().Disconnect("KeepRunning");
                AndroidHost.RunUntil(() => disconnecting.IsCompleted, 10000);
            }
        });
    }
}
