/*
 * Builds the import menu entries and classifies a picked entry by its string resource id.
 * GetImportCategories gives six entries in display order, all with the same next icon. IsPoint and
 * IsScs let a subclass route a tap on the point-file entry or the coordinate-system entry.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using App.Droid.Utils;

namespace App.Droid.Activities
{
    [Activity(Label = "ImportManageActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public abstract class ImportManageBaseActivity : AppBaseActivity
    {
        /// <summary>
        /// The order here is the on-screen order: text/CSV points, DXF, RXL, JXL, coordinate
        /// system, point code.
        /// </summary>
        protected List<TextImage> GetImportCategories()
        {
            List<TextImage> categories = new List<TextImage>();

            //Jobdata do not export
            categories.Add(new TextImage() { textId = Resource.String.shareTxtCsv, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.stringImportDXF, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.stringImportRXLData, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.stringImportJXLData, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.importCoordinateSystem, imageId = Resource.Drawable.common_next_icon });
            categories.Add(new TextImage() { textId = Resource.String.stringImportPointCode, imageId = Resource.Drawable.common_next_icon });

            return categories;
        }

        /// <summary>
        /// shareTxtCsv is the same id the export screen uses for its text/CSV entry, so the two
        /// menus share that label.
        /// </summary>
        protected bool IsPoint(int textId)
        {
            if (textId == Resource.String.shareTxtCsv)
                return true;

            return false;
        }

        /// <summary>
        /// The coordinate system entry is the importCoordinateSystem string.
        /// </summary>
        protected bool IsScs(int textId)
        {
            if (textId == Resource.String.importCoordinateSystem)
                return true;

            return false;
        }
    }
}
