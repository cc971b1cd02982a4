using System;
using System.Globalization;
using Android.App;
using Brimeto.Ems;
using App.Services.Poco;
using Start;
using App.Services.Interface;
using Brimeto.Ems.Definition;
using App.Services.Utils;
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
                Assert.Equal(turn, Value(App.Droid.Resource.Id.HAOffset), 3);
                Assert.Equal(15 * Math.Sin(7 * rad), Value(App.Droid.Resource.Id.LeftRight), 3);
                Assert.Equal(15 * Math.Cos(7 * rad) - reach, Value(App.Droid.Resource.Id.ForwardBackward), 2);
                Assert.Equal(100 + slope * Math.Cos(zenith) + 1.5 - 1.8 - 99, Value(App.Droid.Resource.Id.DownUp), 2);
            });
        }
    }
}
