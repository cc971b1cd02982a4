using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace App.Droid.Methods
{
    /// <summary>
    /// Releases the Java peers of views, adapters and fragments when a screen closes; a null
    /// argument is skipped.
    /// </summary>
    public static class BaseDisposeMethods
    {
        public static void DisposeView(View view)
        {
            view?.Dispose();
        }

        public static void DisposeViews(List<View> views)
        {
            if (views == null) return;
            foreach (var view in views)
            {
                DisposeView(view);
            }
        }

        public static void DisposeAdapter(this BaseAdapter adapter)
        {
            adapter?.Dispose();
        }

        public static void DisposeAdapter<T>(this ArrayAdapter<T> adapter)
        {
            adapter?.Dispose();
        }

        public static void DisposeFragment(this Fragment fragment)
        {
            fragment?.Dispose();
        }
    }
}
