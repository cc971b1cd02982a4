using System;
using System.Collections.Generic;
using System.Linq;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Android.App;
using Start;
using App.Droid.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon.Interfaces.Servo;
using Xunit;

namespace Tests
{
    // A closed traverse on the mock total station, and the rounds' angles either side of the circle's zero.
    public partial class OpticalSurveyTests
    {
        // A backsight read near HA 0: face 1 at 359.9995, face 2 at 180.0003 (0.0003 on face 1's circle). By hand
        // the 2C is 0.0008 and the mean 359.9999; over two rounds (face 1 at 359.9995 and 0.0001, face 2 at 0.0003
        // and 359.9997 on face 1's circle) the mean is 359.9999, and rounds at 359.9999 and 0.0001 lie 0.0002 apart.
        [Fact]
        public void FaceReadingsEitherSideOfZero_GiveTheir2CAndMeanNearZero()
        {
            var algorithm = PlatBase.GetService<IOpticalAlgorithmService>();
            Assert.Equal(0.0008, algorithm.Calc2C(algorithm.TransformHAF2ToHAF1(180.0003), 359.9995), 9);
            Assert.Equal(359.9999, algorithm.CalcHAByF1F2(359.9995, 180.0003), 9);
            Assert.Equal(359.9999, algorithm.CalcHAF1F2MultipleRounds(new List<double> { 359.9995, 0.0001 }, new List<double> { 180.0003, 179.9997 }), 9);
            Assert.Equal(0.0002, Assert.Single(algorithm.CalcAngleOffsetBetweenRounds(359.9999, new List<double> { 0.0001 })), 9);
        }

        // A shot 10 m at zenith 95 degrees, instrument 1.5 m and target 2 m high: by hand the mark lies 9.9619 m across and
        // 1.3716 m below the instrument's axis, at zenith 97.84 degrees and 10.056 m slope (not an angle below 0 and a
        // negative distance).
        [Fact]
        public void ShotBelowTheInstrument_KeepsAZenithAngleAbove90()
        {
            var algorithm = PlatBase.GetService<IOpticalAlgorithmService>();
            double across = 10 * Math.Sin(95 * Math.PI / 180), below = -10 * Math.Cos(95 * Math.PI / 180) + 0.5;
            Assert.Equal(90 + Math.Atan(below / across) * 180 / Math.PI, algorithm.CalcVaByInstrumentAndTargetHeight(95, 10, 1.5, 2), 9);
            Assert.Equal(Math.Sqrt(across * across + below * below), algorithm.CalcSDByInstrumentAndTargetHeight(95, 10, 1.5, 2), 9);
        }

