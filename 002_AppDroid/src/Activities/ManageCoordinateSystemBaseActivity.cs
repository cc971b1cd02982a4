/*
 * Abstract base for coordinate system management screens that keeps the encryption option out of
 * view: the visibility helper hides whatever view it is given, and the encryption handler does
 * nothing with its checkbox.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;

namespace App.Droid.Activities
{
    [Activity(Label = "ManageCoordinateSystemBaseActivity",
        Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public abstract class ManageCoordinateSystemBaseActivity : AppBaseActivity
    {
        /// <summary>
        /// Gone rather than Invisible, so the hidden view also takes no layout space.
        /// </summary>
        protected void SetEncryptionVisibility(View view)
        {
            view.Visibility = ViewStates.Gone;
        }

        protected void EncryptionHandler(CheckBox encryptionCheck)
        {
        
        }
    }
}
