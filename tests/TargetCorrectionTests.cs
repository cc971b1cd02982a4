using System;
using System.Linq;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Android.App;
using App.Droid.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;
using Start;
using Xunit;

namespace Tests
{
    // The target screen (TargetActivity) and the atmospheric ppm of the correction screens
    // (OpticalCorrectionActivity), behind the TPSDK check as OnTheStartedApp starts.
    public partial class OpticalSurveyTests
    {
        // The instrument panel's target screen; the stand-in shows its fragment's dialog layout (Next, not OK).
        private static App.Droid.Fragments.TargetFragment OpenTarget(Activity main)
        {
            main.StartActivity(new Android.Content.Intent(main, typeof(App.Droid.Activities.TargetActivity)));
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TargetActivity, 5000), StartProgram.Describe());
            return (App.Droid.Fragments.TargetFragment)typeof(App.Droid.Activities.TargetActivity).GetField("targetFragment",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(AndroidHost.Current);
        }

        // The target picked, its height (and a prism's constant, in mm) typed and Next: the type is set on the instrument
        // and stored with them, and the screen reopens on them.
        [Fact]
        public void TargetScreen_StoresThePickedTargetAndReopensOnIt() => OnTheStartedApp((main, jobs, job) =>
        {
            var survey = PlatBase.GetService<ITotalStationService>();
            foreach (var (row, kind, typed) in new[] { (0, TargetType.DirectReflex, new[] { "f_target_drContent 1.4m" }),
                (1, TargetType.Prism, new[] { "f_target_otherContent 1.6m", "f_target_prismConstant -30" }) })
            {
                OpenTarget(main);
                StartProgram.Run("pick f_target_targettype " + row);
                foreach (var field in typed)
                    StartProgram.Run("type " + field);
                StartProgram.Run("tap f_target_next");
                Assert.True(AndroidHost.RunUntil(() => ((ITarget)survey.GetTarget()).TargetType == kind, 5000), StartProgram.Describe());
                var stored = PlatBase.GetService<ITargetService>().GetTarget();
                Assert.Equal((kind.ToString(), kind == TargetType.DirectReflex, kind == TargetType.Prism ? 1.6 : 1.4, kind == TargetType.Prism ? -30 : 0),
                    (stored.TargetType, stored.IsDR, stored.TargetHight, stored.PrismConstant));
                var screen = OpenTarget(main);
                Assert.Equal(row == 0 ? "Direct reflex" : "Prism", screen.SelectedTargetTypeItem);
                foreach (var field in typed)
                    Assert.Contains(field.Replace(" ", ": "), StartProgram.Describe());
                StartProgram.Run("tap f_target_cancel");
            }
        });

        // A prism 1.6 m high with constant -30 mm set on the target screen: the topo point's distance takes the constant
        // (then the ppm) and its elevation the height, as by hand.
        [Fact]
        public void TopoPoint_TakesTheTargetHeightAndPrismConstantOfTheTargetScreen() => OnTheStartedApp((main, jobs, job) =>
        {
            var survey = PlatBase.GetService<ITotalStationService>();
            OpenTarget(main);
            StartProgram.Run("pick f_target_targettype 1");
            StartProgram.Run("type f_target_otherContent 1.6m");
            StartProgram.Run("type f_target_prismConstant -30");
            StartProgram.Run("tap f_target_next");
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current == main, 5000), StartProgram.Describe());

