using System.Linq;
using Start;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The GNSS antenna dialog shown before each GNSS job, from the start command on the phone's
    /// GPS (GnssStakeoutRoadTests' job and fixes).
    /// </summary>
    public class GnssAntennaTests
    {
        // The second GNSS job of a session: the dialog reopens on the stored "Undefined" antenna
        // and its heights, and Next accepts them unchanged.
        [Fact]
        public void SecondJob_ReopensOnTheStoredAntenna_AndAcceptsIt()
        {
            using var app = new GnssStakeoutRoadTests();
            app.StartInJob(new[] { "pick gridView 2", "tap cvw_survey_manage_survey_point" }.Concat(GnssStakeoutRoadTests.Antenna)
                .Concat(new[] { "back", "tap cvw_survey_manage_stakeout_point" }).ToArray());
            var dialog = StartProgram.Describe();
            Assert.Contains("input_h: 0m", dialog);
            Assert.Contains("input_ai: 1.8m", dialog);
            StartProgram.Run("tap button3");
            Assert.StartsWith("== StakeoutPointActivity", StartProgram.Describe());
        }
    }
}
