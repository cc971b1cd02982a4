/*
 * Kinds of data that import and export handle, numbered 0 through 5.
 */
namespace App.Services.Utils {
    public enum ImportExportData {
        Point_Txt,
        Point_Csv,
        Map,
        Shp,
        Setting,
        Dxf
    }
}
