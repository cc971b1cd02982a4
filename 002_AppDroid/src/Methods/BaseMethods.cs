using Android.App;
using Android.Graphics;

namespace App.Droid.Methods
{
    public class BaseMethods
    {
        /// <summary>
        /// SetTitle
        /// </summary>
        /// <param name="actionBar">actionBar</param>
        /// <param name="activityName">activityName</param>
        /// <param name="activedJobName">activedJobName</param> 
        public static void SetTitle(ActionBar actionBar, string activityName, string activedJobName = null)
        {
            // A blank job name is treated as absent, so no empty "()" is appended.
            if (!string.IsNullOrWhiteSpace(activedJobName))
            {
                // No space before the bracket: "Survey" with job "A1" reads "Survey(A1)".
                actionBar.Title = activityName + "(" + activedJobName + ")";
            }
            else
            {
                actionBar.Title = activityName;
            }
        }

        /// <summary>
        /// SetSubtitle
        /// </summary>
        /// <param name="actionBar">actionBar</param>
        /// <param name="subtitle">subtitle</param>
        public static void SetSubtitle(ActionBar actionBar, string subtitle)
        {
            actionBar.Subtitle = subtitle;
        }

        /// <summary>
        /// color of view page indicator title
        /// </summary>
        public static Color GetViewPagerTitleColor()
        {
            return Color.Black;
        }
    }
}
