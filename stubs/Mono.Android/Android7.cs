// Stand-in for Mono.Android (additions for the whole of 002): the layout listeners of ViewTreeObserver. Nothing is
// laid out on this host, so a listener is kept until removed and never called.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Views
{
    public partial class ViewTreeObserver
    {
        public interface IOnGlobalLayoutListener : IJavaObject
        {
            void OnGlobalLayout();
        }

        readonly List<IOnGlobalLayoutListener> globalLayoutListeners = new List<IOnGlobalLayoutListener>();

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => globalLayoutListeners.Add(listener);
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => globalLayoutListeners.Remove(listener);
    }
}
