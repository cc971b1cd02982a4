// Stand-in for Mono.Android (additions for 008's test activity): View.ScrollTo, and TextView.Layout, the
// text layout whose lines all have the text size's line height (there is no font engine on this host).
using System;

namespace Android.Views
{
    public partial class View
    {
        public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
    }
}

namespace Android.Widget
{
    public partial class TextView
    {
        public new Android.Text.Layout Layout => new Android.Text.Layout(LineCount, (int)Math.Ceiling(TextSize * 1.2f));
    }
}

namespace Android.Text
{
    public class Layout : Java.Lang.Object
    {
        readonly int lineHeight;
        public Layout(int lineCount, int lineHeight) { LineCount = lineCount; this.lineHeight = lineHeight; }
        public int LineCount { get; }
        /// <summary>The top of a line; line LineCount gives the bottom of the text.</summary>
        public int GetLineTop(int line) => Math.Max(0, Math.Min(line, LineCount)) * lineHeight;
    }
}
