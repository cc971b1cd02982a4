using System;
using System.Globalization;
using Android.App;
using Brimeto.Ems;
using App.Services.Poco;
using Start;
using App.Services.Interface;
using Brimeto.Ems.Definition;
using App.Services.Utils;
using App.Droid.Utils;
using Xunit;

namespace Tests
{
    // The optical stakeout screens on the mock total station, behind the TPSDK check as OnTheStartedApp starts: the
    // sight (HA near the circle's zero, azimuth 20 + HA) taken once to place the target, then the screen's own measure.
    public partial class OpticalSurveyTests
    {
        // The screen's value of a view, as its getter gives it (metres, decimal degrees).
        private static double Value(int id) => double.Parse(AndroidHost.Current.FindViewById(id) is App.Droid.CustomViews.AngleTextView angle
            ? angle.AngleText : AndroidHost.Current.FindViewById<App.Droid.CustomViews.DistanceTextView>(id).DistanceText, CultureInfo.InvariantCulture);

        private static string Text(int id) => AndroidHost.Current.FindViewById<Android.Widget.TextView>(id).Text;

        // The point T1 lies 15 m from the station, 7 degrees off the sight across the circle's zero (right of it when the
        // prism reads just below 360, left when just above 0), at 99 m. By hand: turn by +7 or -7 (not 353), the target
        // 15 sin 7 to that side, 15 cos 7 less the prism's reach back (beyond the prism), the prism's height less 99 down.
        [Fact]
        public void PointStakeout_OnTheOpticalScreen_GivesTurnOffsetsAndSidesAsByHand()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                var sight = Done(PlatBase.GetService<ITotalStationService>().MeasureAsync(new OpticalMeasureParam { MeasurementType = MeasurementType.Slope }));
                var data = PlatBase.GetService<IDataService>();
                var coordSys = PlatBase.GetService<ICoordSysService>();
                double rad = Math.PI / 180, turn = sight.HA > 180 ? 7 : -7, az = (20 + sight.HA + turn) * rad;
                var target = new PointPoco { Name = "T1", North = 5500000 + 15 * Math.Cos(az), East = 400000 + 15 * Math.Sin(az), Elevation = 99,
                    SourceType = FeatureSourceType.Measured, DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, job.DataSetList), CoordinateType = CoordinateType.Grid };
                Assert.True(data.SavePoint(target, coordSys.GetCoordSys("UTM", "33 North"), coordSys.DefaultCrs, true).Status.IsSuccess());

