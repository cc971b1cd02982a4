using System;
using System.IO;
using System.Linq;
using Android.App;
using Brimeto.Ems;
using Start;
using Xunit;

/// <summary>The start command's ways of reaching what a finger reaches on a phone.</summary>
public class StartCommandTests
{
    internal static void Use(Action<string> steps, string positions = null)
    {
        var home = Environment.GetEnvironmentVariable("HOME");
        var root = Path.Combine(Path.GetTempPath(), "startcmd-" + Guid.NewGuid().ToString("N"));
        try
        {
            if (positions != null)
            {
                Directory.CreateDirectory(root);
                File.WriteAllText(Path.Combine(root, "positions.txt"), positions);
                Environment.SetEnvironmentVariable("ANDROID_STANDIN_POSITIONS", Path.Combine(root, "positions.txt"));
            }
            Tests.OpticalSurveyTests.FreshLicenseManager();
            PlatBase.Reset();
            StartProgram.Launch(root);
            foreach (var c in new[] { "tap agreement_check_layout", "tap agreement_continue", "pick listView 5", "back" }) StartProgram.Run(c);
            steps(root);
        }
        finally
        {
            Tests.OpticalSurveyTests.FreshLicenseManager();
            Environment.SetEnvironmentVariable("ANDROID_STANDIN_POSITIONS", null);
            AndroidHost.Reset();
            Environment.SetEnvironmentVariable("HOME", home);
        }
    }

    /// <summary>The action bar's home button of the main screen opens the licence screen in trial mode.</summary>
    [Fact]
    public void HomeOpensTheLicenceScreenInTrialMode() => Use(_ =>
    {
        StartProgram.Run("home");
        Assert.Equal("LicenseActivity", AndroidHost.Current.GetType().Name);
    });

    /// <summary>A tab's title (a view without an id) is tapped by its text; the pager builds the base tab's page with its start button.</summary>
    [Fact]
    public void ChoosingTheReceiverBaseTabBuildsItsPage() => Use(_ =>
    {
        StartProgram.Run("tap menu_receiver");
        Assert.Equal("ReceiverActivity", AndroidHost.Current.GetType().Name);
        Assert.DoesNotContain("  start: ", StartProgram.Describe());
        StartProgram.Run("tap Base");
        Assert.Contains("  start: ", StartProgram.Describe());
    });

    /// <summary>
    /// A point surveyed with the phone's GPS, opened in data management: the detail's edit action (an id of Resource.Drawable)
    /// is printed by its name and tapped by it; a tap on the name or code (no handler of its own) goes to its row, whose
    /// dialog edits it, and the update stores both.
    /// </summary>
    [Fact]
    public void PointNameAndCodeAreEditedThroughTheDetailsEditAction() => Use(_ =>
    {
        foreach (var c in new[] { "pick gridView 0", "tap new_job", "type jobName j1", "pick coordSys 4", "pick zone 0", "tap ok", "tap btnOK", "back",
            "pick gridView 2", "tap cvw_survey_manage_survey_point", "pick antenna_id 9", "type input_h 0m", "type input_v 0m", "type input_ai 1.8m",
            "tap button3", "type survey_point_name_value P1", "tap survey_measure", "back", "back", "pick gridView 1", "tap manageDataRelLt",
            "pick listView 0", "pick list_view_point_list 0" })
            StartProgram.Run(c);
        Assert.Equal("DataPointDetailActivity", AndroidHost.Current.GetType().Name);
        Assert.Contains("[bar] ic_actionbar_edit", StartProgram.Describe());
        Assert.DoesNotContain("  update: ", StartProgram.Describe());
        foreach (var c in new[] { "tap ic_actionbar_edit", "tap pointName", "type P1 Q1", "tap btnOK", "tap pointCode", "type -1 C7", "tap btnOK", "tap update", "back" })
            StartProgram.Run(c);
        var row = StartProgram.Describe().Split('\n').Single(l => l.StartsWith("    0: "));
        Assert.Contains(" Q1 |", row);
        Assert.Contains(" C7 |", row);
    }, string.Join("\n", new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }.Select(i => $"52.1,3.2000{i},10.7,3.0,2026-12-14T06:00:0{i}Z")));

    /// <summary>Two points surveyed one after the other with the phone's GPS, which moves east, take two different fixes.</summary>
    [Fact]
    public void TwoPointsSurveyedInOneSessionTakeTwoFixes() => Use(_ =>
    {
        foreach (var c in new[] { "pick gridView 0", "tap new_job", "type jobName j1", "pick coordSys 4", "pick zone 0", "tap ok", "tap btnOK", "back",
            "pick gridView 2", "tap cvw_survey_manage_survey_point", "pick antenna_id 9", "type input_h 0m", "type input_v 0m", "type input_ai 1.8m",
            "tap button3", "type survey_point_name_value P1", "tap survey_measure", "type survey_point_name_value P2", "tap survey_measure",
            "back", "back", "pick gridView 1", "tap manageDataRelLt", "pick listView 0" })
            StartProgram.Run(c);
        // The list's rows: name, time, ..., north, east, elevation.
        var rows = StartProgram.Describe().Split('\n').Where(l => l.Contains(" | P1 | ") || l.Contains(" | P2 | ")).Select(l => l.Split(" | ")).ToList();
        Assert.Equal(2, rows.Count);
        Assert.NotEqual(rows[0][8], rows[1][8]);
    }, string.Join("\n", Enumerable.Range(0, 60).Select(i => $"52.1,{3.2 + i * 0.0001:0.0000},10.7,3.0,2026-12-14T06:{i / 60:00}:{i % 60:00}Z")));

    /// <summary>A view whose id the code sets as a number (the coordinate system's projection parameters) is typed into by that number.</summary>
    [Fact]
    public void ProjectionParameterIsTypedByItsNumber() => Use(_ =>
    {
        foreach (var c in new[] { "pick gridView 1", "tap manageCoordSysRelLt", "tap newCoordSys", "type 12 0.9996" }) StartProgram.Run(c);
        Assert.Equal("CoordSysActivity", AndroidHost.Current.GetType().Name);
        Assert.Contains("  11: Scale factor at natural origin\n  12: 0.9996\n", StartProgram.Describe());
    });

    /// <summary>The job's quick codes are reordered by dragging one onto another's place (the touch goes to the code's button, the drop to its cell).</summary>
    [Fact]
    public void QuickCodesAreReorderedByDrag() => Use(_ =>
    {
        foreach (var c in new[] { "pick gridView 0", "tap new_job", "type jobName j1", "pick coordSys 4", "pick zone 0", "tap ok", "tap btnOK", "back",
            "pick gridView 1", "tap manageDataRelLt", "pick listView 5" })
            StartProgram.Run(c);
        foreach (var code in new[] { "AA", "BB", "CC" }) { StartProgram.Run("type newPointCodeEditText " + code); StartProgram.Run("tap addCodeButton"); }
        foreach (var row in new[] { 0, 1, 2 }) StartProgram.Run("pick pointCodeList " + row);
        Assert.Contains("  -1: AA\n  -1: BB\n  -1: CC\n", StartProgram.Describe());
        StartProgram.Run("drag quickCodesview 0 quickCodesview 2");
        Assert.Contains("  -1: BB\n  -1: CC\n  -1: AA\n", StartProgram.Describe());
    });
}