        // A traverse station's rounds result (as TraverseActivity opens it) of two rounds on face 1, from ST1 with BS1
        // due north: the backsight read at 359.9997 then 0.0003, the foresight at 60.0001 then 59.9999; and the same
        // read with the circle 30 degrees on. By hand the averages are the backsight's and 60 degrees on, each with a
        // spread near 0 (not 180 and the seam's 360), and T1 lies 10 m from ST1 at azimuth 60 (the foresight reduced
        // from the backsight's mean, not the sum of its rounds).
        [Fact]
        public void TraverseRoundsEitherSideOfZero_AverageOnTheSeam() => OnTheStartedApp((main, jobs, job) =>
        {
            PointPoco Sight(string name, double ha) => new PointPoco { Name = name, HA = ha, VA = 90, SD = 10, CombineScaleFactor = 1, MeasurementType = MeasurementType.Recorded };
            foreach (var circle in new[] { 0.0, 30.0 })
            {
                var result = new MeasureRoundsResultParam { ViewMeasureRoundsResultType = ViewMeasureRoundsResultType.MeasureTraverse, typeActivity = typeof(App.Droid.Activities.TraverseActivity),
                    TraversePoint = new TraversePoint { Station = new PointPoco { Name = "ST1", North = 5500000, East = 400000 }, Backsight = new PointPoco { Name = "BS1", North = 5500100, East = 400000 } },
                    MeasureRoundsDatas = new[] { (359.9997, 60.0001), (0.0003, 59.9999) }.Select(round => new MeasureRoundsData { BacksightIncluded = true,
                        BacksightF1 = Sight("BS1", (round.Item1 + circle) % 360), ForesightsF1 = new List<PointPoco> { Sight("T1", round.Item2 + circle) } }).ToList() };
                var open = new Android.Content.Intent(main, typeof(App.Droid.Activities.MeasureRoundsResultActivity));
                open.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(result));
                main.StartActivity(open);
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.MeasureRoundsResultActivity, 5000), StartProgram.Describe());
                foreach (var (row, mean) in new[] { ("0: BS1", circle), ("1: T1", circle + 60) })
                {
                    var average = System.Text.RegularExpressions.Regex.Match(StartProgram.Describe(), row + @" [^\n]*? ([0-9.E-]+)° \| [0-9.E-]+° \| [0-9.]+m \| ([0-9.E-]+)° \| [0-9.E-]+°");
                    Assert.True(average.Success, StartProgram.Describe());
                    Assert.Equal(mean, Math.IEEERemainder(double.Parse(average.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 360), 6);
                    Assert.InRange(double.Parse(average.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture), 0, 0.001);
                }
                Assert.Contains("1: T1 |  | Foresight | 5500005.0000m | " + (400000 + 10 * Math.Sin(Math.PI / 3)).ToString("F4", System.Globalization.CultureInfo.InvariantCulture) + "m", StartProgram.Describe());
                AndroidHost.Current.Finish();
            }
        });

        // Traverse settings: the turn-angle spinner's "Direction" is stored as the right angle and "Clockwise from
        // backsight or start point" (the clockwise angle from the backsight to the foresight) as the left one, and the
        // screen shows the stored one again.
        [Fact]
        public void TraverseSettings_TurnAngleLabels_AreStoredAndShown() => OnTheStartedApp((main, jobs, job) =>
        {
            foreach (var (row, turn) in new[] { (1, TurnAngleType.RightAngle), (0, TurnAngleType.LeftAngle) })
            {
                var open = new Android.Content.Intent(main, typeof(App.Droid.Activities.TraverseSettingsActivity));
                open.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new TraverseSettingsParam { IsOn = false, typeActivity = typeof(App.Droid.Activities.TraverseActivity) }));
                main.StartActivity(open);
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseSettingsActivity, 5000), StartProgram.Describe());
                Assert.Equal(1 - row, AndroidHost.Current.FindViewById<Android.Widget.Spinner>(App.Droid.Resource.Id.traSettings_turnAngleTypes).SelectedItemPosition);
                StartProgram.Run("pick traSettings_turnAngleTypes " + row);
                StartProgram.Run("tap traSettings_ok");
                Assert.Equal(turn, PlatBase.GetService<IAtomSurveyService>().GetTraverseSettings().TurnAngleType);
            }
        });

        // A closed traverse stored in right angles (Traverse settings' "Direction"): the triangle ST1 -> T1 (due east)
        // -> T2 -> ST1 turning left reads 270 at ST1 from BS1 (due north) and 300 at each corner, the legs 10 m. The
        // result takes their complements (the left angles) and so carries the azimuths by the left rule: by hand T1
        // lies 10 m due east of ST1 and T2 10 m from ST1 at azimuth 30 (the right rule sent T1 due west).
        [Fact]
        public void ClosedTraverseInRightAngles_IsAdjustedAsInLeftOnes() => OnTheStartedApp((main, jobs, job) =>
        {
            PointPoco At(string name, double north, double east) => new PointPoco { Name = name, North = 5500000 + north, East = 400000 + east, HD = 10, CombineScaleFactor = 1 };
            PointPoco st1 = At("ST1", 0, 0), bs1 = At("BS1", 100, 0), t1 = At("T1", 0, 10), t2 = At("T2", 5 * Math.Sqrt(3), 5);
            var traverse = new TraversePoco { Name = "TR1", TraverseType = TraverseType.ClosedTraverse, TurnAngleType = TurnAngleType.RightAngle, StartPoint = st1, StartPointBacksight = bs1 };
            traverse.Points.AddRange(new[] { (st1, bs1, t1, 270.0), (t1, st1, t2, 300.0), (t2, t1, st1, 300.0), (st1, t2, t1, 300.0) }
                .Select(p => new TraversePoint { Station = p.Item1, Backsight = p.Item2, Foresight = p.Item3, Interior = p.Item4 }));
            jobs.CreateTraverse(traverse, jobs.GetActiveJob());
            var open = new Android.Content.Intent(main, typeof(App.Droid.Activities.TraverseResultActivity));
            open.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new TraverseParam { poco = traverse, typeActivity = typeof(App.Droid.Activities.TraversePointsActivity) }));
            main.StartActivity(open);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseResultActivity, 5000), StartProgram.Describe());
            Assert.Contains("1: T1 |  | 5500000.0000m | 400010.0000m", StartProgram.Describe());
            Assert.Contains("2: T2 |  | 5500008.6603m | 400005.0000m", StartProgram.Describe());
        });

        // A closed traverse through the app's screens, behind the TPSDK check: Traverse > define new (closed: it closes on
        // its start point) from ST1 with backsight BS1 due north, then round an equilateral triangle ST1 -> T1 (due east)
        // -> T2 -> ST1 turning left, the instrument turned to each sight (backsight at HA 0, foresight 90 then 60 degrees
        // clockwise of it, the sight at T2 back onto ST1 read 0.0025 degrees too wide), and at ST1 again the
        // previous-station closing (backsight T2, foresight T1). By hand: each foresight's azimuth is the leg's, the angle
        // closure is the 0.0025 added, the legs are the mock's one distance, so the adjusted T1 and T2 are the triangle's
        // corners; they are saved, and Data > traverses lists the traverse and opens T1's leg.
        [Fact]
        public void ClosedTraverse_RoundATriangle_IsAdjustedSavedAndListed()
        {
            OnTheStartedApp((main, jobs, job) =>
            {
                var coordSys = PlatBase.GetService<ICoordSysService>();
                var data = PlatBase.GetService<IDataService>();
                var crs = coordSys.GetCoordSys("UTM", "33 North");
                foreach (var (name, north) in new[] { ("ST1", 5500000.0), ("BS1", 5500100.0) })
                {
                    var known = new PointPoco { Name = name, North = north, East = 400000, Elevation = 100, SourceType = FeatureSourceType.Measured, CoordinateType = CoordinateType.Grid };
                    known.DataSetId = data.GetDatasetIdBySourceType(known.SourceType, job.DataSetList);
                    Assert.True(data.SavePoint(known, crs, coordSys.DefaultCrs, true).Status.IsSuccess());
                }
                var define = new Android.Content.Intent(main, typeof(App.Droid.Activities.TraverseNewActivity));
                define.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new TraverseNewParam { fromDefine = false }));
                main.StartActivity(define);
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseNewActivity, 5000), StartProgram.Describe());
                StartProgram.Run("pick Traverse_New_Type 2");
                StartProgram.Run("type Traverse_New_Name TR1");
                foreach (var (field, row) in new[] { (1, 0), (2, 1) })
                {
                    StartProgram.Run("tap DownList#" + field);
                    StartProgram.Run("tap SelectFromList");
                    StartProgram.Run("pick list_view_point_list " + row);
                }
                StartProgram.Run("tap Traverse_New_Ok");

                var survey = PlatBase.GetService<ITotalStationService>();
                void Sight(double ha, string name)
                {
                    var aim = new TurnToParameterAngle(0, Math.PI, 0, 2 * Math.PI) { Angles = new SphericalAngles(ha * Math.PI / 180, Math.PI / 2) };
                    Assert.Equal(ReturnCode.Success, Done(survey.TurnToByParameterAsync(aim)));
                    if (name != null) StartProgram.Run("type inputPointName " + name);
                    StartProgram.Run("tap measure");
                }
                void Station(double foresight, string name, double azimuth, bool closing = false)
                {
                    Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseActivity, 5000), StartProgram.Describe());
                    StartProgram.Run("type inputInstrumentHeight 1.5m");
                    if (closing)
                    {
                        StartProgram.Run("tap lastStationRow");
                        StartProgram.Run("tap btnOK");
                    }
                    Sight(0, null);
                    Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current.FindViewById<Android.Widget.TextView>(App.Droid.Resource.Id.inputPointType).Text == "Foresight", 5000), StartProgram.Describe());
                    var screen = AndroidHost.Current;
                    Sight(foresight, name);
                    Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.MeasureRoundsResultActivity, 5000), StartProgram.Describe());
                    // The foresight's azimuth, shown from the station's own coordinates.
                    var shown = double.Parse(screen.FindViewById<Android.Widget.TextView>(App.Droid.Resource.Id.inputAzimuth).Text.TrimEnd('°'), System.Globalization.CultureInfo.InvariantCulture);
                    Assert.InRange(Math.IEEERemainder(shown - azimuth, 360), -0.01, 0.01);
                    StartProgram.Run("tap btn_ok");
                    StartProgram.Run("tap btnOK");
                    Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraversePointsActivity, 5000), StartProgram.Describe());
                }
                bool EndPointShown(int id) => ((Android.Views.View)AndroidHost.Current.FindViewById<Android.Views.View>(id).Parent).Visibility == Android.Views.ViewStates.Visible;
                Station(90, "T1", 90);
                // A closed traverse has no end point: the points screen hides its rows, as the define screen does.
                Assert.False(EndPointShown(App.Droid.Resource.Id.txt_end_point));
                StartProgram.Run("tap btn_measure");
                Station(60, "T2", 330);
                StartProgram.Run("tap btn_measure");
                Station(60.0025, "ST1", 210);
                StartProgram.Run("tap btn_measure");
                Station(60, null, 90, true);
                StartProgram.Run("tap btn_end");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseResultActivity, 5000), StartProgram.Describe());

                // By hand: the angles at T1, T2 and ST1 (closing) sum to 180 plus the closure; the legs are one length, reduced to the grid.
                var measured = Assert.Single(jobs.ListTraverses(jobs.GetActiveJob(), false)).Points;
                Assert.Equal(new[] { "ST1", "T1", "T2", "ST1" }, measured.Select(x => x.Station.Name));
                double closure = measured.Skip(1).Sum(x => x.Interior) - 180, leg = measured.Take(3).Average(x => x.Foresight.HD * x.Foresight.CombineScaleFactor);
                string Text(int id) => AndroidHost.Current.FindViewById<Android.Widget.TextView>(id).Text;
                Assert.Equal(closure, double.Parse(Text(App.Droid.Resource.Id.AngleClosureErrorView).TrimEnd('°'), System.Globalization.CultureInfo.InvariantCulture), 1e-9);
                Assert.InRange(closure, 0.0005, 0.0045);
                StartProgram.Run("tap OK");
                StartProgram.Run("tap btnOK");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.MainActivity, 5000), StartProgram.Describe());
                var saved = data.ListPointsOfDataLayer(data.GetDatasetIdBySourceType(FeatureSourceType.Computed, job.DataSetList), false, crs);
                Assert.Equal(new[] { "T1", "T2" }, saved.Select(x => x.Name));
                Assert.Equal((5500000, 400000 + leg), (saved[0].North, saved[0].East), (a, b) => Math.Abs(a.Item1 - b.Item1) < 0.001 && Math.Abs(a.Item2 - b.Item2) < 0.001);
                Assert.Equal((5500000 + leg * Math.Sqrt(3) / 2, 400000 + leg / 2), (saved[1].North, saved[1].East), (a, b) => Math.Abs(a.Item1 - b.Item1) < 0.001 && Math.Abs(a.Item2 - b.Item2) < 0.001);

                // Data > traverses lists TR1, its detail (no end point rows) and T1's leg at the adjusted T1.
                var list = new Android.Content.Intent(main, typeof(App.Droid.Activities.DataTraversesActivity));
                list.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new ViewTraversesParam { jobPoco = jobs.GetActiveJob(), viewTraversesType = ViewTraversesType.ViewOnly }));
                main.StartActivity(list);
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.DataTraversesActivity, 5000), StartProgram.Describe());
                Assert.Contains("TR1", StartProgram.Describe());
                StartProgram.Run("pick traversesTable 0");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.DataTraversesDetailActivity, 5000), StartProgram.Describe());
                Assert.False(EndPointShown(App.Droid.Resource.Id.endPointName));
                StartProgram.Run("pick traverseDetailTable 1");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.DataTraversePointDetailActivity, 5000), StartProgram.Describe());
                Assert.Equal(("T1", saved[0].North.ToString("F4", System.Globalization.CultureInfo.InvariantCulture) + "m"),
                    (Text(App.Droid.Resource.Id.pointNameStation), Text(App.Droid.Resource.Id.northStation)));
            });
        }
    }
}
