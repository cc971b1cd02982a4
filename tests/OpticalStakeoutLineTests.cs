/*
 * Runs the started app through the optical line and alignment stakeout screens with scripted taps,
 * picks and typed values, then checks what was saved. Each stakeout test measures a sight on the
 * total station service and sets up line L1 or alignment A1 along the same 50 m north-running
 * geometry. It then steps to station 15 with an offset that places the target at N +5, E +4 from
 * ST1 and saves the staked point. AssertStakedAgainst recomputes the prism position from the sight
 * and compares it with the stored residuals. The other two tests cover leaving the screen after
 * the last line is deleted and a station typed in feet.
 */
using Android.App;
using App.Droid.Utils;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using Brimeto.Ems;
using Start;
using System;
using Xunit;

namespace Tests
{
    // The optical line / alignment stakeout screens' saved point, behind the TPSDK check.
    public partial class OpticalSurveyTests
    {
        // End and save, then OK on the name dialog: the staked point S1 (at the prism, reach r at azimuth 20 + HA from
        // ST1), stored as the screen stores it, keeps its residuals against the target staked, N +5, E +4 at 99 m, not the next station's.
        private static void AssertStakedAgainst(JobPoco job, PointPoco sight, string endAndSave, string name, FeatureSourceType kind)
        {
            foreach (var command in new[] { "tap " + endAndSave, "tap btnOK", "type " + name + " S1", "tap btnOK" })
                StartProgram.Run(command);
            var data = PlatBase.GetService<IDataService>();
            var crs = PlatBase.GetService<ICoordSysService>().GetCoordSys("UTM", "33 North");
            // The saved point must be the only one in the layer for its source type, Staked for
            // lines and Survey for alignments, so no other save may land there.
            var staked = Assert.Single(data.ListPointsOfDataLayer(data.GetDatasetIdBySourceType(kind, job.DataSetList), false, crs));
            // Angles in degrees are converted with rad. The slope distance is scaled by Ppm, and
            // the horizontal reach r is slope × sin VA, times 0.9996.
            double rad = Math.PI / 180, az = (20 + sight.HA) * rad, slope = sight.SD * Ppm, r = slope * Math.Sin(sight.VA * rad) * 0.9996;
            // The north and east residuals are the prism's position from ST1 along azimuth az,
            // less the target's N +5 and E +4, checked to within 5 mm.
            Assert.Equal(r * Math.Cos(az) - 5, staked.OffsetNorth, 0.005);
            Assert.Equal(r * Math.Sin(az) - 4, staked.OffsetEast, 0.005);
            // The up residual is the height worked out from the sight's vertical part, less the 99
            // m design elevation typed on the screen.
            Assert.Equal(100 + slope * Math.Cos(sight.VA * rad) + 1.5 - 1.8 - 99, staked.OffsetUp, 0.005);
        }

