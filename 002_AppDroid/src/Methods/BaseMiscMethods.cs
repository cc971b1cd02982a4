using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;

namespace App.Droid.Methods
{
    public static class BaseMiscMethods
    {
        /// <summary>
        /// Hides the soft keyboard of the window the token belongs to; without a token nothing
        /// is hidden.
        /// </summary>
        public static void HideKeyboard(this Context context, IBinder windowToken)
        {
            if (context == null || windowToken == null) return;
            var inputMethodManager = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
            inputMethodManager?.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Hides the soft keyboard shown for a view (usually the focused one); with no view
        /// nothing is hidden.
        /// </summary>
        public static void HideKeyboard(this Context context, View view)
        {
            if (view != null)
            {
                HideKeyboard(context, view.WindowToken);
            }
        }

        /// <summary>
        /// True when the screen named className (an activity's LocalClassName) is the one in
        /// front.
        /// </summary>
        public static bool IsTopActivity(Activity activity, string className)
        {
            var activityManager = (ActivityManager)activity.GetSystemService(Context.ActivityService);
            var tasks = activityManager?.GetRunningTasks(1);
            if (tasks == null || tasks.Count == 0 || tasks[0].TopActivity == null) return false;
            var top = tasks[0].TopActivity.ClassName;
            return top == className || top.EndsWith("." + className);
        }
    }
}
