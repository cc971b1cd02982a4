using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Roads;
using App.Services.Utils;
using Start;
using Xunit;

namespace Tests
{
    /// <summary>
    /// GNSS survey, stakeout and road screens from the start command: a UTM 31 North job, the phone's
    /// GPS at a fixed position (ANDROID_STANDIN_POSITIONS), antenna "Undefined" 1.8 m.
    /// </summary>
    public class GnssStakeoutRoadTests : PlatBaseTestBase
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "gnss-stakeout-" + Guid.NewGuid().ToString("N"));

        public override void Dispose()
        {
            AndroidHost.Reset();
            Environment.SetEnvironmentVariable("ANDROID_STANDIN_POSITIONS", null);
            OpticalSurveyTests.FreshLicenseManager();
            base.Dispose();
            Directory.Delete(root, true);
        }

        // Starts the app on a new data folder and makes job j1 in UTM 31 North, where the fixes are
        // at E 513699.4873 N 5772179.4593, elevation 10.7 (8.9 under a 1.8 m antenna).
        internal void StartInJob(params string[] commands)
        {
            Directory.CreateDirectory(root);
            var fixes = Path.Combine(root, "fixes.txt");
            File.WriteAllLines(fixes, Enumerable.Range(0, 300).Select(s => $"52.1,3.2,10.7,3.0,2026-12-14T06:{s / 60:00}:{s % 60:00}Z"));
            Environment.SetEnvironmentVariable("ANDROID_STANDIN_POSITIONS", fixes);
            OpticalSurveyTests.FreshLicenseManager();
            PlatBase.Reset();
            StartProgram.Launch(root);
            foreach (var c in new[] { "tap agreement_check_layout", "tap agreement_continue", "pick listView 5", "back", "pick gridView 0", "tap new_job",
                "type jobName j1", "pick coordSys 4", "pick zone 0", "tap ok", "tap btnOK", "back" })
                StartProgram.Run(c);
            foreach (var c in commands)
                StartProgram.Run(c);
        }

        internal static readonly string[] Antenna = { "pick antenna_id 9", "type input_h 0m", "type input_v 0m", "type input_ai 1.8m", "tap button3" };

        // GNSS offset point: N +2, E +1, up +0.5 from the antenna point is stored there,
        // not at the antenna point that its latitude/longitude give.
        [Fact]
        public void GnssOffsetPoint_IsStoredAtItsOffset()
        {
            StartInJob(new[] { "pick gridView 2", "tap cvw_survey_manage_survey_offset" }.Concat(Antenna).Concat(new[] { "type survey_point_name_value P1",
                "type survey_offset_north_value 2m", "type survey_offset_east_value 1m", "type survey_offset_up_value 0.5m", "tap survey_measure",
                "back", "back", "pick gridView 1", "tap manageDataRelLt", "pick listView 0" }).ToArray());
            Assert.Contains("Measured | Not a control point | 5772181.4593m | 513700.4873m | 9.4000m", StartProgram.Describe());
        }

        // GNSS survey: the map icon opens the map, with the continuous-survey intervals
        // hidden and empty.
        [Fact]
        public void GnssSurvey_MapIconOpensTheMap()
        {
            StartInJob(new[] { "pick gridView 2", "tap cvw_survey_manage_survey_point" }.Concat(Antenna).Concat(new[] { "tap img_actionbar_map" }).ToArray());
            Assert.StartsWith("== MapActivity", StartProgram.Describe());
        }
    
        // Road R1 of the job: a straight north from N 5772100 E 513700, 200 m long, at elevation 9.
        internal static void MakeRoad()
        {
            var road = new RoadPoco
            {
                Name = "R1", StartStation = 0, EndStation = 200, Interval = 10,
                alignmentHorizontal = new AlignmentHorizontal
                {
                    StartStation = 0, EndStation = 200, Interval = 10, horizontalDefineMethod = AlignmentHorizontalDefineMethod.Element,
                    alignmentIntersectionPoints = new List<AlignmentIntersectionPoint>(),
                    alignmentHorizontalElements = new List<AlignmentHorizontalElement>
                    {
                        new AlignmentHorizontalElement { type = AlignmentHorizontalElementType.Line, startPoint = new PointPoco { North = 5772100, East = 513700 }, azimuth = 0, startStation = 0, endStation = 200, length = 200 },
                    },
                },
                alignmentVerticals = new List<AlignmentVertical>
                {
                    new AlignmentVertical { type = AlignmentVerticalElementType.StartPoint, station = 0, elevation = 9 },
                    new AlignmentVertical { type = AlignmentVerticalElementType.EndPoint, station = 200, elevation = 9 },
                },
                alignmentCrossSectionLefts = new List<AlignmentCrossSection>(),
                alignmentCrossSectionRights = new List<AlignmentCrossSection>(),
            };
            var roads = PlatBase.GetService<IRoadService>();
            Assert.True(roads.CalculateRoadElements(road));
            Assert.True(roads.CreateRoad(road).Status.IsSuccess());
        }

        // The road stake-out of the applications screen on road R1, started at station 0.
        internal static void StakeoutRoad(params string[] before)
        {
            MakeRoad();
            foreach (var c in before.Concat(new[] { "pick gridView 3", "tap application_road_stakeout", "tap ib_select", "pick RoadTable 0", "tap stakeout_start_btn" }))
                StartProgram.Run(c);
        }

        // Road stake-out: the current station and offset on the road are shown and
        // End / End and save stay offered as the fixes come in.
        [Fact]
        public void RoadStakeout_ShowsTheCurrentStationAndOffset_AndKeepsEnd()
        {
            StartInJob();
            StakeoutRoad();
            var shown = StartProgram.Describe();
            Assert.Contains("stakeout_to_alignment_station_text: 0+079.4593m", shown);
            Assert.Contains("stakeout_to_alignment_offset_text: -0.5127m", shown);
            Assert.Contains("stakeout_endandsave_btn", shown);
        }

        // Road stake-out opened from the applications screen, without the antenna dialog, after a
        // restart: the stored 1.8 m antenna height is taken off the fix's elevation.
        [Fact]
        public void RoadStakeout_WithoutTheAntennaDialog_AppliesTheStoredAntennaHeight()
        {
            StartInJob(new[] { "pick gridView 2", "tap cvw_survey_manage_survey_point" }.Concat(Antenna).ToArray());
            AndroidHost.Reset();
            PlatBase.Reset();
            StartProgram.Launch(root);
            StakeoutRoad("back");
            Assert.Contains("stakeout_up_value: -8.9000m", StartProgram.Describe());
        }

        // The map of the road screen, opened as RoadActivity.ShowMapHandler opens it on
        // road R1: the centre line is saved to the map's road layer and the map closes, with
        // neither logged.
        [Fact]
        public void RoadMap_OpensAndClosesWithNothingLogged()
        {
            StartInJob();
            MakeRoad();
            var intent = new Android.Content.Intent();
            intent.PutExtra(App.Droid.Utils.ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(
                new App.Droid.Utils.MapParam { operationType = App.Droid.Utils.MapOperationType.ViewRoad, roadName = "R1" }));
            AndroidHost.Start<App.Droid.Activities.MapActivity>(intent);
            AndroidHost.PressBack();
            Assert.NotEqual("MapActivity", AndroidHost.Current.GetType().Name);
            var logs = Directory.GetFiles(root, "*_log.txt", SearchOption.AllDirectories);
            Assert.DoesNotContain(logs, f => File.ReadAllText(f).Contains("GetLineAttributes") || File.ReadAllText(f).Contains("DatasetSourceReadOnly"));
        }

        // Cross-section survey from the road stake-out, then Export > cross sections with the
        // offset/elevation and the coordinates templates: the point's row is written under
        // its section in the job's metres, the offset being its distance from the section's station point.
        [Fact]
        public void CrossSectionSurvey_IsExportedWithOffsetAndElevation()
        {
            StartInJob();
            StakeoutRoad();
            foreach (var c in new[] { "tap stakeout_end_btn", "tap btnOK", "tap iv_cross_section_survey", "type survey_cross_section_point_name C1", "tap survey_cross_section_measure" })
                StartProgram.Run(c);
            AndroidHost.Start<App.Droid.Activities.ExportCrossSectionActivity>(new Android.Content.Intent());
            foreach (var c in new[] { "pick ExportCrossSectionTemplate 1", "type ExportCrossSectionFileName cs1", "tap ExportCrossSectionStart",
                "pick ExportCrossSectionTemplate 0", "type ExportCrossSectionFileName cs0", "tap ExportCrossSectionStart" })
                StartProgram.Run(c);
            string Written(string name) => File.ReadAllText(Directory.GetFiles(root, name + ".*", SearchOption.AllDirectories).Single());
            Assert.Contains("R1_0.000,C1,,-79.4609,10.7000", Written("cs1"));
            Assert.Contains("R1_0.000,C1,,5772179.4593,513699.4873,10.7000", Written("cs0"));
        }

        // Road stake-out, End and save: the store options dialog (layout_savepoint)
        // opens and the staked point is stored under the name given, at the position reached.
        [Fact]
        public void RoadStakeout_EndAndSave_StoresTheStakedPoint()
        {
            StartInJob();
            StakeoutRoad();
            foreach (var c in new[] { "tap stakeout_endandsave_btn", "tap btnOK", "type et_ptal_name S1", "tap btnOK",
                "back", "back", "pick gridView 1", "tap manageDataRelLt", "pick listView 0" })
                StartProgram.Run(c);
            Assert.Matches(@"\| S1 \|.*\| 5772179\.4593m \| 513699\.4873m \| 10\.7000m", StartProgram.Describe());
        }

        // Road screen, vertical page: the top of road R1 edited (Edit, then Save) stays a top;
        // it took the type spinner's first type, a grade.
        [Fact]
        public void RoadVerticalElement_EditedAndSaved_KeepsItsType()
        {
            StartInJob();
            MakeRoad();
            var intent = new Android.Content.Intent();
            intent.PutExtra(App.Droid.Utils.ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(
                new App.Droid.Utils.ViewRoadsParam { type = App.Droid.Utils.OperationType.Edit, id = 0 }));
            AndroidHost.Start<App.Droid.Activities.RoadActivity>(intent);
            foreach (var c in new[] { "tap roadDefineVerticalAlignment", "pick vertical_list 1", "pick listView 0", "tap vertical_add" })
                StartProgram.Run(c);
            Assert.Contains("1:  | 2 | Top | 0+200.0000m | 9.0000m", StartProgram.Describe());
        }
    }
}
