/*
 * Gives export screens one shared rule for which kinds of export data hide the file type and
 * template choices.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using Java.Lang;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    [Activity(Label = "ExportPointActivity",
        Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public abstract class ExportPointBaseActivity : AppBaseActivity
    {
        /// <summary>
        /// True only for ExportSurveyData.dat and auto_cad_dxf; for example dat gives true, and
        /// every other value gives false, so the file type and template choices stay visible for
        /// those.
        /// </summary>
        protected bool IsHideFileTypeAndTemplate(ExportSurveyData exportPointType)
        {
            return (exportPointType == ExportSurveyData.dat ||
                    exportPointType == ExportSurveyData.auto_cad_dxf);
        }
    }
}
