/*
 * Abstract base for the contact-us screen that only supplies its layout: SetContentView inflates
 * ContactUsLayout, while FindViews and InitFields are left empty, so those lifecycle steps of
 * AppBaseActivity do nothing for it.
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

namespace App.Droid.Activities
{
    [Activity(Label = "ImportManageActivity",
        Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public abstract class ContactUsBaseActivity : AppBaseActivity
    {
        /// <summary>
        /// Overrides the base hook so the screen shows ContactUsLayout; a subclass that needs other
        /// content has to override it again.
        /// </summary>
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ContactUsLayout);
        }

        protected override void FindViews()
        {

        }

        protected override void InitFields()
        {

        }
    }
}
