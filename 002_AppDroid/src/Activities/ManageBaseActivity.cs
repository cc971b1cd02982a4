/*
 * Abstract base for manage screens whose only behaviour is an empty InitFields override, so the
 * field initialisation step does nothing unless a subclass overrides it again.
 */
using Android.App;
using Android.Content.PM;

namespace App.Droid.Activities
{
    [Activity(Label = "ManageActivity",
        Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public abstract class ManageBaseActivity : AppBaseActivity
    {
        protected override void InitFields()
        {
        }
    }
}
