// Stand-in for Mono.Android (additions for the whole of 002): the layout listeners of ViewTreeObserver. Nothing is
// laid out on this host, so a listener is never called.
using Android.Runtime;

namespace Android.Views
{
    public partial class ViewTreeObserver
    {
        public interface IOnGlobalLayoutListener : IJavaObject
        {
            void OnGlobalLayout();
        }

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) { }
    }
}
