using System;
using System.Linq;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Start;
using Android.App;
using Xunit;

namespace Tests
{
    /// <summary>From the start command: the line stakeout's saved point, and the satellite screen on the mock receiver.</summary>
    public class GnssLineSatelliteTests : IDisposable
    {
        private readonly GnssStakeoutRoadTests app = new GnssStakeoutRoadTests();

        void IDisposable.Dispose() => app.Dispose();

        // Line L1 (GnssStakeoutSidesTests'): End and save stores the staked point as staked out, so the
        // point stakeout offers it no more as a target.
        [Fact]
        public void LineStakeout_EndAndSave_StoresAStakedOutPoint()
        {
            app.StartInJob();
            var data = PlatBase.GetService<IDataService>();
            var job = PlatBase.GetService<IJobService>().GetActiveJob();
            data.SaveLine(new LinePoco { Name = "L1", StartPosition = new PointPoco { North = 5772100, East = 513695 }, EndPosition = new PointPoco { North = 5772300, East = 513695 },
                Interval = 10, DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, job.DataSetList) });
            new[] { "pick gridView 2", "tap cvw_survey_manage_stakeout_line", "pick listView 0" }.Concat(GnssStakeoutRoadTests.Antenna)
                .Concat(new[] { "tap stakeoutLineOperSelectList", "pick dataLinesList 0", "tap stakeoutLineStart" }).ToList().ForEach(StartProgram.Run);
            AndroidHost.Advance(200000);
            new[] { "tap stakeoutLineEndSave", "tap btnOK", "tap btnOK", "back", "back", "pick gridView 2", "tap cvw_survey_manage_stakeout_point" }
                .Concat(GnssStakeoutRoadTests.Antenna).Concat(new[] { "tap DownList", "tap SelectFromList" }).ToList().ForEach(StartProgram.Run);
            Assert.Contains("(Total points:0 ", StartProgram.Describe());
            var crs = PlatBase.GetService<ICoordSysService>().DefaultCrs;
            Assert.StartsWith("L1_0_", Assert.Single(data.ListPointsOfJob(job, false, crs, FeatureFlag.All, FeatureSourceType.StakeOut, 0, 100)).Name);
        }

        // The mock receiver's satellites (GPS, and SBAS once ticked) are listed on the bar's
        // satellite screen, GPS first then SBAS, each by number.
        [Fact]
        public void Satellites_OfTheMockReceiver_AreListedBySystem()
        {
            app.StartInJob();
            GnssSurveyTests.ConnectMockReceiver();
            try
            {
                StartProgram.Run("tap menu_satellite");
                StartProgram.Run("tap sbasChecked");
                static string[] Rows() => StartProgram.Describe().Split('\n').SkipWhile(l => l != "  satelliteList:").Skip(1)
                    .TakeWhile(l => l.StartsWith("    ")).Select(l => l.Split(": ")[1].Split(" | ")[0]).ToArray();
                AndroidHost.RunUntil(() => Rows().Select(n => n[0]).Distinct().Count() == 2, 15000);
                var names = Rows();
                Assert.NotEmpty(names);
                Assert.Equal(names.OrderBy(n => "GS".IndexOf(n[0])).ThenBy(n => int.Parse(n.Substring(1))), names);
            }
            finally
            {
                var disconnecting = PlatBase.GetService<IInstrumentService>().Disconnect("KeepRunning");
                AndroidHost.RunUntil(() => disconnecting.IsCompleted, 10000);
            }
        }
    }
}
