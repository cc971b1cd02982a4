using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using App.Services.Interface;
using Android.App;
using App.Services.Poco;
using Start;
using App.Services.Utils;
using Xunit;
using App.Droid.Utils;
using Brimeto.Ems;

namespace Tests
{
    // Connecting traverses from A (backsight B due south) east through P1, P2 and north to C (foresight D), legs of
    // 100 m; D lies 50 m from C due east (or due north), so C's leg is the shortest.
    public partial class OpticalSurveyTests
    {
        // The connecting traverse's result screen from its stored angles (at A, P1, P2, C) and legs: the angle closure
        // shown and the table's rows (name, east, north, angle).
        private static (double closure, List<(string name, double east, double north, double angle)> rows) ConnectingResult(Activity main, IJobService jobs, TurnAngleType turn, double[] angles, double dNorth, double dEast, double scale = 1)
        {
            PointPoco At(string name, double north, double east) => new PointPoco { Name = name, North = 5500000 + north, East = 400000 + east, HD = 100 / scale, CombineScaleFactor = scale };
            PointPoco a = At("A", 0, 0), b = At("B", -100, 0), p1 = At("P1", 0, 100), p2 = At("P2", 0, 200), c = At("C", 100, 200), d = At("D", 100 + dNorth, 200 + dEast);
            var traverse = new TraversePoco { Name = "TR1", TraverseType = TraverseType.Connecting, TurnAngleType = turn, StartPoint = a, StartPointBacksight = b, EndPoint = c, EndPointForesight = d };
            traverse.Points.AddRange(new[] { (a, b, p1), (p1, a, p2), (p2, p1, c), (c, p2, d) }.Select((p, i) => new TraversePoint { Station = p.Item1, Backsight = p.Item2, Foresight = p.Item3, Interior = angles[i] }));
            jobs.CreateTraverse(traverse, jobs.GetActiveJob());
            var open = new Android.Content.Intent(main, typeof(App.Droid.Activities.TraverseResultActivity));
            open.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new TraverseParam { poco = traverse, typeActivity = typeof(App.Droid.Activities.TraversePointsActivity) }));
            main.StartActivity(open);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Current is App.Droid.Activities.TraverseResultActivity, 5000), StartProgram.Describe());
            double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);
            var rows = System.Text.RegularExpressions.Regex.Matches(StartProgram.Describe(), @"\d+: (\w+) \|  \| ([0-9.]+)m \| ([0-9.]+)m \|[^|]*\|[^|]*\| ([0-9.E-]+)°")
                .Select(m => (m.Groups[1].Value, Number(m.Groups[3].Value), Number(m.Groups[2].Value), Number(m.Groups[4].Value))).ToList();
            Assert.True(rows.Count == 4, StartProgram.Describe());
            return (Number(StartProgram.Describe().Split("AngleClosureErrorView: ")[1].Split('°')[0]), rows);
        }

        // Left angles with P1's read 9" short (179.9975): by hand the closure is -9" (0 + 809.9975 - 4 x 180 against 90),
        // 2" back on each angle and the 1" left over on C's (its leg the shortest): 270°00'02", 179°59'53", 90°00'02",
        // 270°00'03" summing to 810 (not 2" over, the leftover taken as 3"). The legs then run 90°00'02", 89°59'55",
        // 359°59'57": fN +1.454 mm, fE -1.454 mm, 2.1 mm in 300 m (1/145850), each leg taking a third back, so
        // P1 (N -1.5 mm, E 100.0005) and P2 (N 0.5 mm, E 200.0010); OK saves P1 and P2 there.
        [Fact]
        public void ConnectingTraverse_ShortOnTheAngles_IsAdjustedByWhatItLacks() => OnTheStartedApp((main, jobs, job) =>
        {
            double s = 1 / 3600.0;
            var (closure, rows) = ConnectingResult(main, jobs, TurnAngleType.LeftAngle, new[] { 270, 179.9975, 90, 270 }, 0, 50);
            Assert.Equal(-0.0025, closure, 9);
            Assert.Equal(new[] { 270 + 2 * s, 179.9975 + 2 * s, 90 + 2 * s, 270 + 3 * s }, rows.Select(r => r.angle), (x, y) => Math.Abs(x - y) < 1e-9);
            Assert.Contains("DistanceClosureErrorView: 0.0021m", StartProgram.Describe());
            Assert.Contains("DistanceRelativeClosureErrorView: 1/145850 (0.000007)", StartProgram.Describe());
            Assert.Equal(new[] { ("P1", 400100.0005, 5499999.9985), ("P2", 400200.0010, 5500000.0005) }, rows.Skip(1).Take(2).Select(r => (r.name, r.east, r.north)));
            StartProgram.Run("tap OK");
            StartProgram.Run("tap btnOK");
            var data = PlatBase.GetService<IDataService>();
            var saved = data.ListPointsOfDataLayer(data.GetDatasetIdBySourceType(FeatureSourceType.Computed, job.DataSetList), false, PlatBase.GetService<ICoordSysService>().GetCoordSys("UTM", "33 North"));
            Assert.Equal(new[] { ("P1", 400100.0005, 5499999.9985), ("P2", 400200.0010, 5500000.0005) }, saved.Select(x => (x.Name, Math.Round(x.East, 4), Math.Round(x.North, 4))));
        });

        // The same, C's foresight D due north (C's angle 180): the azimuth carried to D is 359.9975 against the known
        // 0, so by hand the closure is -9" (not 359.9975, which turned every angle back by 90 degrees) and P1 stays within
        // 2 mm of its place.
        [Fact]
        public void ConnectingTraverse_EndingDueNorth_ClosesByTheSmallAngle() => OnTheStartedApp((main, jobs, job) =>
        {
            var (closure, rows) = ConnectingResult(main, jobs, TurnAngleType.LeftAngle, new[] { 270, 179.9975, 90, 180 }, 50, 0);
            Assert.Equal(-0.0025, closure, 9);
            Assert.InRange(rows[1].north - 5500000, -0.002, 0.002);
        });

        // In a grid job the legs measured 100.040016 m (100 m on the grid at the foresights' combined scale factor 0.9996)
        // and the angles without error: by hand the traverse closes on C (0.0000 m, not 0.0894 m from the ground lengths
        // against the grid's ends) and P1 and P2 lie 100 and 200 m east of A.
        [Fact]
        public void ConnectingTraverseInAGridJob_ReducesItsLegsToTheGrid() => OnTheStartedApp((main, jobs, job) =>
        {
            var (_, rows) = ConnectingResult(main, jobs, TurnAngleType.LeftAngle, new double[] { 270, 180, 90, 270 }, 0, 50, 0.9996);
            Assert.Contains("DistanceClosureErrorView: 0.0000m", StartProgram.Describe());
            Assert.Equal(new[] { ("P1", 400100.0, 5500000.0), ("P2", 400200.0, 5500000.0) }, rows.Skip(1).Take(2).Select(r => (r.name, r.east, r.north)));
        });

        // Right angles (Traverse settings' "Direction": backsight to foresight anticlockwise) 90, 179.9975, 270, 90:
        // the azimuth carried to D is 0 + 4 x 180 - 629.9975 = 90.0025, so by hand the closure is +9" and the angles,
        // which turn the azimuth back, each take 2" more and C's 3" (90°00'02", 179°59'53", 270°00'02", 90°00'03",
        // summing to 630), not the 9" taken off as for left angles, which doubled the closure.
        [Fact]
        public void ConnectingTraverseInRightAngles_IsCorrectedTowardsTheKnownAzimuth() => OnTheStartedApp((main, jobs, job) =>
        {
            double s = 1 / 3600.0;
            var (closure, rows) = ConnectingResult(main, jobs, TurnAngleType.RightAngle, new[] { 90, 179.9975, 270, 90 }, 0, 50);
            Assert.Equal(0.0025, closure, 9);
            Assert.Equal(new[] { 90 + 2 * s, 179.9975 + 2 * s, 270 + 2 * s, 90 + 3 * s }, rows.Select(r => r.angle), (x, y) => Math.Abs(x - y) < 1e-9);
        });
    }
}