            var data = PlatBase.GetService<IDataService>();
            int points = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, job.DataSetList);
            var crs = PlatBase.GetService<ICoordSysService>().GetCoordSys("UTM", "33 North");
            var readings = System.Reflection.DispatchProxy.Create<ITotalStationService, Readings>();
            ((Readings)(object)readings).Instrument = survey;
            PlateauService.totalStationService = readings;
            try
            {
                App.Droid.Methods.AtomNavMethods.StartSurveyOpticalActivity(job, main, new SurveyOpticalParam { surveyType = SurveyOpticalType.TopoPoint });
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.SurveyOpticalActivity, 5000), StartProgram.Describe());
                StartProgram.Run("type surveyPointName P1");
                StartProgram.Run("tap surveyMeasure");
                Assert.True(AndroidHost.RunUntil(() => data.ListPointsOfDataLayer(points, false, crs).Count > 0, 5000), StartProgram.Describe());
                var stored = Assert.Single(data.ListPointsOfDataLayer(points, false, crs));
                var shot = Assert.Single(((Readings)(object)readings).Taken);
                double rad = Math.PI / 180, zenith = shot.VA * rad, az = (30 + shot.HA - 10) * rad;
                double slope = (shot.SD - 0.030) * Ppm, reach = slope * Math.Sin(zenith) * 0.9996;
                Assert.Equal(1.6, stored.TargetHeight, 6);
                Assert.Equal(5500000 + reach * Math.Cos(az), stored.North, 6);
                Assert.Equal(400000 + reach * Math.Sin(az), stored.East, 6);
                Assert.Equal(100 + slope * Math.Cos(zenith) + 1.5 - 1.6, stored.Elevation, 6);
            }
            finally
            {
                PlateauService.totalStationService = survey;
            }
        });

        // The traverse's correction screen (TraverseNewActivity, an OpticalCorrectionActivity) opens on the station's 20 C and
        // 1013.25 mbar, then 25 C and 950 mbar are typed: each time the ppm shown is the mock's CalcPpm formula by hand,
        // cut to the unit; OK stores them with the traverse, and its distances are scaled by that ppm.
        [Fact]
        public void CorrectionScreen_ShowsThePpmByHand_AndTheTraverseTakesIt() => OnTheStartedApp((main, jobs, job) =>
        {
            var coordSys = PlatBase.GetService<ICoordSysService>();
            var data = PlatBase.GetService<IDataService>();
            foreach (var known in new[] { new PointPoco { Name = "ST1", North = 5500000, East = 400000, Elevation = 100 },
                new PointPoco { Name = "BS1", North = 5500100, East = 400000, Elevation = 100 } })
            {
                known.SourceType = FeatureSourceType.Measured;
                known.DataSetId = data.GetDatasetIdBySourceType(known.SourceType, job.DataSetList);
                known.CoordinateType = CoordinateType.Grid;
                Assert.True(data.SavePoint(known, coordSys.GetCoordSys("UTM", "33 North"), coordSys.DefaultCrs, true).Status.IsSuccess());
            }
            var define = new Android.Content.Intent(main, typeof(App.Droid.Activities.TraverseNewActivity));
            define.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new TraverseNewParam { fromDefine = true }));
            main.StartActivity(define);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseNewActivity, 5000), StartProgram.Describe());
            double PpmByHand(double celsius, double millibar) => 270.1 - 80.123 * millibar / (273.16 + celsius);
            string Shown() => AndroidHost.Current.FindViewById<Android.Widget.TextView>(App.Droid.Resource.Id.optical_correction_textview_ppm).Text;
            Assert.Equal(((int)PpmByHand(20, 1013.25)).ToString(), Shown()); // -6.83: -6, cut toward zero
            StartProgram.Run("type optical_correction_edittext_temperature 25°C");
            StartProgram.Run("type optical_correction_edittext_pressure 950mbar");
            Assert.Equal(((int)PpmByHand(25, 950)).ToString(), Shown()); // 14.81: 14
            StartProgram.Run("type Traverse_New_Name TR1");
            foreach (var (field, row) in new[] { (1, 0), (2, 1) })
                foreach (var command in new[] { "tap DownList#" + field, "tap SelectFromList", "pick list_view_point_list " + row })
                    StartProgram.Run(command);
            StartProgram.Run("tap Traverse_New_Ok");
            Assert.True(AndroidHost.RunUntil(() => jobs.ListTraverses(jobs.GetActiveJob(), false).Count() == 1, 5000), StartProgram.Describe());
            var corrections = Assert.Single(jobs.ListTraverses(jobs.GetActiveJob(), false)).StationCorrections;
            Assert.Equal((25.0, 95000.0), (corrections.Temperature, corrections.Pressure));
            Assert.Equal(PpmByHand(25, 950), corrections.PPM, 9);
            Assert.Equal(100 * (1 + PpmByHand(25, 950) * 1e-6),
                PlatBase.GetService<IOpticalAlgorithmService>().CalcSDByPrismCurvatureAndRefraction(90, 100, 0, corrections), 9);
        });

        // An instrument that also offers the green high-power laser (the mock offers none): the green laser's target.
        public class GreenLaserTarget : IGreenHighPowerLaserTarget
        {
            public TargetType TargetType => TargetType.GreenHighPowerLaser;
            public GreenHighPowerLaserMode LaserMode { get; set; }
        }

        public class GreenLaserInstrument : System.Reflection.DispatchProxy
        {
            internal ITotalStationService Instrument;
            GreenLaserTarget set;

            protected override object Invoke(System.Reflection.MethodInfo method, object[] args) => method.Name switch
            {
                nameof(ITotalStationService.SetTarget) when args[0] is GreenLaserTarget target => set = target,
                nameof(ITotalStationService.GetTarget) when set != null => set,
                nameof(ITotalStationService.ListSupportedTargetTypes) => Instrument.ListSupportedTargetTypes().Append(TargetType.GreenHighPowerLaser).ToList(),
                nameof(ITotalStationService.CreateTarget) when (TargetType)args[0] == TargetType.GreenHighPowerLaser => new GreenLaserTarget(),
                nameof(ITotalStationService.SetTargetAsync) when args[0] is GreenLaserTarget => System.Threading.Tasks.Task.FromResult(ReturnCode.Success),
                _ => method.Invoke(Instrument, args),
            };
        }

        // The screens run on that instrument meanwhile.
        private static void OnTheGreenLaserInstrument(Action<ITotalStationService> test)
        {
            var survey = PlatBase.GetService<ITotalStationService>();
            var green = System.Reflection.DispatchProxy.Create<ITotalStationService, GreenLaserInstrument>();
            ((GreenLaserInstrument)(object)green).Instrument = survey;
            PlateauService.totalStationService = green;
            try
            {
                test(green);
            }
            finally
            {
                PlateauService.totalStationService = survey;
            }
        }

        // The green laser picked, as the screen shows it (the laser and the reflectorless height, no prism constant) with
        // a height of 1.4 m typed: it is stored as a reflectorless target of that height, not at the hidden prism height.
        [Fact]
        public void GreenLaser_IsStoredAtItsReflectorlessHeight() => OnTheStartedApp((main, jobs, job) =>
        {
            OnTheGreenLaserInstrument(green =>
            {
                OpenTarget(main);
                StartProgram.Run("pick f_target_targettype 3");
                Assert.DoesNotContain("f_target_prismConstant", StartProgram.Describe());
                StartProgram.Run("type f_target_drContent 1.4m");
                StartProgram.Run("tap f_target_next");
                Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current == main, 5000), StartProgram.Describe());
                var stored = PlatBase.GetService<ITargetService>().GetTarget();
                Assert.Equal(("GreenHighPowerLaser", true, 1.4, 0.0), (stored.TargetType, stored.IsDR, stored.TargetHight, stored.PrismConstant));
            });
        });

        // InstrumentConnectFragment sends a stored green laser whose laser is off as AlwaysOff: the target screen opens on
        // the green laser with its laser unticked.
        [Fact]
        public void GreenLaser_SentWithItsLaserAlwaysOff_OpensUnticked() => OnTheStartedApp((main, jobs, job) =>
        {
            OnTheGreenLaserInstrument(green =>
            {
                green.SetTarget(new GreenLaserTarget { LaserMode = GreenHighPowerLaserMode.AlwaysOff });
                Assert.Equal("Green high-power laser (CR7)", OpenTarget(main).SelectedTargetTypeItem);
                Assert.Contains("f_target_laser [ ]", StartProgram.Describe());
            });
        });

        // The mock's advanced prism, which the list names by no label, cannot be set: the screen says the target failed.
        [Fact]
        public void TargetScreen_TellsATargetItCannotSet() => OnTheStartedApp((main, jobs, job) =>
        {
            OpenTarget(main);
            StartProgram.Run("pick f_target_targettype 2");
            StartProgram.Run("tap f_target_next");
            Assert.Contains("tvMessage: Failed to set the target.", StartProgram.Describe());
        });
    }
}
