using System.IO;
using System.Linq;
using Android.App;
using Start;
using Xunit;

namespace Tests
{
    /// <summary>The angle unit spinners of the point import (job 7) and export (job 11) screens, from the start command.</summary>
    public class ImportExportUnitTests
    {
        private static string Run(params string[] commands)
        {
            foreach (var command in commands)
                StartProgram.Run(command);
            return StartProgram.Describe();
        }

        // Job 7: one place, 52°30'45" N 3°15'30" E, in a file read in DMS (P1) and one read in degrees (P2) lands on one
        // grid point (the "DMS" pick was compared against other labels, so 52.3045 was read as degrees, 23 km off).
        [Fact]
        public void LatLongImportedInDms_LandWhereTheSamePlaceInDegreesDoes() => StartCommandTests.Use(root =>
        {
            var folder = Path.Combine(root, "sdcard", AndroidHost.PackageName, "Import");
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "dms.csv"), new[] { "Name,Code,Lat,Lon,H", "P1,TREE,52.3045,3.1530,10" });
            File.WriteAllLines(Path.Combine(folder, "deg.csv"), new[] { "Name,Code,Lat,Lon,H", "P2,TREE,52.5125,3.2583333333333,10" });
            var shown = Run("pick gridView 0", "tap new_job", "type jobName j1", "pick coordSys 4", "pick zone 0", "tap ok", "tap btnOK", "back",
                "pick gridView 4", "tap Import", "pick manageImportlist 0", "pick spinnerImportDataType 1", "pick spinnerImportTemplate 2",
                "pick spinnerUnitAngle 0", "pick filesListIEF 0", "tap buttonImport", "tap btnOK",
                "pick spinnerUnitAngle 1", "pick filesListIEF 1", "tap buttonImport", "tap btnOK",
                "back", "back", "back", "pick gridView 1", "tap manageDataRelLt", "pick listView 0");
            // The rows: ..., east, north, elevation.
            var rows = shown.Split('\n').Where(l => l.Contains(" | P1 | ") || l.Contains(" | P2 | ")).Select(l => l.Split(" | ").Skip(7).Take(3)).ToList();
            Assert.Equal(2, rows.Count);
            Assert.Equal(rows[0], rows[1]);
        });
    }
}