        // The line L1 due north 6 m east of ST1 from 10 m south of it; station 15, offset -2 (right +) is N +5, E +4.
        [Fact]
        public void LineStakeout_SavedPoint_KeepsResidualsAgainstTheStakedTarget()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                // The sight is measured before the screen opens, so its values can give the
                // expected residuals.
                var sight = Done(PlatBase.GetService<ITotalStationService>().MeasureAsync(new OpticalMeasureParam { MeasurementType = MeasurementType.Slope }));
                var data = PlatBase.GetService<IDataService>();
                // L1 runs from N 5499990 to N 5500040 at E 400006, which is 50 m due north.
                // Station 15 lies at N 5500005, and an offset of −2 with right positive moves 2 m
                // west to E 400004. Against ST1, 10 m north and 6 m west of the start, that is N
                // +5, E +4.
                Assert.True(data.SaveLine(new LinePoco { Name = "L1", StartPosition = new PointPoco { North = 5499990, East = 400006 }, EndPosition = new PointPoco { North = 5500040, East = 400006 },
                    Interval = 5, DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, job.DataSetList) }).Status.IsSuccess());
                main.StartActivity(new Android.Content.Intent(main, typeof(App.Droid.Activities.StakeoutLineOpticalActivity))
                    .PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new LineStakeoutParam { lineType = LineType.Line })));
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutLineOpticalActivity, 5000), StartProgram.Describe());
                StartProgram.Run("tap stakeoutLineSelectFromList");
                StartProgram.Run("pick dataLinesList 0");
                // Picking from the list leaves the screen, so the test waits until the screen is
                // current again before typing.
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutLineOpticalActivity, 5000), StartProgram.Describe());
                // Three taps step the station by the 5 m interval to 15; the offset and design
                // elevation are typed with their m unit.
                foreach (var command in new[] { "tap stakeoutLineRight", "tap stakeoutLineRight", "tap stakeoutLineRight", "type stakeoutLineOffset -2m",
                    "type stakeoutLineDesignElevation 99m", "tap start" })
                    StartProgram.Run(command);
                // The left/right text being filled shows that stakeout has begun before the point
                // is saved.
                Assert.True(AndroidHost.RunUntil(() => Text(App.Droid.Resource.Id.stakeoutLineLeftRightText) != "", 5000), StartProgram.Describe());
                AssertStakedAgainst(job, sight, "endAndSave", "saveptname", FeatureSourceType.Staked);
            });
        }

        // The alignment A1 along L1 above (due north from 10 m south of ST1, 6 m east of it), picked on the optical
        // alignment stakeout screen.
        private static void OpenAlignmentA1(Activity main, IJobService jobs)
        {
            // A single straight element of azimuth 0 and length 50, from the same start point as
            // L1, gives the same geometry as the line test.
            var alignment = new App.Services.Roads.AlignmentHorizontal
            {
                Name = "A1", Interval = 5, StartStation = 0, EndStation = 50, horizontalDefineMethod = App.Services.Roads.AlignmentHorizontalDefineMethod.Element,
                alignmentIntersectionPoints = new System.Collections.Generic.List<App.Services.Roads.AlignmentIntersectionPoint>(),
                alignmentHorizontalElements = new System.Collections.Generic.List<App.Services.Roads.AlignmentHorizontalElement>
                {
                    new App.Services.Roads.AlignmentHorizontalElement { type = App.Services.Roads.AlignmentHorizontalElementType.Line, azimuth = 0, startStation = 0, endStation = 50, length = 50,
                        startPoint = new PointPoco { North = 5499990, East = 400006 } },
                },
            };
            var roads = PlatBase.GetService<IRoadService>();
            // The element calculation must succeed before the alignment is created in the active
            // job.
            Assert.True(roads.CalculateHorizontalAlignmentElements(alignment));
            Assert.True(roads.CreateAlignment(alignment, jobs.GetActiveJob()).Status.IsSuccess());
            var screen = typeof(App.Droid.Activities.StakeoutAlignmentOpticalActivity);
            main.StartActivity(new Android.Content.Intent(main, screen).PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new AlignmentStakeoutParam())));
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current?.GetType() == screen, 5000), StartProgram.Describe());
            foreach (var command in new[] { "tap Select_StakeoutAlignmentOptical", "pick data_alignments_table 0" })
                StartProgram.Run(command);
            // Picking leaves the screen, so the helper waits for it again and returns with A1
            // chosen.
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current?.GetType() == screen, 5000), StartProgram.Describe());
        }

        // The alignment A1 along L1 above; station 15, offset 2 (left +) is N +5, E +4.
        [Fact]
        public void AlignmentStakeout_SavedPoint_KeepsResidualsAgainstTheStakedTarget()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                var sight = Done(PlatBase.GetService<ITotalStationService>().MeasureAsync(new OpticalMeasureParam { MeasurementType = MeasurementType.Slope }));
                OpenAlignmentA1(main, jobs);
                // On this screen the offset is positive to the left, so +2 puts the target on the
                // same west side as −2 does on the line screen.
                foreach (var command in new[] { "tap StationRight_StakeoutAlignmentOptical", "tap StationRight_StakeoutAlignmentOptical", "tap StationRight_StakeoutAlignmentOptical",
                    "type Offset_StakeoutAlignmentOptical 2m", "type DesignElevation_StakeoutAlignmentOptical 99m", "tap Start_StakeoutAlignmentOptical" })
                    StartProgram.Run(command);
                Assert.True(AndroidHost.RunUntil(() => Text(App.Droid.Resource.Id.LeftRight_Text_StakeoutAlignmentOptical) != "", 5000), StartProgram.Describe());
                // Alignment stakeout stores its point under the Survey source type and names it
                // through a differently named field.
                AssertStakedAgainst(job, sight, "EndAndSave_StakeoutAlignmentOptical", "SaveName_Point", FeatureSourceType.Survey);
            });
        }

        // The line last staked (L1 above) is deleted from the job; back on the line stakeout screen the Home arrow still leaves it.
        [Fact]
        public void LineStakeout_LastLineDeleted_HomeLeavesTheScreen()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                var data = PlatBase.GetService<IDataService>();
                // The line's data set id is kept because deleting the line later needs it.
                int lines = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, job.DataSetList);
                Assert.True(data.SaveLine(new LinePoco { Name = "L1", StartPosition = new PointPoco { North = 5499990, East = 400006 }, EndPosition = new PointPoco { North = 5500040, East = 400006 },
                    Interval = 5, DataSetId = lines }).Status.IsSuccess());
                var screen = typeof(App.Droid.Activities.StakeoutLineOpticalActivity);
                // Open is called twice, so the screen is entered the same way before and after the
                // deletion.
                void Open()
                {
                    main.StartActivity(new Android.Content.Intent(main, screen)
                        .PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new LineStakeoutParam { lineType = LineType.Line })));
                    Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current?.GetType() == screen, 5000), StartProgram.Describe());
                }
                Open();
                foreach (var command in new[] { "tap stakeoutLineSelectFromList", "pick dataLinesList 0", "home" })
                    StartProgram.Run(command);
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current?.GetType() != screen, 5000), StartProgram.Describe());
                // The deletion goes by the id of the active job's LastStakeoutLine and the data
                // set L1 was saved in.
                Assert.True(data.DeleteGeometry(jobs.GetActiveJob().LastStakeoutLine.Id, lines).Status.IsSuccess());
                Open();
                // With its last line gone, Home must still take the reopened screen away.
                StartProgram.Run("home");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current?.GetType() != screen, 5000), StartProgram.Describe());
            });
        }

        // Feet shown: the station typed in the station field's dialog, 150 ft (45.72 m), is checked against A1's range in meters (0 to 50) and taken.
        [Fact]
        public void AlignmentStakeout_StationTypedInFeet_IsCheckedInMeters()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                // Unit.Length is static and is seen by later tests, so its value is saved here and
                // restored in finally even when an assertion fails.
                var length = App.Droid.Utils.UnitDecimal.Unit.Length;
                try
                {
                    App.Droid.Utils.UnitDecimal.Unit.Length = Brimeto.Ems.Units.DistanceType.Feet;
                    OpenAlignmentA1(main, jobs);
                    // 150 × 0.3048 = 45.72 m lies inside 0 to 50, whereas 150 read as metres would
                    // fall outside A1's range.
                    foreach (var command in new[] { "tap Station_StakeoutAlignmentOptical", "type -1 150", "tap btnOK" })
                        StartProgram.Run(command);
                    var station = AndroidHost.Current.FindViewById<App.Droid.CustomViews.StationEditText>(App.Droid.Resource.Id.Station_StakeoutAlignmentOptical);
                    // The station held by the field is in metres and is compared to three
                    // decimals.
                    Assert.Equal(45.72, station.Station, 3);
                }
                finally
                {
                    App.Droid.Utils.UnitDecimal.Unit.Length = length;
                }
            });
        }
    }
}
