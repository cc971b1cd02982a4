/*
 * Abstract base for device management screens in which the lifecycle hooks it overrides
 * (DestroyEvents, FindViews, InitFields, InitViews) are empty and ResetDevicesList is a virtual
 * no-op, so subclasses supply all of the behaviour.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using App.Services.Utils;
using Android.Content.PM;
using Android.Views;
using App.Droid.Utils;
using Java.Lang;
using Android.Support.V7.Widget;

namespace App.Droid.Activities
{
    [Activity(Label = "ManageDeviceActivity", 
        Icon = "@drawable/ic_action_atom", 
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public abstract class ManageDeviceBaseActivity : AppBaseActivity
    {
        protected virtual void ResetDevicesList()
        {

        }

        /// <summary>
        /// Does not call base, so a subclass calling base.DestroyEvents reaches this empty body and
        /// not AppBaseActivity's version.
        /// </summary>
        protected override void DestroyEvents()
        {

        }

        protected override void FindViews()
        {

        }

        protected override void InitFields()
        {
        }

        protected override void InitViews()
        {

        }    
    }
}
