using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.DriverCommon.Interfaces.Servo;
using Start;
using Xunit;
using PlatBase = Brimeto.Ems.PlatBase;
using SphericalAngles = Brimeto.Ssi.SphericalAngles;

namespace Tests
{
    // SurveyOpticalActivity's offsets on the mock total station (station ST1 at 5500000 N, 400000 E, 100 m,
    // oriented by azimuth 30 read as HA 10, instrument 1.5 m, target 1.8 m, combined factor 0.9996; see SetUpStation).
    public partial class OpticalSurveyTests
    {
        // The mock measures no angles alone; this instrument does, as the angle offsets' second sight asks, and keeps its readings.
        public class AnglesOnly : System.Reflection.DispatchProxy
        {
            public ITotalStationService Inner;
            public readonly List<System.Threading.Tasks.Task<PointPoco>> Readings = new List<System.Threading.Tasks.Task<PointPoco>>();
            protected override object Invoke(System.Reflection.MethodInfo method, object[] args)
            {
                if (method.Name == "MeasureAsync" && ((OpticalMeasureParam)args[0]).MeasurementType == MeasurementType.Angles)
                    args = new object[] { new OpticalMeasureParam { MeasurementType = MeasurementType.AnglesAndDistance } };
                var result = method.Invoke(Inner, args);
                if (method.Name == "MeasureAsync") Readings.Add((System.Threading.Tasks.Task<PointPoco>)result);
                return result;
            }
        }

