using System.IO;
using System.Linq;
using Android.App;
using Start;
using Xunit;

namespace Tests
{
    /// <summary>The angle unit spinners of the point import and export screens, from the start command.</summary>
    public class ImportExportUnitTests
    {
        private static string Run(params string[] commands)
        {
            foreach (var command in commands)
                StartProgram.Run(command);
            return StartProgram.Describe();
        }

        // The file list's row of a file (the folder's order).
        private static string PickFile(string name) => "pick filesListIEF " + StartProgram.Describe().Split('\n').Single(l => l.EndsWith(": " + name + " | ")).Trim().Split(':')[0];

        // A UTM 31 North job, and the import screen's CSV of "name, code, Lat/Lon/Height" files (P1 is 52°30'45" N 3°15'30" E
        // in DMS, P2 the same place in degrees).
        private static string[] JobAndImport(string root)
        {
            var folder = Path.Combine(root, "sdcard", AndroidHost.PackageName, "Import");
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "dms.csv"), new[] { "Name,Code,Lat,Lon,H", "P1,TREE,52.3045,3.1530,10" });
            File.WriteAllLines(Path.Combine(folder, "deg.csv"), new[] { "Name,Code,Lat,Lon,H", "P2,TREE,52.5125,3.2583333333333,10" });
            return new[] { "pick gridView 0", "tap new_job", "type jobName j1", "pick coordSys 4", "pick zone 0", "tap ok", "tap btnOK", "back",
                "pick gridView 4", "tap Import", "pick manageImportlist 0", "pick spinnerImportDataType 1", "pick spinnerImportTemplate 2" };
        }

        // P1 read in DMS lands on the grid point of P2 read in degrees (the "DMS" pick was compared against other
        // labels, so 52.3045 was read as degrees, 23 km off).
        [Fact]
        public void LatLongImportedInDms_LandWhereTheSamePlaceInDegreesDoes() => StartCommandTests.Use(root =>
        {
            Run(JobAndImport(root));
            Run("pick spinnerUnitAngle 0", PickFile("dms.csv"), "tap buttonImport", "tap btnOK");
            var shown = Run("pick spinnerUnitAngle 1", PickFile("deg.csv"), "tap buttonImport", "tap btnOK", "back", "back", "back", "pick gridView 1", "tap manageDataRelLt", "pick listView 0");
            // The rows: ..., north, east, elevation.
            var rows = shown.Split('\n').Where(l => l.Contains(" | P1 | ") || l.Contains(" | P2 | ")).Select(l => l.Split(" | ").Skip(7).Take(3)).ToList();
            Assert.Equal(2, rows.Count);
            Assert.Equal(rows[0], rows[1]);
        });

        // P2, exported to CSV with "DMS" picked, is written in DMS (it was written in decimal degrees).
        [Fact]
        public void LatLongExportedInDms_AreWrittenInDms() => StartCommandTests.Use(root =>
        {
            Run(JobAndImport(root));
            Run("pick spinnerUnitAngle 1", PickFile("deg.csv"), "tap buttonImport", "tap btnOK", "back", "back", "tap Export", "pick export_manage_list 0",
                "pick export_point_file_type_value 1", "pick export_point_template_value 2", "pick export_point_unit_angle 0",
                "type export_point_file_name_value out", "tap export_point_start_export");
            Assert.Equal("P2,TREE,052.3045000000,003.1530000000,10.0000", File.ReadAllText(Path.Combine(root, "sdcard", AndroidHost.PackageName, "Export", "out.csv")).Trim());
        });

        // Seconds that round to 60 carry into the minutes (52.5166666666666 was written 052.3060000000).
        [Fact]
        public void LatLongExportedInDms_CarrySixtySecondsIntoTheMinutes() => StartCommandTests.Use(root =>
        {
            var folder = Directory.CreateDirectory(Path.Combine(root, "sdcard", AndroidHost.PackageName, "Import")).FullName;
            File.WriteAllLines(Path.Combine(folder, "sixty.csv"), new[] { "Name,Code,Lat,Lon,H", "P3,TREE,52.5166666666666,3.2583333333333,10" });
            Run(JobAndImport(root));
            Run("pick spinnerUnitAngle 1", PickFile("sixty.csv"), "tap buttonImport", "tap btnOK", "back", "back", "tap Export", "pick export_manage_list 0",
                "pick export_point_file_type_value 1", "pick export_point_template_value 2", "pick export_point_unit_angle 0",
                "type export_point_file_name_value out", "tap export_point_start_export");
            Assert.Equal("P3,TREE,052.3100000000,003.1530000000,10.0000", File.ReadAllText(Path.Combine(root, "sdcard", AndroidHost.PackageName, "Export", "out.csv")).Trim());
        });

        // The "Name, code, Lat/Lon/Height" template shows its columns under their own names (latitude read "Longitude"
        // and longitude "Latitude").
        [Fact]
        public void LatLongTemplate_ShowsItsColumnsUnderTheirOwnNames() => StartCommandTests.Use(root =>
        {
            Run(JobAndImport(root));
            Assert.Contains("-1: Code\n  -1: Latitude\n  -1: Longitude\n  -1: Height", Run("tap buttonImportGo"));
        });
    }
}
