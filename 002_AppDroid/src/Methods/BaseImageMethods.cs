using Android.Content.Res;
using Android.Graphics;

namespace App.Droid.Methods
{
    public static class BaseImageMethods
    {
        /// <summary>
        /// The size of a drawable, read without loading its pixels.
        /// </summary>
        public static BitmapFactory.Options GetBitmapOptions(Resources resources, int resId)
        {
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeResource(resources, resId, options);
            return options;
        }

        /// <summary>
        /// Loads a drawable scaled down by the largest power of two that keeps it at least
        /// reqWidth by reqHeight, so a large image does not take its full memory.
        /// </summary>
        public static Bitmap LoadScaledBitmap(Resources resources, int resId, BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            int sampleSize = 1;
            while (options.OutWidth / (sampleSize * 2) >= reqWidth && options.OutHeight / (sampleSize * 2) >= reqHeight)
            {
                sampleSize *= 2;
            }
            options.InSampleSize = sampleSize;
            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeResource(resources, resId, options);
        }
    }
}
