using Android.Content.Res;
using Android.Util;
using App.Droid.Utils;

namespace App.Droid.Methods
{
    /// <summary>
    /// Drawn sizes are given for a normal (hdpi) screen and scaled by the screen's display level.
    /// </summary>
    public static class BaseLayoutMethods
    {
        /// <summary>
        /// The level of the screen's density (mdpi and below Low, hdpi Normal, xhdpi Large,
        /// denser XLarge), one step higher on a large screen.
        /// </summary>
        public static DisplayLevel GetDisplayLevel(this ScreenLayout screenLayout, DisplayMetrics metrics)
        {
            DisplayLevel level;
            if (metrics.Density <= 1f)
                level = DisplayLevel.Low;
            else if (metrics.Density <= 1.5f)
                level = DisplayLevel.Normal;
            else if (metrics.Density <= 2f)
                level = DisplayLevel.Large;
            else
                level = DisplayLevel.XLarge;

            if ((int)(screenLayout & ScreenLayout.SizeMask) > (int)ScreenLayout.SizeNormal && level < DisplayLevel.XLarge)
                level++;
            return level;
        }

        /// <summary>
        /// Scale of a level against Normal, as the densities compare (1, 1.5, 2, 3).
        /// </summary>
        private static float Scale(DisplayLevel level)
        {
            switch (level)
            {
                case DisplayLevel.Low:
                    return 1f / 1.5f;
                case DisplayLevel.Large:
                    return 2f / 1.5f;
                case DisplayLevel.XLarge:
                    return 3f / 1.5f;
                default:
                    return 1f;
            }
        }

        public static float GetLineLengthByDisplayLevel(this DisplayLevel level, float length)
        {
            return length * Scale(level);
        }

        public static float GetLineStrokeByDisplayLevel(this DisplayLevel level, float stroke)
        {
            return stroke * Scale(level);
        }

        public static float GetFontSizeByDisplayLevel(this DisplayLevel level, float size)
        {
            return size * Scale(level);
        }
    }
}
