using System;
using System.IO;
using System.Linq;
using Android.App;
using Brimeto.Ems;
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
        }

        // Starts the app on a new data folder, makes job j1 in UTM 31 North and opens the survey screen.
        private void StartInJob(params string[] commands)
        {
            Directory.CreateDirectory(root);
            var fixes = Path.Combine(root, "fixes.txt");
            File.WriteAllLines(fixes, new[] { 0, 1, 2, 3, 4, 5, 6, 7 }.Select(s => $"52.1,3.2,10.7,3.0,2026-12-14T06:00:0{s}Z"));
            Environment.SetEnvironmentVariable("ANDROID_STANDIN_POSITIONS", fixes);
            OpticalSurveyTests.FreshLicenseManager();
            PlatBase.Reset();
            StartProgram.Launch(root);
            foreach (var c in new[] { "tap agreement_check_layout", "tap agreement_continue", "pick listView 5", "back", "pick gridView 0", "tap new_job",
                "type jobName j1", "pick coordSys 4", "pick zone 0", "tap ok", "tap btnOK", "back", "pick gridView 2" })
                StartProgram.Run(c);
            foreach (var c in commands)
                StartProgram.Run(c);
        }

        private static readonly string[] Antenna = { "pick antenna_id 9", "type input_h 0m", "type input_v 0m", "type input_ai 1.8m", "tap button3" };

        // GNSS offset point (issue 23.3): N +2, E +1, up +0.5 from the antenna point is stored there,
        // not at the antenna point that its latitude/longitude give.
        [Fact]
        public void GnssOffsetPoint_IsStoredAtItsOffset()
        {
            StartInJob(new[] { "tap cvw_survey_manage_survey_offset" }.Concat(Antenna).Concat(new[] { "type survey_point_name_value P1",
                "type survey_offset_north_value 2m", "type survey_offset_east_value 1m", "type survey_offset_up_value 0.5m", "tap survey_measure",
                "back", "back", "pick gridView 1", "tap manageDataRelLt", "pick listView 0" }).ToArray());
            Assert.Contains("Measured | Not a control point | 513700.4873m | 5772181.4593m | 9.4000m", StartProgram.Describe());
        }

        // GNSS survey (issue 20.8): the map icon opens the map, with the continuous-survey intervals
        // hidden and empty.
        [Fact]
        public void GnssSurvey_MapIconOpensTheMap()
        {
            StartInJob(new[] { "tap cvw_survey_manage_survey_point" }.Concat(Antenna).Concat(new[] { "tap img_actionbar_map" }).ToArray());
            Assert.StartsWith("== MapActivity", StartProgram.Describe());
        }
    }
}
