/*
 * Drives the data and settings services the way the data and map settings screens do, then
 * restarts the app through the test base and checks that the changes were kept. Each test writes
 * through services resolved with S, restarts, resolves them again and reads the stored values
 * back.
 */
using System.Linq;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using Xunit;

namespace Tests
{
    public class DataJobsTests : JobsTestBase
    {
        // DataPointsFragment lists the job's points, DataPointDetailActivity edits one
        // (code and elevation), the list deletes another; DataLinesActivity deletes a line.
        [Fact]
        public void JobData_EditedAndDeletedOnTheDataScreens_StaysSoAfterARestart()
        {
            var job = NewJob("Data", "UTM", "33 North");
            var coordSys = S<ICoordSysService>();
            var data = S<IDataService>();
            var crs = coordSys.GetCoordSys("UTM", "33 North");
            // Three points one metre apart northwards, at 5790000, 5790001 and 5790002, all coded
            // OLD at elevation 10 in the job's first data set.
            var points = new[] { "P1", "P2", "P3" }.Select((name, i) => new PointPoco
            {
                Name = name, Code = "OLD", North = 5790000 + i, East = 450000, Elevation = 10, DataSetId = job.DataSetList[0], CoordinateType = CoordinateType.Grid,
            }).ToList();
            Assert.True(data.SavePoints(points, crs, coordSys.DefaultCrs, true).Status.IsSuccess());
            var line = new LinePoco { Name = "L1", DataSetId = job.DataSetList[0], StartPosition = points[0], EndPosition = points[1], Interval = 1 };
            Assert.True(data.SaveLine(line).Status.IsSuccess());

            // The listing returns the saved points with their ids, and P2's id is what
            // GetGeoFeature is called with below.
            var listed = data.ListPointsOfJobAsync(job, false, coordSys.DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 100000000, SolutionType.All).Result;
            var p2 = listed.Single(p => p.Name == "P2");
            p2.Code = "HYDRANT";
            p2.Elevation = 12.25;
            // The edit goes through the stored feature: the changed point is applied to it with
            // SetGeoFeature, and the feature is then written with UpdateGeoFeature.
            var feature = data.GetGeoFeature(p2.Id);
            Assert.True(data.SetGeoFeature(feature, p2));
            Assert.True(data.UpdateGeoFeature(feature).IsSuccess());
            Assert.True(data.DeleteGeometry(listed.Single(p => p.Name == "P3")).Status.IsSuccess());
            var lines = data.ListLinesOfJobAsync(job, false, coordSys.DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 100000000).Result;
            Assert.True(data.DeleteGeometryAsync(lines.Single()).Result.Status.IsSuccess());

            // Services resolved before the restart belong to the previous run, so the data service
            // is fetched again before reading.
            job = RestartWithLastJob();
            data = S<IDataService>();
            var read = data.ListPointsOfJob(job, false, S<ICoordSysService>().DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 100).OrderBy(p => p.Name).ToList();
            // Only the untouched P1 and P2 with its new code and elevation remain; ordering by
            // name keeps the comparison independent of storage order.
            Assert.Equal(new[] { ("P1", "OLD", 10.0), ("P2", "HYDRANT", 12.25) }, read.Select(p => (p.Name, p.Code, p.Elevation)));
            Assert.Equal(2, data.GetPointsNumberOfJob(job, false, S<ICoordSysService>().DefaultCrs));
            Assert.Empty(data.ListLinesOfJob(job, false, S<ICoordSysService>().DefaultCrs, FeatureFlag.All, FeatureSourceType.All, 0, 100));
        }

        // MapSettingsActivity reads the map settings (made on first use) and stores the
        // switches and the map source chosen.
        [Fact]
        public void MapSettings_ChosenOnTheirScreen_AreInForceAfterARestart()
        {
            var settings = S<IUtilService>().GetMapSettings();
            settings.AutoScroll = true;
            settings.OnlineMap = false;
            settings.MapSource = "MBTiles";
            Assert.True(S<IUtilService>().SetMapSettings(settings));

            Restart();
            var stored = S<IUtilService>().GetMapSettings();
            // ZoomLevel was not changed, so it must come back as it was first read.
            Assert.Equal((true, false, "MBTiles", settings.ZoomLevel), (stored.AutoScroll, stored.OnlineMap, stored.MapSource, stored.ZoomLevel));
        }
    }
}
