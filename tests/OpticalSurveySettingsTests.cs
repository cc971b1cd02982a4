/*
 * Tests that the optical survey settings screen stores each picked face order and stakeout
 * perspective and reopens on the picked row, and that a topo point is stored from the mean of both
 * faces or from a single face-1 shot. The UI is driven through StartProgram commands. The second
 * test routes the screens' measurements through the Readings proxy by swapping
 * PlateauService.totalStationService, and restores the real service in a finally block. The
 * recorded raw readings then give the expected values to compare with the stored points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using App.Droid.Utils;
using Android.App;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Start;
using Xunit;

namespace Tests
{
    // The optical survey settings (face order, stakeout perspective) and the topo point by face order, behind the
    // TPSDK check as OnTheStartedApp starts.
    public partial class OpticalSurveyTests
    {
        // The instrument the screens measure with, its readings kept in the order they come.
        public class Readings : System.Reflection.DispatchProxy
        {
            /// <summary>
            /// The real service every proxied call is forwarded to; it must be set right after
            /// DispatchProxy.Create, before any screen measures.
            /// </summary>
            internal ITotalStationService Instrument;
            /// <summary>
            /// Holds a fresh PointPoco per completed measurement with only HA, VA and SD copied, so
            /// later changes to the returned result do not alter the record.
            /// </summary>
            internal readonly List<PointPoco> Taken = new List<PointPoco>();

            /// <summary>
            /// Calls on the service interface arrive here; exceptions thrown synchronously by the
            /// target come back wrapped in TargetInvocationException, as reflection does.
            /// </summary>
            protected override object Invoke(System.Reflection.MethodInfo method, object[] args)
            {
                var result = method.Invoke(Instrument, args);
                // Only Task<PointPoco> results are recorded; ExecuteSynchronously and returning
                // the continuation mean the caller sees the result only after it is added to
                // Taken. A faulted measurement makes x.Result throw, so nothing is recorded and
                // the returned task faults.
                if (result is Task<PointPoco> measuring)
                    return measuring.ContinueWith(x => { Taken.Add(new PointPoco { HA = x.Result.HA, VA = x.Result.VA, SD = x.Result.SD }); return x.Result; },
                        TaskContinuationOptions.ExecuteSynchronously);
                // Other results, such as ChangeFaceAsync's, pass through unrecorded.
                return result;
            }
        }

        // The settings screen as the point stakeout opens it (both rows shown): each label picked is the face order and
        // perspective stored (face 1 only: one face, the operator's: from the station), and the screen reopens on it.
        [Fact]
        public void OpticalSurveySettings_StoreAndReopenOnTheLabelsPicked() => OnTheStartedApp((main, jobs, job) =>
        {
            var stakeout = new Android.Content.Intent(main, typeof(App.Droid.Activities.StakeoutPointOpticalActivity));
            stakeout.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new ActivityNavParam { typeActivity = main.GetType() }));
            main.StartActivity(stakeout);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutPointOpticalActivity, 5000), StartProgram.Describe());
            // Reads the spinner's selected row on the current screen, used after the settings
            // screen is reopened.
            int Shown(int spinner) => AndroidHost.Current.FindViewById<Android.Widget.Spinner>(spinner).SelectedItemPosition;
            var settings = PlatBase.GetService<IAtomSurveyService>();
            // The same row index is picked in both spinners; row 0 must store SINGLEFACE with
            // STATION, row 1 FACEFRONT with BIRDSEYE.
            foreach (var (row, order, perspective) in new[] { (0, FaceOrderSurvey.SINGLEFACE, OpticalStakeoutPerspective.STATION),
                (1, FaceOrderSurvey.FACEFRONT, OpticalStakeoutPerspective.BIRDSEYE) })
            {
                StartProgram.Run("tap " + App.Droid.Resource.Layout.PopupMenu_Setting);
                StartProgram.Run("pick survey_optical_settings_spinner_order " + row);
                StartProgram.Run("pick survey_optical_settings_spinner_stakeoutperspective " + row);
                StartProgram.Run("tap outter_button_ok");
                // Confirming returns to the stakeout screen, which must be current again before
                // the stored settings are read.
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutPointOpticalActivity, 5000), StartProgram.Describe());
                var stored = settings.GetOpticalSurveySettings();
                Assert.Equal((order, perspective), (stored.FaceOrder, stored.StakeoutPerspective));
                StartProgram.Run("tap " + App.Droid.Resource.Layout.PopupMenu_Setting);
                Assert.Equal((row, row), (Shown(App.Droid.Resource.Id.survey_optical_settings_spinner_order),
                    Shown(App.Droid.Resource.Id.survey_optical_settings_spinner_stakeoutperspective)));
                // Closes the reopened settings screen so the next row starts from the stakeout
                // screen again.
                StartProgram.Run("back");
            }
        });

        // A topo point on SurveyOpticalActivity with the face order "Face 1 and face 2" picked on its settings screen: the
        // face-1 shot asks to turn to the other face and measure, and stores nothing; turned to face 2 (ChangeFaceAsync)
        // and confirmed, the point is stored from the mean of both shots as by hand. Then "Face 1 only": the next point is
        // stored at once from its single shot.
        [Fact]
        public void TopoPoint_OnBothFacesIsStoredFromTheirMean_OnFace1OnlyFromItsShot() => OnTheStartedApp((main, jobs, job) =>
        {
            var survey = PlatBase.GetService<ITotalStationService>();
            var readings = System.Reflection.DispatchProxy.Create<ITotalStationService, Readings>();
            ((Readings)(object)readings).Instrument = survey;
            var taken = ((Readings)(object)readings).Taken;
            // The screens fetch the service from this static field, so from here each measurement
            // is recorded in taken.
            PlateauService.totalStationService = readings;
            try
            {
                App.Droid.Methods.AtomNavMethods.StartSurveyOpticalActivity(job, main, new SurveyOpticalParam { surveyType = SurveyOpticalType.TopoPoint });
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.SurveyOpticalActivity, 5000), StartProgram.Describe());
                var data = PlatBase.GetService<IDataService>();
                int points = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, job.DataSetList);
                var crs = PlatBase.GetService<ICoordSysService>().GetCoordSys("UTM", "33 North");
                List<PointPoco> Stored() => data.ListPointsOfDataLayer(points, false, crs);

                StartProgram.Run("tap ic_action_setting");
                // Row 1 is the two-face order "Face 1 and face 2".
                StartProgram.Run("pick survey_optical_settings_spinner_order 1");
                StartProgram.Run("tap outter_button_ok");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.SurveyOpticalActivity, 5000), StartProgram.Describe());
                StartProgram.Run("type surveyPointName P1");
                StartProgram.Run("tap surveyMeasure");
                Assert.True(AndroidHost.RunUntil(() => StartProgram.Describe().Contains("tvMessage: Additional face observations"), 5000), StartProgram.Describe());
                Assert.Contains("tvTitle: Turn the instrument to the other face.", StartProgram.Describe());
                Assert.Contains("btnOK: Measure", StartProgram.Describe());
                // Only the face-1 shot has been taken; the point waits for face 2.
                Assert.Single(taken);
                Assert.Empty(Stored());
                // Called on the real service rather than the proxy, so the face change adds no
                // reading.
                Assert.Equal(ReturnCode.Success, Done(survey.ChangeFaceAsync()));
                StartProgram.Run("tap btnOK");
                Assert.True(AndroidHost.RunUntil(() => Stored().Count == 1, 5000), StartProgram.Describe());
                Assert.Equal(2, taken.Count);
                var (f1, f2) = (taken[0], taken[1]);
                // IEEERemainder wraps the face-2 HA, less 180, into a signed difference of at most
                // 180: with f1.HA 359.9 and f2.HA 180.1 it gives 0.2, so the mean HA is 360.0
                // rather than near 180. The face-2 VA is mirrored by 360 - VA: VA 90 and 270.02
                // give 89.99.
                AssertStoredFrom(Stored()[0], f1.HA + Math.IEEERemainder(f2.HA - 180 - f1.HA, 360) / 2, (f1.VA + 360 - f2.VA) / 2, (f1.SD + f2.SD) / 2);

                // Changes face again before the "Face 1 only" point is measured.
                Assert.Equal(ReturnCode.Success, Done(survey.ChangeFaceAsync()));
                StartProgram.Run("tap ic_action_setting");
                StartProgram.Run("pick survey_optical_settings_spinner_order 0");
                StartProgram.Run("tap outter_button_ok");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.SurveyOpticalActivity, 5000), StartProgram.Describe());
                StartProgram.Run("type surveyPointName P2");
                StartProgram.Run("tap surveyMeasure");
                Assert.True(AndroidHost.RunUntil(() => Stored().Count == 2, 5000), StartProgram.Describe());
                var single = Stored().Single(p => p.Name == "P2");
                Assert.Equal(3, taken.Count);
                Assert.Equal(taken[2].HA, single.HA, 6);
                Assert.Equal(taken[2].VA, single.VA, 6);
                // Angles are stored as read, while the stored distance is the raw reading scaled
                // by Ppm, each compared to six decimals.
                Assert.Equal(taken[2].SD * Ppm, single.SD, 6);
            }
            finally
            {
                // Restores the real service even when an assertion fails, so later tests do not
                // measure through this proxy.
                PlateauService.totalStationService = survey;
            }
        });
    }
}