                main.StartActivity(new Android.Content.Intent(main, typeof(App.Droid.Activities.StakeoutPointOpticalActivity)));
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutPointOpticalActivity, 5000), StartProgram.Describe());
                StartProgram.Run("tap DownList");
                StartProgram.Run("tap SelectFromList");
                StartProgram.Run("pick list_view_point_list 0");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutPointOpticalActivity, 5000), StartProgram.Describe());
                StartProgram.Run("tap ButtonStart");
                Assert.True(AndroidHost.RunUntil(() => Text(App.Droid.Resource.Id.LeftRightText) != "", 5000), StartProgram.Describe());

                double slope = sight.SD * Ppm, zenith = sight.VA * rad, reach = slope * Math.Sin(zenith) * 0.9996;
                Assert.Equal((turn > 0 ? "Right" : "Left", "Backward", "Down"), (Text(App.Droid.Resource.Id.LeftRightText),
                    Text(App.Droid.Resource.Id.ForwardBackwardText), Text(App.Droid.Resource.Id.DownUpText)));
                Assert.Equal(turn, Value(App.Droid.Resource.Id.HAOffset), 0.001);
                Assert.Equal(15 * Math.Sin(7 * rad), Value(App.Droid.Resource.Id.LeftRight), 0.001);
                Assert.Equal(15 * Math.Cos(7 * rad) - reach, Value(App.Droid.Resource.Id.ForwardBackward), 0.005);
                Assert.Equal(100 + slope * Math.Cos(zenith) + 1.5 - 1.8 - 99, Value(App.Droid.Resource.Id.DownUp), 0.005);
            });
        }

        // A staked point, which the stakeout leaves out of its points, picked on the map: by hand the point screen's loading
        // dialog closes once the job's points are searched, leaving the screen usable.
        [Fact]
        public void PointStakeout_AStakedPointPickedOnTheMap_ClosesTheLoadingDialog()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                var data = PlatBase.GetService<IDataService>();
                var coordSys = PlatBase.GetService<ICoordSysService>();
                var staked = new PointPoco { Name = "S1", North = 5500010, East = 400000, Elevation = 100,
                    SourceType = FeatureSourceType.MeasuredStakeout, DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.MeasuredStakeout, job.DataSetList), CoordinateType = CoordinateType.Grid };
                Assert.True(data.SavePoint(staked, coordSys.GetCoordSys("UTM", "33 North"), coordSys.DefaultCrs, true).Status.IsSuccess());

                main.StartActivity(new Android.Content.Intent(main, typeof(App.Droid.Activities.StakeoutPointOpticalActivity)));
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutPointOpticalActivity, 5000), StartProgram.Describe());
                var pick = new Android.Content.Intent().PutExtra(ConstValue.NavBackKey, Newtonsoft.Json.JsonConvert.SerializeObject(staked));
                AndroidHost.Current.FragmentManager.FindFragmentById(App.Droid.Resource.Id.StakeoutPoint)
                    .OnActivityResult(App.Droid.Utils.AtomRequestCode.get_point_select_from_map, Result.Ok, pick);
                Assert.Contains("Loading…", StartProgram.Describe());
                Assert.True(AndroidHost.RunUntil(() => !StartProgram.Describe().Contains("Loading…"), 5000), StartProgram.Describe());
            });
        }

        // T1 and T2 listed, D1 defined ahead of T1 (the define screen saves it last in the job) and its stakeout stopped:
        // T1 is shown, and the screen left there opens on T1 again, not on T2 (the job index went past D1 too).
        [Fact]
        public void PointStakeout_PastADefinedPoint_ReopensOnTheJobPointShown()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                OpenPointStakeoutWithT1AndT2(main, job);
                foreach (var c in new[] { "tap DownList", "tap SelectFromList", "pick list_view_point_list 0", "tap DownList", "tap Define", "type define_point_pointname D1",
                    "type define_point_north 5500020m", "type define_point_east 400000m", "type define_point_elevation 100m", "tap define_point_add" })
                    StartProgram.Run(c);
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutPointOpticalActivity && Text(App.Droid.Resource.Id.PointName) == "D1", 5000), StartProgram.Describe());
                StartProgram.Run("tap ButtonStart");
                Assert.True(AndroidHost.RunUntil(() => Text(App.Droid.Resource.Id.LeftRightText) != "", 5000), StartProgram.Describe());
                StartProgram.Run("tap ButtonEnd");
                StartProgram.Run("tap btnOK");
                Assert.Equal("T1", Text(App.Droid.Resource.Id.PointName));
                StartProgram.Run("back");
                main.StartActivity(new Android.Content.Intent(main, typeof(App.Droid.Activities.StakeoutPointOpticalActivity)));
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutPointOpticalActivity && Text(App.Droid.Resource.Id.PointName) != "", 5000), StartProgram.Describe());
                Assert.Equal("T1", Text(App.Droid.Resource.Id.PointName));
            });
        }

        // T2, the job's last point, picked and its stakeout stopped (the next page is empty), then D1 defined: D1 is the target.
        [Fact]
        public void PointStakeout_PointDefinedAfterTheLastJobPoint_IsTheTarget()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                OpenPointStakeoutWithT1AndT2(main, job);
                foreach (var c in new[] { "tap DownList", "tap SelectFromList", "pick list_view_point_list 1" })
                    StartProgram.Run(c);
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutPointOpticalActivity && Text(App.Droid.Resource.Id.PointName) == "T2", 5000), StartProgram.Describe());
                StartProgram.Run("tap ButtonStart");
                Assert.True(AndroidHost.RunUntil(() => Text(App.Droid.Resource.Id.LeftRightText) != "", 5000), StartProgram.Describe());
                foreach (var c in new[] { "tap ButtonEnd", "tap btnOK", "tap DownList", "tap Define", "type define_point_pointname D1", "type define_point_north 5500020m",
                    "type define_point_east 400000m", "type define_point_elevation 100m", "tap define_point_add" })
                    StartProgram.Run(c);
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutPointOpticalActivity && Text(App.Droid.Resource.Id.PointName) == "D1", 5000), StartProgram.Describe());
            });
        }

        // The alignment A1 runs along the sight, 4 m to one side of the station (right of it when the prism reads just
        // below 360, left when just above 0); the target at station 15 is typed 2 m toward the sight, "Left +, right -".
        // By hand, as the point screen names them: the target 2 m to that side of the sight, a turn of atan(2/15) that
        // way, the prism 4 m off the alignment on the other side, back and toward the start by 15 less its reach, down.
        [Fact]
        public void AlignmentStakeout_OnTheOpticalScreen_NamesOffsetAndSidesAsThePointScreen()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                var sight = Done(PlatBase.GetService<ITotalStationService>().MeasureAsync(new OpticalMeasureParam { MeasurementType = MeasurementType.Slope }));
                double rad = Math.PI / 180, side = sight.HA > 180 ? 1 : -1, az = (20 + sight.HA) % 360;
                var alignment = new App.Services.Roads.AlignmentHorizontal
                {
                    Name = "A1", Interval = 5, StartStation = 0, EndStation = 100, horizontalDefineMethod = App.Services.Roads.AlignmentHorizontalDefineMethod.Element,
                    alignmentIntersectionPoints = new System.Collections.Generic.List<App.Services.Roads.AlignmentIntersectionPoint>(),
                    alignmentHorizontalElements = new System.Collections.Generic.List<App.Services.Roads.AlignmentHorizontalElement>
                    {
                        new App.Services.Roads.AlignmentHorizontalElement { type = App.Services.Roads.AlignmentHorizontalElementType.Line, azimuth = az, startStation = 0, endStation = 100, length = 100,
                            startPoint = new PointPoco { North = 5500000 - 4 * side * Math.Sin(az * rad), East = 400000 + 4 * side * Math.Cos(az * rad) } },
                    },
                };
                var roads = PlatBase.GetService<App.Services.Interface.IRoadService>();
                Assert.True(roads.CalculateHorizontalAlignmentElements(alignment));
                Assert.True(roads.CreateAlignment(alignment, jobs.GetActiveJob()).Status.IsSuccess());

                var screen = typeof(App.Droid.Activities.StakeoutAlignmentOpticalActivity);
                bool Shown() => AndroidHost.RunUntil(() => AndroidHost.Current?.GetType() == screen, 5000);
                main.StartActivity(new Android.Content.Intent(main, screen).PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new AlignmentStakeoutParam())));
                Assert.True(Shown(), StartProgram.Describe());
                foreach (var command in new[] { "tap Select_StakeoutAlignmentOptical", "pick data_alignments_table 0" })
                    StartProgram.Run(command);
                Assert.True(Shown(), StartProgram.Describe());
                foreach (var command in new[] { "tap StationRight_StakeoutAlignmentOptical", "tap StationRight_StakeoutAlignmentOptical", "tap StationRight_StakeoutAlignmentOptical",
                    "type Offset_StakeoutAlignmentOptical " + (2 * side).ToString(CultureInfo.InvariantCulture) + "m",
                    "type DesignElevation_StakeoutAlignmentOptical 99m", "tap Start_StakeoutAlignmentOptical" })
                    StartProgram.Run(command);
                Assert.True(AndroidHost.RunUntil(() => Text(App.Droid.Resource.Id.LeftRight_Text_StakeoutAlignmentOptical) != "", 5000), StartProgram.Describe());

                double slope = sight.SD * Ppm, zenith = sight.VA * rad, reach = slope * Math.Sin(zenith) * 0.9996;
                Assert.Equal("Offset(Left +, right −)", Text(App.Droid.Resource.Id.Offset_Text_StakeoutAlignmentOptical));
                Assert.Equal((side > 0 ? "Right of line" : "Left of line", "Offset back", "Offset down", side > 0 ? "Offset left" : "Offset right", "Offset to start"),
                    (Text(App.Droid.Resource.Id.LeftRight_Text_StakeoutAlignmentOptical), Text(App.Droid.Resource.Id.ForwardBackward_Text_StakeoutAlignmentOptical),
                    Text(App.Droid.Resource.Id.DownUp_Text_StakeoutAlignmentOptical), Text(App.Droid.Resource.Id.ToAlignmentOffset_Text_StakeoutAlignmentOptical),
                    Text(App.Droid.Resource.Id.ToTargetOffset_Text_StakeoutAlignmentOptical)));
                Assert.Equal(side * Math.Atan(2 / 15.0) / rad, Value(App.Droid.Resource.Id.HaOffset_StakeoutAlignmentOptical), 0.001);
                Assert.Equal(2, Value(App.Droid.Resource.Id.LeftRight_StakeoutAlignmentOptical), 0.001);
                Assert.Equal(4, Value(App.Droid.Resource.Id.ToAlignmentOffset_StakeoutAlignmentOptical), 0.001);
                Assert.Equal(15 - reach, Value(App.Droid.Resource.Id.ForwardBackward_StakeoutAlignmentOptical), 0.005);
                Assert.Equal(15 - reach, Value(App.Droid.Resource.Id.ToTargetOffset_StakeoutAlignmentOptical), 0.005);
                Assert.Equal(100 + slope * Math.Cos(zenith) + 1.5 - 1.8 - 99, Value(App.Droid.Resource.Id.DownUp_StakeoutAlignmentOptical), 0.005);
            });
        }

        // The optical point stakeout opened on the job points T1 and T2.
        private static void OpenPointStakeoutWithT1AndT2(Activity main, JobPoco job)
        {
            var data = PlatBase.GetService<IDataService>();
            var coordSys = PlatBase.GetService<ICoordSysService>();
            foreach (var (name, north) in new[] { ("T1", 5500010.0), ("T2", 5500012.0) })
                Assert.True(data.SavePoint(new PointPoco { Name = name, North = north, East = 400000, Elevation = 100, SourceType = FeatureSourceType.Measured,
                    DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, job.DataSetList), CoordinateType = CoordinateType.Grid },
                    coordSys.GetCoordSys("UTM", "33 North"), coordSys.DefaultCrs, true).Status.IsSuccess());
            main.StartActivity(new Android.Content.Intent(main, typeof(App.Droid.Activities.StakeoutPointOpticalActivity)));
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutPointOpticalActivity, 5000), StartProgram.Describe());
        }
    }
}
