using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Roads;
using App.Services.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Start;
using Xunit;

namespace Tests
{
    /// <summary>
    /// GNSS stakeout screens from the start command: the sides, offsets and station
    /// they name for a known geometry, as the point screen names them. The job and fixes are
    /// GnssStakeoutRoadTests' (UTM 31 North, E 513699.4873 N 5772179.4593, 8.9 under the 1.8 m
    /// antenna; standing still, the heading is north). The target by hand: N 5772200 E 513697 El 0,
    /// 2.4873 left, 20.5407 forward, 8.9 down.
    /// </summary>
    public class GnssStakeoutSidesTests : IDisposable
    {
        private readonly GnssStakeoutRoadTests app = new GnssStakeoutRoadTests();

        public void Dispose() => app.Dispose();

        private static readonly PointPoco South = new PointPoco { North = 5772100, East = 513695, Elevation = 0 };

        private static JobPoco Job => PlatBase.GetService<IJobService>().GetActiveJob();

        private static void Run(params string[] commands)
        {
            foreach (var c in commands)
                StartProgram.Run(c);
        }

        // A station typed in the station field's dialog.
        private static void TypeStation(string field, string station) => Run("tap " + field, "type -1 " + station, "tap btnOK");

        // The screen, once the fixes have come in after Start, shows each of the texts.
        private static void StakedShows(string start, params string[] texts)
        {
            Run("tap " + start);
            AndroidHost.Advance(200000);
            var shown = StartProgram.Describe();
            Assert.All(texts, t => Assert.Contains(t, shown));
        }

        // Line L1, due north along E 513695: at station 100, offset 2 (right, the side the
        // current offset is positive on), the target is the point screen's.
        [Fact]
        public void LineStakeout_NamesSidesAsThePointScreen()
        {
            app.StartInJob();
            var data = PlatBase.GetService<IDataService>();
            var line = new LinePoco { Name = "L1", StartPosition = South, EndPosition = new PointPoco { North = 5772300, East = 513695 }, Interval = 10 };
            line.DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, Job.DataSetList);
            data.SaveLine(line);
            Run(new[] { "pick gridView 2", "tap cvw_survey_manage_stakeout_line", "pick listView 0" }.Concat(GnssStakeoutRoadTests.Antenna)
                .Concat(new[] { "tap stakeoutLineOperSelectList", "pick dataLinesList 0", "type stakeoutOffset 2m" }).ToArray());
            TypeStation("stakeoutLineStation", "100");
            StakedShows("stakeoutLineStart", "stakeoutCurrentStation: 0+079.4593m", "stakeoutToLineOffsetText: Right offset", "stakeoutToLineOffset: 4.4873m",
                "stakeoutTargetOffsetText: Station back offset", "stakeoutTargetOffset: 20.5407m", "stakeoutToUpText: Down", "stakeoutToUp: 8.9000m",
                "stakeoutLeftRightText: Left to target", "stakeoutLeftRight: 2.4873m", "stakeoutForwardBackwardText: Forward to target", "stakeoutForwardBackward: 20.5407m");
        }

