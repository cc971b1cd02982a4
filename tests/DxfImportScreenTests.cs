using System.IO;
using System.Linq;
using Android.App;
using Start;
using Xunit;

/// <summary>Compute > Import > Import DXF in a UTM 31 North job, from the start command.</summary>
public class DxfImportScreenTests
{
    /// <summary>Puts site.dxf (2 points, 1 line, 1 circle) in the import folder and imports it; the import's dialog is left open.</summary>
    static void ImportSite()
    {
        var pairs = new (int, string)[] { (0, "SECTION"), (2, "HEADER"), (9, "$ACADVER"), (1, "AC1009"), (0, "ENDSEC"), (0, "SECTION"), (2, "ENTITIES"),
            (0, "POINT"), (8, "0"), (10, "500010"), (20, "5770010"), (30, "0"), (0, "POINT"), (8, "0"), (10, "500020"), (20, "5770020"), (30, "0"),
            (0, "LINE"), (8, "0"), (10, "500010"), (20, "5770010"), (30, "0"), (11, "500020"), (21, "5770020"), (31, "0"),
            (0, "CIRCLE"), (8, "0"), (10, "500015"), (20, "5770015"), (30, "0"), (40, "5"), (0, "ENDSEC"), (0, "EOF") };
        foreach (var c in new[] { "pick gridView 0", "tap new_job", "type jobName j1", "pick coordSys 4", "pick zone 0", "tap ok", "tap btnOK", "back" })
            StartProgram.Run(c);
        File.WriteAllText(Path.Combine(App.Droid.Utils.PlateauService.importExportService.ImportDirectory, "site.dxf"), Tests.ImportExportJobsTests.Dxf(pairs));
        foreach (var c in new[] { "pick gridView 4", "tap Import", "pick manageImportlist 1", "pick filesListIEF 0", "tap startImport" })
            StartProgram.Run(c);
    }

    /// <summary>The import dialog's third button opens the DXF properties screen, which counts the imported features and offers accept.</summary>
    [Fact]
    public void PropertiesScreenShowsTheImportedCounts() => StartCommandTests.Use(_ =>
    {
        ImportSite();
        StartProgram.Run("tap btnNeutral");
        Assert.Equal("DxfPropertiesActivity", AndroidHost.Current.GetType().Name);
        var screen = StartProgram.Describe();
        Assert.Contains("tv_Value_Point_Number: 2\n", screen);
        Assert.Contains("tv_Value_Line_Number: 1\n", screen);
        Assert.Contains("tv_Value_Circle_Number: 1\n", screen);
        Assert.Contains("[bar] action_accept", screen);
    });

    /// <summary>A complete import that is kept toasts no partial failure.</summary>
    [Fact]
    public void CompleteImportToastsNoPartialFailure() => StartCommandTests.Use(_ =>
    {
        ImportSite();
        Assert.Contains("tvTitle: DXF folder imported.", StartProgram.Describe());
        StartProgram.Run("tap btnOK");
        Assert.DoesNotContain("[toast] Part of the DXF failed to import.", StartProgram.Describe());
    });
}
