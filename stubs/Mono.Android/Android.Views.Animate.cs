// Stand-in for Mono.Android (additions for 002's BubbleLeveling): View.Animate and the property
// animator it returns. There is no frame clock on this host, so Start moves the view to its end
// position at once.
namespace Android.Views
{
    public partial class View
    {
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);
    }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        float? x, y;

        internal ViewPropertyAnimator(View view) { this.view = view; }

        public ViewPropertyAnimator SetDuration(long duration) => this;

        /// <summary>The left edge the view ends at, in its parent's coordinates.</summary>
        public ViewPropertyAnimator X(float value) { x = value; return this; }

        public ViewPropertyAnimator Y(float value) { y = value; return this; }

        public void Start()
        {
            if (x.HasValue) view.TranslationX = x.Value - view.Left;
            if (y.HasValue) view.TranslationY = y.Value - view.Top;
        }
    }
}