        // The same target as a job point on the point screen.
        [Fact]
        public void PointStakeout_NamesTheSidesByHand()
        {
            app.StartInJob();
            var coordSys = PlatBase.GetService<ICoordSysService>();
            var data = PlatBase.GetService<IDataService>();
            var target = new PointPoco { Name = "T1", North = 5772200, East = 513697, Elevation = 0, CoordinateType = CoordinateType.Grid,
                DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.Manual, Job.DataSetList) };
            Assert.True(data.SavePoint(target, coordSys.GetCoordSys("UTM", "31 North"), coordSys.DefaultCrs, true, 0d, true).Status.IsSuccess());
            Run(new[] { "pick gridView 2", "tap cvw_survey_manage_stakeout_point" }.Concat(GnssStakeoutRoadTests.Antenna)
                .Concat(new[] { "tap DownList", "tap SelectFromList", "pick list_view_point_list 0" }).ToArray());
            StakedShows("stakeoutStart", "name_toUp: Cut", "point_toUp: 8.9000m", "name_leftRight: Go left", "point_leftRight: 2.4873m",
                "name_forwardBackWard: Go forward", "point_forwardBackWard: 20.5407m");
        }

        // Arc A1, clockwise (centre right of the chord), radius 10 about a centre 4 m east of the
        // fix: the fix lies 6 m inside the radius, which is the inner side on any arc.
        [Fact]
        public void ClockwiseArcStakeout_NamesInsideTheRadiusInner()
        {
            app.StartInJob();
            var coordSys = PlatBase.GetService<ICoordSysService>();
            var data = PlatBase.GetService<IDataService>();
            var cogo = PlatBase.GetService<IAtomCogoService>();
            var start = new GeometryPointPoco { North = 5772179.4593 - 8, East = 513703.4873 - 6 };
            var end = new GeometryPointPoco { North = 5772179.4593 + 8, East = 513703.4873 - 6 };
            var geometry = cogo.CalcGeometryArcPoco(ArcType.TwoPointsAndRadius, LineDirection.Clockwise, ArcCenterLiesAtChord.Right, start, end, null, null, 10);
            var arc = new ArcPoco
            {
                Name = "A1", DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, Job.DataSetList), StartAngle = geometry.StartAngle,
                EndAngle = geometry.EndAngle, Center = geometry.Center, Radius = 10, StartPoint = new PointPoco { North = start.North, East = start.East },
                EndPoint = new PointPoco { North = end.North, East = end.East }, ArcType = ArcType.TwoPointsAndRadius, Direction = LineDirection.Clockwise,
                ArcCenterLiesAtChord = ArcCenterLiesAtChord.Right, Interval = 1, StartStation = 0,
            };
            arc.Length = cogo.CalcArcLength(arc);
            Assert.True(data.SaveArc(arc, coordSys.GetCoordSys("UTM", "31 North"), coordSys.DefaultCrs, true, true).Status.IsSuccess());
            Run(new[] { "pick gridView 2", "tap cvw_survey_manage_stakeout_line", "pick listView 1" }.Concat(GnssStakeoutRoadTests.Antenna)
                .Concat(new[] { "tap stakeoutLineOperSelectList", "pick dataArcList 0" }).ToArray());
            StakedShows("stakeoutLineStart", "stakeoutToLineOffsetText: Inner offset", "stakeoutToLineOffset: 6.0000m");
        }

        // Alignment A1 along L1's line, walked north to the fix after Start: at station 100,
        // offset 2, each row's name is the side its positive value stands for.
        [Fact]
        public void AlignmentStakeout_NamesTheSideOfEachValue()
        {
            app.StartInJob();
            // 11 m south until Start, then a walk north to the fix, which stays.
            File.WriteAllLines(Environment.GetEnvironmentVariable("ANDROID_STANDIN_POSITIONS"), Enumerable.Range(0, 400).Select(s =>
                $"{52.0999 + Math.Clamp(s - 119, 0, 10) * 0.00001:0.00000},3.2,10.7,3.0,2026-12-14T06:{s / 60:00}:{s % 60:00}Z"));
            var alignment = new AlignmentHorizontal
            {
                Name = "A1", Interval = 10, StartStation = 0, EndStation = 200, horizontalDefineMethod = AlignmentHorizontalDefineMethod.Element,
                alignmentIntersectionPoints = new List<AlignmentIntersectionPoint>(),
                alignmentHorizontalElements = new List<AlignmentHorizontalElement>
                {
                    new AlignmentHorizontalElement { type = AlignmentHorizontalElementType.Line, startPoint = South, azimuth = 0, startStation = 0, endStation = 200, length = 200 },
                },
            };
            var roads = PlatBase.GetService<IRoadService>();
            Assert.True(roads.CalculateHorizontalAlignmentElements(alignment));
            Assert.True(roads.CreateAlignment(alignment, Job).Status.IsSuccess());
            Run(new[] { "pick gridView 2", "tap cvw_survey_manage_stakeout_alignment" }.Concat(GnssStakeoutRoadTests.Antenna)
                .Concat(new[] { "tap ib_select", "pick data_alignments_table 0", "type stakeout_offset_text 2m" }).ToArray());
            TypeStation("stakeout_station_text", "100");
            // Left and forward as the service's walk gives them (its turn angle in whole degrees: 7).
            StakedShows("stakeout_start_btn", "stakeout_to_alignment_station_text: 0+079.4593m", "tv_to_alignment_offset: Right offset",
                "stakeout_to_alignment_offset_text: 4.4873m", "tv_to_up: Fill", "stakeout_up_value: -8.9000m", "tv_left_right: Go left",
                "stakeout_leftright_value: 2.5216m", "tv_forward_backward: Go forward", "stakeout_forwardbackward_value: 20.5365m");
        }
            // Road R1 (GnssStakeoutRoadTests'), due north along E 513700: a station typed in the
        // station's dialog is the one staked (the centre line at N 5772200, 20.5471 ahead).
        [Fact]
        public void RoadStakeout_StakesTheTypedStation()
        {
            app.StartInJob();
            GnssStakeoutRoadTests.MakeRoad();
            Run("pick gridView 3", "tap application_road_stakeout", "tap ib_select", "pick RoadTable 0");
            TypeStation("stakeout_station_text", "100");
            StakedShows("stakeout_start_btn", "stakeout_station_text: 0+100.0000m", "stakeout_forwardbackward_value: 20.5471m", "stakeout_leftright_value: 0.0000m");
        }
            // Transition T1, a clothoid turning left from S 513699.4873 north (radius 200 after 150 m):
        // at the fix's station (79.25) it lies 2.78 m west (l³/6RL), so the fix is right of it, on its outer side.
        [Fact]
        public void LeftTurningTransitionStakeout_NamesTheRightSideOuter()
        {
            app.StartInJob();
            var coordSys = PlatBase.GetService<ICoordSysService>();
            var data = PlatBase.GetService<IDataService>();
            var start = new PointPoco { North = 5772100, East = 513699.4873, CoordinateType = CoordinateType.Grid };
            var transition = new TransitionPoco
            {
                Name = "T1", DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, Job.DataSetList), TransitionType = TransitionType.Clothoid,
                Direction = LineDirection.Left, StartPointGeometry = start, StartPoint = start, Azimuth = 0, Length = 150,
                StartRadius = Constants.infinity, EndRadius = 200, Interval = 10, StartStation = 0,
            };
            transition.EndPointGeometry = PlatBase.GetService<IAtomCogoService>().CalcTransitionCoordinateByStation(transition, transition.Length);
            Assert.True(data.SaveTransition(transition, coordSys.GetCoordSys("UTM", "31 North"), coordSys.DefaultCrs, true).Status.IsSuccess());
            Run(new[] { "pick gridView 2", "tap cvw_survey_manage_stakeout_line", "pick listView 2" }.Concat(GnssStakeoutRoadTests.Antenna)
                .Concat(new[] { "tap stakeoutLineOperSelectList", "pick TransitionTable 0" }).ToArray());
            StakedShows("stakeoutLineStart", "stakeoutCurrentStation: 0+079.2526m", "stakeoutToLineOffsetText: Gradual outer offset", "stakeoutToLineOffset: 2.7788m");
        }
    }
}
