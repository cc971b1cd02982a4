using System;
using System.Collections.Generic;
using System.Linq;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Android.App;
using Start;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Xunit;

namespace Tests
{
    // Measure rounds, traverse and stakeout on the mock total station, as OpticalSurveyTests sets it up.
    public partial class OpticalSurveyTests
    {
        // Two rounds, each on face 1 then face 2 (the instrument turned by ChangeFaceAsync): the face-2 reading is
        // the face-1 one turned by 180 degrees, so by hand the 2C is near 0 and the mean is the face-1 reading.
        [Fact]
        public void TwoRoundsOnBothFaces_Give2CNearZeroAndTheMeanOfTheFace1Readings()
        {
            var survey = ConnectTotalStation();
            var algorithm = PlatBase.GetService<IOpticalAlgorithmService>();
            var measure = new OpticalMeasureParam { MeasurementType = MeasurementType.AnglesAndDistance };
            List<double> f1 = new List<double>(), f2 = new List<double>();
            for (int round = 0; round < 2; round++)
            {
                f1.Add(Done(survey.MeasureAsync(measure)).HA);
                Assert.Equal(ReturnCode.Success, Done(survey.ChangeFaceAsync()));
                var onFace2 = Done(survey.MeasureAsync(measure));
                Assert.Equal(FaceType.F2, algorithm.GetFace(onFace2.VA));
                f2.Add(onFace2.HA);
                Assert.Equal(ReturnCode.Success, Done(survey.ChangeFaceAsync()));

                // A circle reading, as an instrument gives it.
                Assert.InRange(f1[round], 0, 360);
                Assert.InRange(algorithm.Calc2C(algorithm.TransformHAF2ToHAF1(f2[round]), f1[round]), 0, 0.001);
            }
            var mean = algorithm.CalcHAF1F2MultipleRounds(f1, f2);
            Assert.InRange(Math.IEEERemainder(mean - f1[0], 360), -0.001, 0.001);
        }

