using System.Linq;
using Start;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Road stakeout on the phone's GPS, from the start command, on road R1 defined on
    /// the define-road screen: from P1 (N 5772159.4593 E 513702.4873) one straight at the given
    /// azimuth. The fix (GnssStakeoutRoadTests' job) stands 3 m left of it at station 20.
    /// </summary>
    public class RoadStakeoutOffsetTests
    {
        private static void DefineRoad(string azimuth, string length, params string[] then)
        {
            foreach (var c in new[] { "pick gridView 3", "tap application_road_define", "tap roadDefineHorizontaAlignment", "pick listView 0",
                "tap DownList", "tap Define", "type define_point_pointname P1", "type define_point_east 513702.4873m",
                "type define_point_north 5772159.4593m", "type define_point_elevation 9m", "tap define_point_add",
                "type startAzimuth " + azimuth, "tap Road element", "type length " + length, "tap add", "back",
                "type roadDefineName R1", "type roadDefineInterval 10m" }.Concat(then))
                StartProgram.Run(c);
        }

        private static readonly string[] Stakeout = { "tap roadDefineCreate", "tap application_road_stakeout", "tap ib_select", "pick RoadTable 0", "tap stakeout_start_btn" };

        private static string OnRoad(string azimuth, string length, params string[] then)
        {
            using var app = new GnssStakeoutRoadTests();
            app.StartInJob();
            DefineRoad(azimuth, length, then);
            return StartProgram.Describe();
        }

        // A road due north: the stakeout shows station 0+020 and offset -3 (it showed 0).
        [Fact]
        public void RoadDueNorth_StakeoutShowsTheOffset()
        {
            var shown = OnRoad("0°", "200m", Stakeout);
            Assert.Contains("stakeout_to_alignment_station_text: 0+020.0000m", shown);
            Assert.Contains("stakeout_to_alignment_offset_text: -3.0000m", shown);
        }

        // A line made on the element screen takes no turn direction: a 4 km straight due north ends
        // due north of P1 (the hidden spinner's Left bent it 0.0008 m west and its azimuth below 360).
        [Fact]
        public void LineMadeOnTheElementScreen_StaysStraight()
        {
            Assert.Contains("roadDefineCheckEast: 513702.4873m", OnRoad("0°", "4000m", "tap roadDefineCheck", "type roadDefineCheckStation 4000m", "tap roadDefineCheckButton"));
        }

        // An azimuth that rounds to 360 is due north, as 0 is (it gave no station step and an offset of 0).
        [Fact]
        public void RoadAtAzimuth360_StakeoutShowsTheOffset()
        {
            Assert.Contains("stakeout_to_alignment_offset_text: -3.0000m", OnRoad("360°", "200m", Stakeout));
        }
    }
}
