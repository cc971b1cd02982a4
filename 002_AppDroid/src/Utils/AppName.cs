/*
 * Holds static read-only identifier strings: two short app names, plus a package name and APK file
 * name for a separate app.
 */
namespace App.Droid.Utils
{
    public class AppName
    {
        public static readonly string Atom = "atom";
        public static readonly string SurveyMobile = "survey_mobile";
        public static readonly string TPSDK_PACKAGE = "com.brimeto.geospatial.licensing"; // TPSDK版本管理APP包名
        public static readonly string TPSDK_APP = "tpsdk_license.apk"; // TPSDK版本管理APP名称
    }
}