        // Measure rounds on SurveyOpticalActivity behind the TPSDK check: two rounds of P1 on face 1 then face 2 (the
        // rounds settings as the service stores them, the instrument turned between faces), to the result screen.
        [Fact]
        public void TwoRoundsOnSurveyOpticalActivity_ReachTheResult()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                var rounds = PlatBase.GetService<IAtomSurveyService>();
                var settings = rounds.GetMeasureRoundsSettings();
                settings.FaceOrder = FaceOrderMeasureRounds.Face1F2;
                settings.ObervationOrder = ObervationOrder.FromLowToHigh;
                settings.NumberOfRounds = 2;
                Assert.True(rounds.SetMeasureRoundsSettings(settings));
                var survey = PlatBase.GetService<ITotalStationService>();
                AtomNavMethods.StartSurveyOpticalActivity(job, main, new SurveyOpticalParam { surveyType = SurveyOpticalType.MeasureRounds });
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.SurveyOpticalActivity, 5000), StartProgram.Describe());
                StartProgram.Run("type surveyPointName P1");
                StartProgram.Run("tap surveyMeasure");
                Assert.True(AndroidHost.RunUntil(() => StartProgram.Describe().Contains("surveyEndFace"), 5000), StartProgram.Describe());
                StartProgram.Run("tap surveyEndFace");
                Assert.Equal(ReturnCode.Success, Done(survey.ChangeFaceAsync()));
                StartProgram.Run("tap surveyMeasure");
                Assert.True(AndroidHost.RunUntil(() => StartProgram.Describe().Contains("surveyRound: 2"), 5000), StartProgram.Describe());
                Assert.Equal(ReturnCode.Success, Done(survey.ChangeFaceAsync()));
                StartProgram.Run("tap surveyMeasure");
                Assert.True(AndroidHost.RunUntil(() => StartProgram.Describe().Contains("surveyFace: Right"), 5000), StartProgram.Describe());
                Assert.Equal(ReturnCode.Success, Done(survey.ChangeFaceAsync()));
                StartProgram.Run("tap surveyMeasure");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.MeasureRoundsResultActivity, 5000), StartProgram.Describe());
                // The average row: P1's mean HA near the mock's sight (within 2.5 degrees of the circle's zero), not 180
                // degrees off, and its spreads (HA, VA) within the mock's noise.
                var average = System.Text.RegularExpressions.Regex.Match(StartProgram.Describe(), @"0: P1 \|  \| Foresight( \| [^|]*){3} \| ([0-9.]+)° \| [0-9.]+° \| [0-9.]+m \| ([0-9.E-]+)° \| ([0-9.E-]+)°");
                Assert.True(average.Success, StartProgram.Describe());
                Assert.InRange(Math.IEEERemainder(double.Parse(average.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture), 360), -2.6, 2.6);
                Assert.InRange(double.Parse(average.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture), 0, 0.001);
            });
        }

        // The started app: behind a passed TPSDK check, the M3 the Bluetooth stand-in
        // lists connected, the job J1 and the station ST1 as SetUpStation stores them; then the test on the main screen.
        private void OnTheStartedApp(Action<Activity, IJobService, JobPoco> test)
        {
            Environment.SetEnvironmentVariable("ANDROID_STANDIN_BLUETOOTH", device.Name + "=" + device.MacAddress);
            var context = System.Threading.SynchronizationContext.Current;
            try
            {
                FreshLicenseManager();
                PlatBase.Reset();
                StartProgram.Launch(folder);
                StartProgram.Run("tap agreement_check_layout");
                StartProgram.Run("tap agreement_continue");
                StartProgram.Run("pick listView 7");
                StartProgram.Run("back");
                var main = AndroidHost.Current;
                var survey = ConnectTotalStation(false);
                var jobs = PlatBase.GetService<IJobService>();
                var coordSys = PlatBase.GetService<ICoordSysService>();
                var job = new JobPoco { Name = "J1", CoordSys = new CoordSysPoco("UTM", "33 North", coordSys) };
                job.DataSetList.AddRange(job.Name.GetJobDataSets(job.CoordSys.GetId(coordSys)));
                Assert.True(jobs.Create(job, false).Status.IsSuccess());
                SetUpStation(jobs, jobs.GetActiveJob(), survey, PlatBase.GetService<ITargetService>());
                test(main, jobs, job);
            }
            finally
            {
                FreshLicenseManager();
                AndroidHost.Reset();
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                Environment.SetEnvironmentVariable("ANDROID_STANDIN_BLUETOOTH", null);
            }
        }

        // A traverse through the app's screens, behind a passed TPSDK check as TopoPoint_MeasuredOnSurveyOpticalActivity
        // starts: Traverse > define new from the station ST1 with backsight BS1 (refraction off, as the station stores it),
        // then the traverse screen names and measures the backsight and the foresight T1 on face 1 (the default order),
        // its rounds result is accepted, and the traverse's points and result list the station.
        [Fact]
        public void Traverse_DefinedAndMeasuredOnItsScreens_IsStoredWithItsStation()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                var coordSys = PlatBase.GetService<ICoordSysService>();
                var data = PlatBase.GetService<IDataService>();
                var crs = coordSys.GetCoordSys("UTM", "33 North");
                foreach (var known in new[] { new PointPoco { Name = "ST1", North = 5500000, East = 400000, Elevation = 100 },
                    new PointPoco { Name = "BS1", North = 5500100, East = 400000, Elevation = 100 } })
                {
                    known.SourceType = FeatureSourceType.Measured;
                    known.DataSetId = data.GetDatasetIdBySourceType(known.SourceType, job.DataSetList);
                    known.CoordinateType = CoordinateType.Grid;
                    Assert.True(data.SavePoint(known, crs, coordSys.DefaultCrs, true).Status.IsSuccess());
                }

                var define = new Android.Content.Intent(main, typeof(App.Droid.Activities.TraverseNewActivity));
                define.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new TraverseNewParam { fromDefine = false }));
                main.StartActivity(define);
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseNewActivity, 5000), StartProgram.Describe());
                StartProgram.Run("type Traverse_New_Name TR1");
                StartProgram.Run("tap DownList#1");
                StartProgram.Run("tap SelectFromList");
                StartProgram.Run("pick list_view_point_list 0");
                StartProgram.Run("tap DownList#2");
                StartProgram.Run("tap SelectFromList");
                StartProgram.Run("pick list_view_point_list 1");
                StartProgram.Run("tap Traverse_New_Ok");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseActivity, 5000), StartProgram.Describe());
                string PointType() => AndroidHost.Current.FindViewById<Android.Widget.TextView>(App.Droid.Resource.Id.inputPointType).Text;
                StartProgram.Run("type inputInstrumentHeight 1.5m");
                Assert.Equal("Backsight", PointType());
                StartProgram.Run("tap measure");
                Assert.True(AndroidHost.RunUntil(() => PointType() == "Foresight", 5000), StartProgram.Describe());
                StartProgram.Run("type inputPointName T1");
                StartProgram.Run("tap measure");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.MeasureRoundsResultActivity, 5000), StartProgram.Describe());
                var result = StartProgram.Describe();
                Assert.Contains("BS1 |  | Backsight", result);
                Assert.Contains("T1 |  | Foresight", result);
                StartProgram.Run("tap btn_ok");
                StartProgram.Run("tap btnOK");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraversePointsActivity, 5000), StartProgram.Describe());
                StartProgram.Run("tap btn_end");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseResultActivity, 5000), StartProgram.Describe());
                var stored = Assert.Single(jobs.ListTraverses(jobs.GetActiveJob(), false));
                Assert.Equal("TR1", stored.Name);
                var station = Assert.Single(stored.Points);
                Assert.Equal(("ST1", "BS1", "T1"), (station.Station.Name, station.Backsight.Name, station.Foresight.Name));
            });
        }

        // The traverse's rounds result (one round, BS1 then T1 on face 1, as above) with its only round deleted and then
        // accepted: the screen says no round is selected and stays open, instead of the accept throwing on the empty result.
        [Fact]
        public void TraverseRoundsResult_EveryRoundDeletedThenAccepted_SaysNoRoundIsSelected() => OnTheStartedApp((main, jobs, job) =>
        {
            var coordSys = PlatBase.GetService<ICoordSysService>();
            var data = PlatBase.GetService<IDataService>();
            var points = new[] { ("ST1", 5500000.0), ("BS1", 5500100.0) }.Select(p => new PointPoco { Name = p.Item1, North = p.Item2, East = 400000, Elevation = 100,
                SourceType = FeatureSourceType.Measured, CoordinateType = CoordinateType.Grid, DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, job.DataSetList) }).ToList();
            Assert.True(data.SavePoints(points, coordSys.GetCoordSys("UTM", "33 North"), coordSys.DefaultCrs, true).Status.IsSuccess());
            var define = new Android.Content.Intent(main, typeof(App.Droid.Activities.TraverseNewActivity));
            define.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new TraverseNewParam { fromDefine = false }));
            main.StartActivity(define);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseNewActivity, 5000), StartProgram.Describe());
            foreach (var step in new[] { "type Traverse_New_Name TR1", "tap DownList#1", "tap SelectFromList", "pick list_view_point_list 0",
                "tap DownList#2", "tap SelectFromList", "pick list_view_point_list 1", "tap Traverse_New_Ok" })
                StartProgram.Run(step);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseActivity, 5000), StartProgram.Describe());
            StartProgram.Run("type inputInstrumentHeight 1.5m");
            StartProgram.Run("tap measure");
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current.FindViewById<Android.Widget.TextView>(App.Droid.Resource.Id.inputPointType).Text == "Foresight", 5000), StartProgram.Describe());
            StartProgram.Run("type inputPointName T1");
            StartProgram.Run("tap measure");
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.MeasureRoundsResultActivity, 5000), StartProgram.Describe());
            foreach (var step in new[] { "pick spinner_round 1", "tap btn_delete_round", "tap btnOK", "tap btn_ok" })
                StartProgram.Run(step);
            Assert.Contains("No round selected.", StartProgram.Describe());
            Assert.IsType<App.Droid.Activities.MeasureRoundsResultActivity>(AndroidHost.Current);
        });

        // Stakeout of a line on the optical screen, behind the TPSDK check: the line L1 runs east from the station ST1
        // (oriented so that the mock sights about 20 degrees east of north), the target at station 10 on it at 110 m.
        // By hand, as the point screen names them: the target lies right of the sight line, nearer the instrument than
        // the prism (forward), above the prism (up), and the prism lies left of the line.
        [Fact]
        public void LineStakeout_OnTheOpticalScreen_NamesSidesAsThePointScreen()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                var data = PlatBase.GetService<IDataService>();
                var line = new LinePoco { Name = "L1", StartPosition = new PointPoco { North = 5500000, East = 400000, Elevation = 110 },
                    EndPosition = new PointPoco { North = 5500000, East = 400020, Elevation = 110 }, Interval = 1 };
                line.DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, job.DataSetList);
                data.SaveLine(line);

                var stakeout = new Android.Content.Intent(main, typeof(App.Droid.Activities.StakeoutLineOpticalActivity));
                stakeout.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new LineStakeoutParam { lineType = LineType.Line }));
                main.StartActivity(stakeout);
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutLineOpticalActivity, 5000), StartProgram.Describe());
                StartProgram.Run("tap stakeoutLineSelectFromList");
                StartProgram.Run("pick dataLinesList 0");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.StakeoutLineOpticalActivity, 5000), StartProgram.Describe());
                for (int step = 0; step < 10; step++)
                    StartProgram.Run("tap stakeoutLineRight");
                StartProgram.Run("type stakeoutLineDesignElevation 110m");
                StartProgram.Run("tap start");
                string Text(int id) => AndroidHost.Current.FindViewById<Android.Widget.TextView>(id).Text;
                Assert.True(AndroidHost.RunUntil(() => Text(App.Droid.Resource.Id.stakeoutLineLeftRightText) != "", 5000), StartProgram.Describe());
                Assert.Equal(("Right of line", "Offset forward", "Offset up", "Offset left"),
                    (Text(App.Droid.Resource.Id.stakeoutLineLeftRightText), Text(App.Droid.Resource.Id.stakeoutLineForwardBackwardText),
                    Text(App.Droid.Resource.Id.stakeoutLineDownUpText), Text(App.Droid.Resource.Id.stakeoutLineToLineOffsetText)));
                Assert.InRange(Value(App.Droid.Resource.Id.stakeoutLineHAOffset), 67.4, 72.6); // due east, HA 70, less the sight's -2.5..2.5 the short way round
            });
        }
    }
}
