using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Activities;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Interface;
using App.Services.Poco;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Newtonsoft.Json;
using Start;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Site calibration through its screens: JobManageActivity's SiteCalibrationActivity,
    /// preview (SiteCalibrationPointPairActivity), Compute, the result and residual screens.
    /// </summary>
    public class SiteCalibrationScreenTests : JobsTestBase
    {
        // Four WGS 84 points 0.01 degree apart (UTM 31 North, about 787 m x 1111 m) whose local grid
        // is the UTM grid turned 1.5 degrees clockwise about the centroid, scaled by 1.0001, shifted
        // 10 m north and 5 m west, on a plane 2 m up rising 500 ppm north and falling 300 ppm east.
        // The second point's grid north is 0.1 m off. By hand (a least-squares similarity on a
        // rectangle about its centroid): the north shift takes 0.1/4 = 0.025 m; the off point keeps
        // half of its 0.1 m (0.0500), the opposite one none (0.0000), the two others
        // 0.1 * |1/4 + z_i conj(z_k) / sum|z|^2| = 0.0408 and 0.0289 (half-sides a = 393.4 m east,
        // b = 555.5 m north); RMS sqrt((0.0408^2 + 0.05^2 + 0.0289^2) / 4) = 0.0354 m.
        private static Activity CalibratedWithResidualScreen(string folder)
        {
            OpticalSurveyTests.FreshLicenseManager();
            PlatBase.Reset();
            StartProgram.Launch(folder);
            foreach (var command in new[] { "tap agreement_check_layout", "tap agreement_continue", "back" })
                StartProgram.Run(command);
            var job = NewJob("Cal", "UTM", "31 North");
            var (main, coordSys) = (AndroidHost.Current, S<ICoordSysService>());
            var crs = coordSys.GetCoordSys("UTM", "31 North");
            var ll = new[] { (45.1, 3.0), (45.1, 3.01), (45.11, 3.0), (45.11, 3.01) };
            var g = ll.Select(p => coordSys.Transform(crs, new[] { p.Item1, p.Item2, 100 }, CoordinateTypes.ReferenceGlobalLLH, CoordinateTypes.OrientatedNEE)).ToArray();
            double cn = g.Average(x => x[0]), ce = g.Average(x => x[1]), r = 1.5 * Math.PI / 180, s = 1.0001;
            var n = g.Select(x => cn + 10 + s * ((x[0] - cn) * Math.Cos(r) - (x[1] - ce) * Math.Sin(r))).ToArray();
            var e = g.Select(x => ce - 5 + s * ((x[1] - ce) * Math.Cos(r) + (x[0] - cn) * Math.Sin(r))).ToArray();
            for (int i = 0; i < 4; i++)
                job.PointPairList.Add(Tuple.Create(new PointPoco { Name = "W" + i, Latitude = ll[i].Item1, Longitude = ll[i].Item2, Height = 100, CoordinateType = CoordinateType.LLH },
                    new PointPoco { Name = "G" + i, North = n[i] + (i == 1 ? 0.1 : 0), East = e[i], CoordinateType = CoordinateType.Grid,
                        Elevation = g[i][2] + 2 + 0.0005 * (n[i] - n[0]) - 0.0003 * (e[i] - e[0]) }));
            Assert.True(S<IJobService>().Save(job).Status.IsSuccess());

            var intent = new Intent(main, typeof(SiteCalibrationActivity));
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new SiteCalibrationParam { typeActivity = typeof(JobManageActivity), type = OperationType.New }));
            main.StartActivity(intent);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is SiteCalibrationActivity, 5000), StartProgram.Describe());
            foreach (var command in new[] { "tap ic_menu_preview", "tap btnCalc", "tap tableRow_calibration_result_plane_fit_residual_rms" })
                StartProgram.Run(command);
            Assert.True(AndroidHost.Current is SiteCalibrationResidualRmsActivity, StartProgram.Describe());
            return AndroidHost.Current;
        }

        // SiteCalibrationResidualRmsActivity: each point's residual is a distance in the job's
        // unit and decimals, as the RMS above it is.
        [Fact]
        public void ResidualScreen_ShowsEachPointsResidualAsADistance()
        {
            try
            {
                var screen = CalibratedWithResidualScreen(folder);
                var list = screen.FindViewById<ListView>(App.Droid.Resource.Id.listView_calibration_result_residual);
                string Row(int i) => ((TextView)((ViewGroup)list.Adapter.GetView(i, null, list)).GetChildAt(1)).Text;
                Assert.Equal("0.0354m", screen.FindViewById<TextView>(App.Droid.Resource.Id.distanceTextView_calibration_result_rms).Text);
                Assert.Equal(new[] { "0.0408m", "0.0500m", "0.0000m", "0.0289m" }, Enumerable.Range(0, 4).Select(Row));
            }
            finally
            {
                OpticalSurveyTests.FreshLicenseManager();
                AndroidHost.Reset();
            }
        }
    }
}
