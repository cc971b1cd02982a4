using System;
using System.Globalization;
using System.Linq;
using Android.App;
using Start;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The COGO screens from the start command: a UTM 31 North job in which A (N 1000, E 2000,
    /// elevation 100) and B (N 1030, E 2040, elevation 105) are keyed in through Define > point, then Tools > COGO.
    /// </summary>
    public class CogoScreenTests
    {
        private static readonly string[] JobWithAAndB =
        {
            "pick gridView 0", "tap new_job", "type jobName j1", "pick coordSys 4", "pick zone 0", "tap ok", "tap btnOK", "back", "pick gridView 4",
            "tap defineLayout", "pick listView 0",
            "type define_point_pointname A", "type define_point_north 1000m", "type define_point_east 2000m", "type define_point_elevation 100m", "tap define_point_add",
            "type define_point_pointname B", "type define_point_north 1030m", "type define_point_east 2040m", "type define_point_elevation 105m", "tap define_point_add",
            "back", "tap cogoLayout",
        };

        // Distance and azimuth between two points, from A (the start point's list) to B (the end point's list).
        private static readonly string[] FromAToB =
        {
            "tap cogo_manage_4", "tap DownList", "tap SelectFromList", "pick list_view_point_list 0",
            "tap DownList#2", "tap SelectFromList", "pick list_view_point_list 1", "tap cogo_calculate_button_calculate",
        };

        private static string Run(params string[][] commands)
        {
            foreach (var command in commands.SelectMany(c => c))
                StartProgram.Run(command);
            return StartProgram.Describe();
        }

        private static string F(double value, int decimals) => value.ToString("F" + decimals, CultureInfo.InvariantCulture);

        // B lies 30 m north, 40 m east and 5 m above A.
        [Fact]
        public void DistanceAndAzimuthBetweenTwoPoints_AreShownAsByHand() => StartCommandTests.Use(_ =>
        {
            var shown = Run(JobWithAAndB, FromAToB);
            Assert.Contains("cogo_slop_distance_text: " + F(Math.Sqrt(50 * 50 + 5 * 5), 4) + "m", shown);
            Assert.Contains("cogo_horizontal_distance_text: 50.0000m", shown);
            Assert.Contains("cogo_vertical_distance_text: 5.0000m", shown);
            // The slope as an angle above the horizontal, in degrees; the azimuth in the settings' decimal degrees (10 decimals).
            Assert.Contains("cogo_slope_text: " + F(Math.Atan(5.0 / 50) * 180 / Math.PI, 4) + "\n", shown);
            Assert.Contains("cogo_azimuth_text: " + F(Math.Atan2(40, 30) * 180 / Math.PI, 10) + "°", shown);
        });

        // 50 m from A at azimuth 30 degrees, 5 m up, saved as C; the job's point list (the start point's list) holds it.
        [Fact]
        public void PointByAzimuthAndDistance_IsStoredWhereByHand() => StartCommandTests.Use(_ =>
        {
            var shown = Run(JobWithAAndB, new[]
            {
                "tap cogo_manage_1", "tap DownList", "tap SelectFromList", "pick list_view_point_list 0", "type atom_cogoCalcPt_HD_Value 50m",
                "type atom_cogoCalcPt_VD_Value 5m", "type atom_cogoCalcPt_Azimuth_Value 30°", "tap buttonCogoCalcPointCalculate",
                "tap buttonCogoCalcPointSave", "type textview_pointNameValue C", "tap btnOK", "tap DownList", "tap SelectFromList",
            });
            var row = shown.Split('\n').Single(l => l.Contains(" | C | "));
            Assert.Contains(" | Calculated | Not a control point | " + F(1000 + 50 * Math.Cos(Math.PI / 6), 4) + "m | "
                + F(2000 + 50 * Math.Sin(Math.PI / 6), 4) + "m | 105.0000m", row);
        });

        // Distance-distance: 40 m from A and 30 m from B (50 m apart) meet at (E 2040, N 1000) and (E 2011.2,
        // N 1038.4). Both are shown and neither is ticked until the user picks one; the row of target point A picks A,
        // which Save stores (the linked boxes left A ticked, so the tap on A's row picked B).
        [Fact]
        public void PointByTwoDistances_IsSavedAsTheTargetPicked() => StartCommandTests.Use(_ =>
        {
            var shown = Run(JobWithAAndB, new[]
            {
                "tap cogo_manage_3", "tap DownList", "tap SelectFromList", "pick list_view_point_list 0", "tap DownList#2", "tap SelectFromList",
                "pick list_view_point_list 1", "type atom_cogoCalcPt_HD_Value 40m", "type atom_cogoCalcPt_VD_Value 30m", "tap buttonCogoCalcPointCalculate",
            });
            Assert.Contains("atom_cogoCalcPt_TargetPoint_Check [ ]", shown);
            Assert.Contains("atom_cogoCalcPt_TargetPoint_B_Check [ ]", shown);
            Assert.Contains("atom_cogoCalcPt_TargetPoint_B_North_Value: 1038.4000m\n  atom_cogoCalcPt_TargetPoint_B_East_Value: 2011.2000m", shown);
            shown = Run(new[] { "tap atom_cogoCalcPt_TargetPoint_Text_Row", "tap buttonCogoCalcPointSave", "type textview_pointNameValue D", "tap btnOK", "tap DownList", "tap SelectFromList" });
            Assert.Contains(" | Calculated | Not a control point | 1000.0000m | 2040.0000m | ", shown.Split('\n').Single(l => l.Contains(" | D | ")));
        });

        // Settings: the angle spinner's "Degrees, minutes, seconds" is stored as DMS, the format the screens show, and the
        // settings screen opens on it again (it was compared against another label, so the pick stored SDMS, which no view
        // shows, and the azimuth read 0.9272952180, radians). 53.130102354 degrees are 53 degrees 7' 48.36847".
        [Fact]
        public void AzimuthIsShownInDegreesMinutesSeconds_WhenTheSettingsSaySo() => StartCommandTests.Use(_ =>
        {
            var shown = Run(new[] { "pick gridView 1", "tap Settings", "pick Setting_Unit_Angle_Value 1", "tap Accept", "back" }, JobWithAAndB, FromAToB);
            Assert.Contains("cogo_azimuth_text: 053°07'48.36847", shown);
            Run(new[] { "back", "back", "back", "pick gridView 1", "tap Settings" });
            Assert.Equal(1, AndroidHost.Current.FindViewById<Android.Widget.Spinner>(App.Droid.Resource.Id.Setting_Unit_Angle_Value).SelectedItemPosition);
        });

        // Settings, Miscellaneous: the grid coordinate display order. Define > point shows North's row before East's on a
        // first start (NEE, North/East), and East's before North's once ENE is picked and accepted (it was the other way round).
        [Fact]
        public void DefinePoint_ShowsNorthAndEastInTheOrderTheSettingsSay() => StartCommandTests.Use(_ =>
        {
            string[] definePoint = { "pick gridView 4", "tap defineLayout", "pick listView 0" };
            var shown = Run(JobWithAAndB.Take(8).ToArray(), definePoint);
            Assert.Contains("-1: North\n  define_point_north: m\n  -1: East\n  define_point_east: m\n", shown);
            shown = Run(new[] { "back", "back", "pick gridView 1", "tap Settings", "pick Setting_Misc_GridCoordinateDisplayOrder_Value 0", "tap Accept", "back" }, definePoint);
            Assert.Contains("-1: East\n  define_point_east: m\n  -1: North\n  define_point_north: m\n", shown);
        });
    }
}
