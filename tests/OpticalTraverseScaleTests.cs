using System;
using System.Linq;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using App.Droid.Methods;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Brimeto.Ssi;
using App.Droid.Utils;
using Brimeto.Ssi.DriverCommon.Interfaces.Servo;
using Start;
using Xunit;

namespace Tests
{
    public partial class OpticalSurveyTests
    {
        // A traverse from the start command's screens in a UTM 31 North job (its corrections as SetUpStation stores
        // them), behind the TPSDK check: from A (N 5500000 E 400000 Z 100), backsight BS (N 5500086.6025 E 400050,
        // azimuth 30), instrument 1.5 m high. By hand the first station's grid scale factor at A is 0.99970716, so T1
        // is placed at 0.99970716 times its horizontal distance from A (not at the unscaled distance, as with 1.0).
        [Fact]
        public void TraverseInAGridJob_ScalesTheFirstStationsForesight() => OnTheStartedApp((main, jobs, _) =>
        {
            var coordSys = PlatBase.GetService<ICoordSysService>();
            var data = PlatBase.GetService<IDataService>();
            var job = new JobPoco { Name = "J31", CoordSys = new CoordSysPoco("UTM", "31 North", coordSys) };
            job.DataSetList.AddRange(job.Name.GetJobDataSets(job.CoordSys.GetId(coordSys)));
            Assert.True(jobs.Create(job, false).Status.IsSuccess());
            var survey = PlatBase.GetService<ITotalStationService>();
            SetUpStation(jobs, jobs.GetActiveJob(), survey, PlatBase.GetService<ITargetService>());
            var crs = coordSys.GetCoordSys("UTM", "31 North");
            var points = new[] { ("A", 5500000, 400000.0), ("BS", 5500086.6025, 400050.0) }.Select(p => new PointPoco { Name = p.Item1, North = p.Item2, East = p.Item3,
                Elevation = 100, SourceType = FeatureSourceType.Measured, CoordinateType = CoordinateType.Grid, DataSetId = data.GetDatasetIdBySourceType(FeatureSourceType.Measured, job.DataSetList) }).ToList();
            Assert.True(data.SavePoints(points, crs, coordSys.DefaultCrs, true).Status.IsSuccess());
            var define = new Android.Content.Intent(main, typeof(App.Droid.Activities.TraverseNewActivity));
            define.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new TraverseNewParam { fromDefine = false }));
            main.StartActivity(define);
            void On(Type screen, params string[] steps)
            {
                Assert.True(Android.App.AndroidHost.RunUntil(() => screen.IsInstanceOfType(Android.App.AndroidHost.Current), 5000), StartProgram.Describe());
                foreach (var step in steps) StartProgram.Run(step);
            }
            On(typeof(App.Droid.Activities.TraverseNewActivity), "type Traverse_New_Name TR1", "tap DownList#1", "tap SelectFromList", "pick list_view_point_list 0",
                "tap DownList#2", "tap SelectFromList", "pick list_view_point_list 1", "tap Traverse_New_Ok");
            On(typeof(App.Droid.Activities.TraverseActivity), "type inputInstrumentHeight 1.5m");
            var aim = new TurnToParameterAngle(0, Math.PI, 0, 2 * Math.PI) { Angles = new SphericalAngles(0, Math.PI / 2) };
            Assert.Equal(ReturnCode.Success, Done(survey.TurnToByParameterAsync(aim)));
            StartProgram.Run("tap measure");
            Assert.True(Android.App.AndroidHost.RunUntil(() => Android.App.AndroidHost.Current.FindViewById<Android.Widget.TextView>(App.Droid.Resource.Id.inputPointType).Text == "Foresight", 5000), StartProgram.Describe());
            StartProgram.Run("type inputPointName T1");
            StartProgram.Run("tap measure");
            On(typeof(App.Droid.Activities.MeasureRoundsResultActivity));
            // The rows' shown N, E, HA, VA and SD; by hand T1 lies 0.99970716 x SD sin(VA) from A, at azimuth 30 + HA(T1) - HA(BS).
            double[] Row(string row) => Array.ConvertAll(System.Text.RegularExpressions.Regex.Match(StartProgram.Describe(), row + @" \|  \| \w+ \| ([0-9.]+)m \| ([0-9.]+)m \| [0-9.]+m \| ([0-9.E-]+)° \| ([0-9.E-]+)° \| ([0-9.]+)m").Groups.Values.Skip(1).Select(g => g.Value).ToArray(),
                v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture));
            double[] bs = Row("0: BS"), t1 = Row("1: T1");
            double reach = 0.99970716 * t1[4] * Math.Sin(t1[3] * Math.PI / 180), azimuth = (30 + t1[2] - bs[2]) * Math.PI / 180;
            Assert.InRange(t1[1] - (400000 + reach * Math.Sin(azimuth)), -0.0005, 0.0005);
            Assert.InRange(t1[0] - (5500000 + reach * Math.Cos(azimuth)), -0.0005, 0.0005);
        });
    }
}