        // The offset screen with the offset kind picked (its spinner's row) and the point named P1; Shoot turns the
        // instrument to HA/VA (degrees) and taps measure.
        private static AnglesOnly OffsetScreen(Activity main, JobPoco job, int kind)
        {
            var proxy = System.Reflection.DispatchProxy.Create<ITotalStationService, AnglesOnly>();
            ((AnglesOnly)(object)proxy).Inner = PlatBase.GetService<ITotalStationService>();
            PlateauService.totalStationService = proxy;
            AtomNavMethods.StartSurveyOpticalActivity(job, main, new SurveyOpticalParam { surveyType = SurveyOpticalType.Offset });
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.SurveyOpticalActivity, 5000), StartProgram.Describe());
            StartProgram.Run("pick surveyOffsetType " + kind);
            StartProgram.Run("type surveyPointName P1");
            return (AnglesOnly)(object)proxy;
        }

        private static void Shoot(AnglesOnly instrument, double ha, double va, bool confirm)
        {
            var aim = new TurnToParameterAngle(0, Math.PI, 0, 2 * Math.PI) { Angles = new SphericalAngles(ha * Math.PI / 180, va * Math.PI / 180) };
            Assert.Equal(ReturnCode.Success, Done(instrument.Inner.TurnToByParameterAsync(aim)));
            int shots = instrument.Readings.Count;
            StartProgram.Run("tap surveyMeasure");
            if (confirm) StartProgram.Run("tap btnOK");
            Assert.True(AndroidHost.RunUntil(() => instrument.Readings.Count > shots && instrument.Readings[shots].IsCompleted, 5000), StartProgram.Describe());
            AndroidHost.RunUntil(() => false, 300);
        }

        private static List<PointPoco> OffsetPoints(JobPoco job) => PlatBase.GetService<IDataService>().ListPointsOfDataLayer(
            PlatBase.GetService<IDataService>().GetDatasetIdBySourceType(FeatureSourceType.ManualTS, job.DataSetList), false, PlatBase.GetService<ICoordSysService>().GetCoordSys("UTM", "33 North"));

        // Distance offset, 2 m in the side field, 1 m forward, 0.5 m up. By hand from the stored shot: the target's mark
        // lies SD·ppm·sin(VA)·0.9996 from ST1 at azimuth 30 + HA - 10, 100 + SD·ppm·cos(VA) + 1.5 - 1.8 high; the point
        // 0.9996 m on along the sight, 1.9992 m square to it on the side the field's label names (it said "left" and the
        // point went right), 0.5 m higher.
        [Fact]
        public void DistanceOffset_LiesOnTheSideItsFieldNames() => OnTheStartedApp((main, jobs, job) =>
        {
            var instrument = OffsetScreen(main, job, 3);
            var label = ((Android.Widget.TextView)AndroidHost.Current.FindViewById<Android.Widget.TableRow>(App.Droid.Resource.Id.surveyLeftRightOffsetRow).GetChildAt(0)).Text;
            StartProgram.Run("type surveyLeftRightOffset 2m");
            StartProgram.Run("type surveyBackwardForwardOffset 1m");
            StartProgram.Run("type surveyDownUpOffset 0.5m");
            Shoot(instrument, 0, 90, false);
            var p = Assert.Single(OffsetPoints(job));
            double rad = Math.PI / 180, az = (20 + p.HA) * rad, reach = p.SD * Math.Sin(p.VA * rad) * 0.9996 + 0.9996;
            double side = (label == "Offset right" ? 1 : label == "Offset left" ? -1 : double.NaN) * 1.9992;
            Assert.Equal(5500000 + reach * Math.Cos(az) - side * Math.Sin(az), p.North, 6);
            Assert.Equal(400000 + reach * Math.Sin(az) + side * Math.Cos(az), p.East, 6);
            Assert.Equal(100 + p.SD * Math.Cos(p.VA * rad) + 1.5 - 1.8 + 0.5, p.Elevation, 6);
        });

        // Angle offset ("Point offset"): the prism shot at HA 0 gives the distance, the angles-only sight at HA 5, VA 80
        // the direction and the height. By hand: HD = SD·ppm·sin(VA) of the first, the point HD·0.9996 (grid) from ST1 at
        // azimuth 20 + HA2, at 100 + 1.5 + HD·cot(VA2): the ground HD, not the grid one (1.2 mm low before).
        [Fact]
        public void AngleOffset_HeightTakesTheGroundDistance() => OnTheStartedApp((main, jobs, job) =>
        {
            var instrument = OffsetScreen(main, job, 0);
            Shoot(instrument, 0, 90, false);
            Shoot(instrument, 5, 80, true);
            PointPoco first = instrument.Readings[0].Result, second = instrument.Readings[1].Result, p = Assert.Single(OffsetPoints(job));
            double rad = Math.PI / 180, hd = first.SD * Ppm * Math.Sin(first.VA * rad), az = (20 + second.HA) * rad;
            Assert.Equal(5500000 + hd * 0.9996 * Math.Cos(az), p.North, 6);
            Assert.Equal(400000 + hd * 0.9996 * Math.Sin(az), p.East, 6);
            Assert.Equal(100 + 1.5 + hd / Math.Tan(second.VA * rad), p.Elevation, 6);
        });

        // The second sight of an offset angle (its spinner's row) drawn HA/VA apart from the first: the screen warns of the
        // angle between them.
        private void AssertWarnsOf(int kind, string angle, double ha1, double va1, double ha2, double va2, double difference) => OnTheStartedApp((main, jobs, job) =>
        {
            var instrument = OffsetScreen(main, job, kind);
            Shoot(instrument, ha1, va1, false);
            Shoot(instrument, ha2, va2, true);
            var shown = System.Text.RegularExpressions.Regex.Match(StartProgram.Describe(), "The " + angle + " difference is ([0-9.]+)\\.");
            Assert.True(shown.Success, StartProgram.Describe());
            Assert.Equal(difference, double.Parse(shown.Groups[1].Value, CultureInfo.InvariantCulture), 2);
        });

        // Offset angle (east), sights 1.5 degrees apart across the circle's zero (HA 359.5, then 1): the screen warns of an
        // HA difference of 1.5 (it compared degrees as radians and showed 358.5, or no warning at all).
        [Fact]
        public void OffsetAngleEast_WarnsOfTheAngleBetweenSightsAcrossZero() => AssertWarnsOf(2, "HA", 359.5, 90, 1, 90, 1.5);

        // Offset angle (north), sights 6 degrees apart in VA (90, then 84): the screen warns of a VA difference of 6 (6
        // degrees taken as radians lay within 1 of a whole turn, and the point was stored without a word).
        [Fact]
        public void OffsetAngleNorth_WarnsOfSightsSixDegreesApart() => AssertWarnsOf(1, "VA", 0, 90, 0, 84, 6);
    }
}
