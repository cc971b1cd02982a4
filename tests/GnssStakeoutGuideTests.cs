using System;
using System.Linq;
using App.Services.Poco;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Start;
using Xunit;

namespace Tests
{
    /// <summary>
    /// GNSS stakeout guides on the phone's GPS, in GnssStakeoutRoadTests' job: the walk
    /// ends at the fix E 513699.4873 N 5772179.4593 (8.9 under the 1.8 m antenna); a walk along a
    /// parallel or meridian there is 0.1578° (0.2° · sin 52.1°) off the grid axis.
    /// </summary>
    public class GnssStakeoutGuideTests : IDisposable
    {
        private readonly GnssStakeoutRoadTests app = new();

        void IDisposable.Dispose() => app.Dispose();

        // Ten 1 s steps of the given latitude/longitude change until the fix, which then stays.
        private void WalkTo(double dLat, double dLon) => System.IO.File.WriteAllLines(Environment.GetEnvironmentVariable("ANDROID_STANDIN_POSITIONS"), Enumerable.Range(0, 400).Select(s =>
            $"{52.1 - dLat * Math.Clamp(129 - s, 0, 10):0.00000},{3.2 - dLon * Math.Clamp(129 - s, 0, 10):0.00000},10.7,3.0,2026-12-14T06:{s / 60:00}:{s % 60:00}Z"));

        private static string StakedOut(params string[] commands)
        {
            foreach (var c in commands)
                StartProgram.Run(c);
            Android.App.AndroidHost.Advance(200000);
            return StartProgram.Describe();
        }

        // Road R1 (due north along E 513700), station 100 on the centre line (N 5772200), walked south:
        // the target lies 20.5407 north, 0.5127 east, behind and on the left. The walk is 179.8422°,
        // the target 1.4298°: turn 178.41°, in whole degrees 178; d 20.5471, so forward
        // 20.5471·cos 178° = -20.5346 and left 20.5471·sin 178° = +0.7171 (it gave -0.7171, right).
        [Fact]
        public void RoadStakeout_TargetBehindOnTheLeft_IsToTheLeft()
        {
            app.StartInJob();
            WalkTo(-0.00001, 0);
            GnssStakeoutRoadTests.MakeRoad();
            var shown = StakedOut("pick gridView 3", "tap application_road_stakeout", "tap ib_select", "pick RoadTable 0",
                "tap stakeout_station_text", "type -1 100", "tap btnOK", "tap stakeout_start_btn");
            Assert.Contains("stakeout_leftright_value: 0.7171m", shown);
            Assert.Contains("stakeout_forwardbackward_value: -20.5346m", shown);
        }

        // Point T1 (N 5772200 E 513697), walked east and then standing: the guide stays facing the walk
        // (89.8422°). The target is at 353.0957°, 20.6907 away: 263.2535° to the right, so left
        // 20.5475 and back 2.4307 (standing, it went back to north: left 2.4873, forward 20.5407).
        [Fact]
        public void PointStakeout_StandingAfterAWalk_KeepsTheWalkedHeading()
        {
            app.StartInJob();
            WalkTo(0, 0.00001);
            var coordSys = PlatBase.GetService<App.Services.Interface.ICoordSysService>();
            var data = PlatBase.GetService<App.Services.Interface.IDataService>();
            var job = PlatBase.GetService<App.Services.Interface.IJobService>().GetActiveJob();
            Assert.True(data.SavePoint(new PointPoco { Name = "T1", North = 5772200, East = 513697, Elevation = 0, CoordinateType = CoordinateType.Grid,
                DataSetId = data.GetDatasetIdBySourceType(App.Services.Utils.FeatureSourceType.Manual, job.DataSetList) }, coordSys.GetCoordSys("UTM", "31 North"), coordSys.DefaultCrs, true, 0d, true).Status.IsSuccess());
            var shown = StakedOut(new[] { "pick gridView 2", "tap cvw_survey_manage_stakeout_point" }.Concat(GnssStakeoutRoadTests.Antenna)
                .Concat(new[] { "tap DownList", "tap SelectFromList", "pick list_view_point_list 0", "tap stakeoutStart" }).ToArray());
            Assert.Contains("name_leftRight: Go left", shown);
            Assert.Contains("point_leftRight: 20.5475m", shown);
            Assert.Contains("name_forwardBackWard: Go backward", shown);
            Assert.Contains("point_forwardBackWard: 2.4307m", shown);
        }

        // T1 and T2 listed, D1 defined ahead of T1 (the define screen saves it last in the job) and its stakeout stopped:
        // the screen left on T1 opens on T1 again, not on T2 (the job index went past D1 too).
        [Fact]
        public void PointStakeout_PastADefinedPoint_ReopensOnTheJobPointShown()
        {
            StartInJobWithT1AndT2();
            var shown = StakedOut(new[] { "pick gridView 2", "tap cvw_survey_manage_stakeout_point" }.Concat(GnssStakeoutRoadTests.Antenna)
                .Concat(new[] { "tap DownList", "tap SelectFromList", "pick list_view_point_list 0", "tap DownList", "tap Define", "type define_point_pointname D1",
                    "type define_point_north 5772210m", "type define_point_east 513697m", "type define_point_elevation 0m", "tap define_point_add",
                    "tap stakeoutStart", "tap stakeoutEnd", "tap btnOK", "back", "tap cvw_survey_manage_stakeout_point", "tap button3" }).ToArray());
            Assert.Contains("stakeoutPtName: T1", shown);
        }

        // T2, the job's last point, picked and its stakeout stopped (the next page is empty), then D1 defined: D1 is the target.
        [Fact]
        public void PointStakeout_PointDefinedAfterTheLastJobPoint_IsTheTarget()
        {
            StartInJobWithT1AndT2();
            var shown = StakedOut(new[] { "pick gridView 2", "tap cvw_survey_manage_stakeout_point" }.Concat(GnssStakeoutRoadTests.Antenna)
                .Concat(new[] { "tap DownList", "tap SelectFromList", "pick list_view_point_list 1", "tap stakeoutStart", "tap stakeoutEnd", "tap btnOK", "tap DownList", "tap Define",
                    "type define_point_pointname D1", "type define_point_north 5772210m", "type define_point_east 513697m", "type define_point_elevation 0m", "tap define_point_add" }).ToArray());
            Assert.Contains("stakeoutPtName: D1", shown);
        }

        // The app started in the job, with the job points T1 and T2.
        private void StartInJobWithT1AndT2()
        {
            app.StartInJob();
            var coordSys = PlatBase.GetService<App.Services.Interface.ICoordSysService>();
            var data = PlatBase.GetService<App.Services.Interface.IDataService>();
            var job = PlatBase.GetService<App.Services.Interface.IJobService>().GetActiveJob();
            foreach (var name in new[] { "T1", "T2" })
                Assert.True(data.SavePoint(new PointPoco { Name = name, North = 5772200, East = 513697, Elevation = 0, CoordinateType = CoordinateType.Grid,
                    DataSetId = data.GetDatasetIdBySourceType(App.Services.Utils.FeatureSourceType.Manual, job.DataSetList) }, coordSys.GetCoordSys("UTM", "31 North"), coordSys.DefaultCrs, true, 0d, true).Status.IsSuccess());
        }
    }
}
