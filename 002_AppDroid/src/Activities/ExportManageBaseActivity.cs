/*
 * Builds the list of export menu entries and helps a subclass act on the one the user picks.
 * GetExportCategories returns the entries in display order, each keyed by a string resource id.
 * The Is…Item checks sort a picked id into a group. IntentPutExtra turns a survey-data id into a
 * JSON export parameter on the launching intent. Only the embedded CAD 3D points entry can stop
 * navigation, and only when no usable coordinate system is given.
 */
using Android.App;
using Newtonsoft.Json;
using Android.Content.PM;
using System.Collections.Generic;
using App.Droid.Utils;
using Android.Content;
using App.Droid.Methods;
using Brimeto.Ems.Bsi.Sensors;
using App.Services.Poco;

namespace App.Droid.Activities
{
    /// <summary>
    /// The class is abstract, so only subclasses are shown as screens; the attribute sets portrait
    /// mode and the configuration changes the activity handles itself.
    /// </summary>
    [Activity(Label = "ExportManageActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public abstract class ExportManageBaseActivity : AppBaseActivity
    {
        /// <summary>
        /// The list order is the on-screen order, and every entry uses the same next icon. Without
        /// a known instrument the list has 9 entries (6 fixed, then 3 more); with one it has 10,
        /// with the jsg entry in seventh place.
        /// </summary>
        protected List<TextImage> GetExportCategories()
        {
            List<TextImage> categories = new List<TextImage>();
            // The instrument type is read once per call, so the list reflects the type at the
            // moment it is built.
            PositionInstrumentType instrumentType = PlateauService.utilService.GetInstrumentType();

            //Jobdata do not export
            categories.Add(new TextImage() { textId = Resource.String.shareTxtCsv, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.exportEmbededCad3dPoints, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.exportAutocadDxf, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.rxl_export, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.jxl_export, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.exportCrs, imageId = Resource.Drawable.common_next_icon });

            // The jsg entry is offered only when the instrument type is not Unknown.
            if (instrumentType != PositionInstrumentType.Unknown)
            {
                //export *.jsg offline transformation data
                categories.Add(new TextImage() { textId = Resource.String.exportJsg, imageId = Resource.Drawable.common_next_icon });
            }

            categories.Add(new TextImage() { textId = Resource.String.cross_section, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.point_code, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.export_tender2020, imageId = Resource.Drawable.common_next_icon });

            return categories;
        }

        /// <summary>
        /// These three ids are exactly the ones IntentPutExtra turns into an ExportSurveyDataParam.
        /// </summary>
        protected bool IsSurveyDataRelatedItem(int textId)
        {
            if (textId == Resource.String.shareTxtCsv || 
                textId == Resource.String.exportEmbededCad3dPoints ||
                textId == Resource.String.exportAutocadDxf)
            {
                return true;
            }

            return false;
        }

        protected bool IsCrsItem(int textId)
        {
            if (textId == Resource.String.exportCrs)
                return true;

            return false;
        }

        protected bool IsStaticReportItem(int textId)
        {          
            if (textId == Resource.String.exportJsg)
                return true;

            return false;
        }

        /// <summary>
        /// For the three survey-data ids, this stores the serialized parameter under
        /// ConstValue.NavToKey. Any other id leaves the intent untouched and returns true. It
        /// returns false only after showing the alert, so the caller should not start the intent
        /// then.
        /// </summary>
        protected bool IntentPutExtra(Intent intent, int textId, CoordSysPoco coordSys)
        {
            if (textId == Resource.String.shareTxtCsv)
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ExportSurveyDataParam() { exportPointType = ExportSurveyData.txt_csv }));
            else if (textId == Resource.String.exportEmbededCad3dPoints)
            {
                // Navigation is blocked only when both checks fail, so a grid-scale setting alone
                // is enough to continue.
                if(!AppBaseMethods.IsCoordSysExist(coordSys) && !AppBaseMethods.IsGridScale(coordSys))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.noCoordinateSystem2);
                    return false;
                }
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ExportSurveyDataParam() { exportPointType = ExportSurveyData.dat }));
            }                
            else if (textId == Resource.String.exportAutocadDxf)
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ExportSurveyDataParam() { exportPointType = ExportSurveyData.auto_cad_dxf }));

            return true;
        }

        /// <summary>
        /// The result is a constant false, so a caller never takes an encrypted branch.
        /// </summary>
        protected bool IsEncrypted()
        {
            return false;
        }
    }
}
