using Android.Content.PM;

namespace App.Droid.Activities
{
    public static class UIHelperCreator
    {
        /// <summary>
        /// The configuration changes a screen handles itself instead of being re-created: the
        /// set the other screens declare.
        /// </summary>
        public const ConfigChanges connguration = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection;
    }
}
