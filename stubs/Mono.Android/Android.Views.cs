// Stand-in for Mono.Android's Android.Views: views that keep their state (id, visibility, enabled, focus, tag,
// layout parameters, children) and raise their events; nothing is measured or drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterVertical = 16, Center = 17, Start = 8388611,
        End = 8388613, Fill = 119
    }

    public enum SoftInput { StateHidden = 2 }

    [Flags]
    public enum WindowManagerFlags { Secure = 8192, DimBehind = 2 }

    public enum WindowFeatures { NoTitle = 1, ActionBar = 8 }

    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;
        public View(Context context) { Context = context; }
        /// <summary>
        /// The attribute set and the style arguments are ignored, whereas Android reads the view's
        /// attributes from them.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
        protected View(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Context Context { get; private set; }
        public virtual int Id { get; set; } = NoId;
        public Java.Lang.Object Tag { get; set; }
        readonly Dictionary<int, Java.Lang.Object> tags = new Dictionary<int, Java.Lang.Object>();
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; } = true;
        public bool Focusable { get; set; } = true;
        public bool Selected { get; set; }
        public bool Pressed { get; set; }
        public bool IsFocused { get; private set; }
        public bool HasFocus => IsFocused;
        public bool IsShown => Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown);
        public ViewGroup Parent { get; internal set; }
        public View RootView { get { var v = this; while (v.Parent != null) v = v.Parent; return v; } }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int MeasuredWidth => Width;
        public int MeasuredHeight => Height;
        public int Left { get; set; }
        public int Top { get; set; }
        public int Right => Left + Width;
        public int Bottom => Top + Height;
        public float Alpha { get; set; } = 1f;
        public float Rotation { get; set; }
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float GetX() => Left + TranslationX;
        public float GetY() => Top + TranslationY;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public Android.Graphics.Drawables.Drawable Background { get; set; }
        public Color BackgroundColor { get; private set; }
        public virtual void SetBackgroundResource(int resid) => BackgroundResource = resid;
        public int BackgroundResource { get; private set; }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) => Background = d;
        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.Instance;
        public ISurfaceHolder Holder { get; } = new SurfaceHolder();
        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();
        public int ScrollX { get; set; }
        public int ScrollY { get; set; }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<KeyEventArgs> KeyPress;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;
        public event EventHandler ViewAttachedToWindow;

        IOnClickListener clickListener;

        /// <summary>Clicks the view: its Click handlers and listener run when it is enabled.</summary>
        public virtual bool PerformClick()
        {
            // Android's performClick does not check Enabled; there, a disabled view's listener
            // still runs, and the enabled check is made in touch handling.
            if (!Enabled) return false;
            OnClickInternal();
            bool handled = Click != null || clickListener != null;
            Click?.Invoke(this, EventArgs.Empty);
            clickListener?.OnClick(this);
            return handled;
        }
        internal virtual void OnClickInternal() { }
        public bool PerformLongClick()
        {
            if (!Enabled) return false;
            var e = new LongClickEventArgs(true);
            LongClick?.Invoke(this, e);
            return LongClick != null && e.Handled;
        }
        /// <summary>Delivers a touch event to the Touch handlers, then OnTouchEvent.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Touch != null) { var args = new TouchEventArgs(true, e); Touch(this, args); if (args.Handled) return true; }
            return OnTouchEvent(e);
        }
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (KeyPress != null) { var args = new KeyEventArgs(true, e.KeyCode, e); KeyPress(this, args); return args.Handled; }
            return false;
        }

        public bool RequestFocus()
        {
            if (!Focusable) return false;
            foreach (var v in RootView.Descendants()) if (v != this && v.IsFocused) v.SetFocus(false);
            SetFocus(true);
            return true;
        }
        public void ClearFocus() => SetFocus(false);
        void SetFocus(bool f)
        {
            if (IsFocused == f) return;
            IsFocused = f;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true, f));
        }
        internal IEnumerable<View> Descendants()
        {
            yield return this;
            if (this is ViewGroup g) foreach (var c in g.Children) foreach (var d in c.Descendants()) yield return d;
        }

        public virtual T FindViewById<T>(int id) where T : View => Id == id ? this as T : null;
        public View FindViewById(int id) => FindViewById<View>(id);

        public void Invalidate() { }
        /// <summary>
        /// Measure does nothing, so OnMeasure is never called and the measured size stays equal to
        /// Width and Height, unlike Android, where measure calls onMeasure.
        /// </summary>
        public void Measure(int w, int h) { }
        /// <summary>
        /// Layout sets the bounds and raises LayoutChange, but it never calls OnLayout or
        /// OnSizeChanged as Android's layout does.
        /// </summary>
        public void Layout(int l, int t, int r, int b) { Left = l; Top = t; Width = r - l; Height = b - t; LayoutChange?.Invoke(this, new LayoutChangeEventArgs(l, t, r, b)); }
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        protected void SetMeasuredDimension(int w, int h) { Width = w; Height = h; }
        public bool Post(Action action) { Android.App.AndroidHost.Enqueue(null, action, 0); return true; }
        public bool PostDelayed(Action action, long delay) { Android.App.AndroidHost.Enqueue(null, action, delay); return true; }
        public Android.Views.Animations.Animation Animation { get; private set; }
        public void StartAnimation(Android.Views.Animations.Animation a) { Animation?.Cancel(); Animation = a; a.Begin(); }
        /// <summary>
        /// Only this view's own Left and Top are given, with no parent offsets or translation
        /// added, whereas Android reports absolute screen coordinates.
        /// </summary>
        public void GetLocationOnScreen(int[] location) { location[0] = Left; location[1] = Top; }
        public void GetLocationInWindow(int[] location) => GetLocationOnScreen(location);
        public bool SaveEnabled { get; set; } = true;
        public int NextFocusForwardId { get; set; } = NoId;
        public bool GetGlobalVisibleRect(Rect r) { r.Set(Left, Top, Right, Bottom); return IsShown; }
        /// <summary>Inflates a layout (see LayoutInflater) and attaches it to <paramref name="root"/> when given.</summary>
        public static View Inflate(Context context, int resource, ViewGroup root) => new LayoutInflater(context).Inflate(resource, root);

        /// <summary>A drag starts: the Drag handlers of every view in the window see Started; the host ends it with <see cref="Drop()"/>.</summary>
        public bool StartDragAndDrop(ClipData data, DragShadowBuilder shadow, Java.Lang.Object localState, int flags)
        {
            dragging = (data, localState);
            foreach (var v in RootView.Descendants()) v.Drag?.Invoke(v, new DragEventArgs(true, new DragEvent(DragAction.Started, data, localState)));
            return true;
        }
        public bool StartDrag(ClipData data, DragShadowBuilder shadow, Java.Lang.Object localState, int flags) => StartDragAndDrop(data, shadow, localState, flags);
        static (ClipData data, Java.Lang.Object state) dragging;
        /// <summary>The drag in progress is dropped here, on the nearest view (this or a parent) that handles drags.</summary>
        public void Drop() => Drop(dragging.data, dragging.state);
        /// <summary>The dragged item is dropped on this view: the nearest view up from it with a Drag handler sees Entered and Drop, then every view sees Ended.</summary>
        public void Drop(ClipData data, Java.Lang.Object localState)
        {
            var target = this;
            while (target.Drag == null && target.Parent != null) target = target.Parent;
            foreach (var action in new[] { DragAction.Entered, DragAction.Drop }) target.Drag?.Invoke(target, new DragEventArgs(true, new DragEvent(action, data, localState)));
            foreach (var v in RootView.Descendants()) v.Drag?.Invoke(v, new DragEventArgs(true, new DragEvent(DragAction.Ended, data, localState)));
        }
        public event EventHandler<DragEventArgs> Drag;
        public class DragEventArgs : EventArgs
        {
            public DragEventArgs(bool handled, DragEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public DragEvent Event { get; }
        }
        public class DragShadowBuilder : Java.Lang.Object
        {
            public DragShadowBuilder(View view) { View = view; }
            public View View { get; }
        }
        /// <summary>
        /// This is always null, unlike Android, where an attached view has a token;
        /// InputMethodManager.HideSoftInputFromWindow therefore returns false for it.
        /// </summary>
        public Android.OS.IBinder WindowToken => null;

        public interface IOnClickListener : IJavaObject { void OnClick(View v); }
        public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }
        public interface IOnLongClickListener : IJavaObject { bool OnLongClick(View v); }

        public class LongClickEventArgs : EventArgs { public LongClickEventArgs(bool handled) { Handled = handled; } public bool Handled { get; set; } }
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
        public class FocusChangeEventArgs : EventArgs { public FocusChangeEventArgs(bool handled, bool hasFocus) { Handled = handled; HasFocus = hasFocus; } public bool Handled { get; set; } public bool HasFocus { get; } }
        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }
        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int l, int t, int r, int b) { Left = l; Top = t; Right = r; Bottom = b; }
            public int Left { get; } public int Top { get; } public int Right { get; } public int Bottom { get; }
        }
        public static class MeasureSpec
        {
            public static int GetSize(int spec) => spec & 0x3fffffff;
        }
    }

    public enum DragAction { Started = 1, Location = 2, Drop = 3, Ended = 4, Entered = 5 }

    public class DragEvent : Java.Lang.Object
    {
        public DragEvent(DragAction action, ClipData data, Java.Lang.Object localState) { Action = action; ClipData = data; LocalState = localState; }
        public DragAction Action { get; }
        public ClipData ClipData { get; }
        public Java.Lang.Object LocalState { get; }
        /// <summary>
        /// Both coordinates are fixed at 0, whereas Android reports the drag point for Location and
        /// Drop events.
        /// </summary>
        public float GetX() => 0;
        public float GetY() => 0;
        /// <summary>
        /// This is true for every Ended event, while Android reports whether the drop was accepted.
        /// </summary>
        public bool Result => Action == DragAction.Ended;
    }


    public interface IViewParent : IJavaObject { }

    /// <summary>A view holding children.</summary>
    public class ViewGroup : View, IViewParent
    {
        internal readonly List<View> Children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        protected ViewGroup(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public int ChildCount => Children.Count;
        public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;
        public int IndexOfChild(View child) => Children.IndexOf(child);
        public View FocusedChild => Descendants().FirstOrDefault(v => v != this && v.IsFocused);
        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index)
        {
            // A child that already has a parent is moved here, unlike Android, which throws an
            // IllegalStateException for such a child.
            child.Parent?.RemoveView(child);
            if (index < 0 || index > Children.Count) Children.Add(child); else Children.Insert(index, child);
            child.Parent = this;
        }
        public virtual void AddView(View child, LayoutParams p) { child.LayoutParameters = p; AddView(child); }
        public virtual void AddView(View child, int index, LayoutParams p) { child.LayoutParameters = p; AddView(child, index); }
        public virtual void AddView(View child, int width, int height) { child.LayoutParameters = new LayoutParams(width, height); AddView(child); }
        public virtual void RemoveView(View child) { if (Children.Remove(child)) child.Parent = null; }
        public virtual void RemoveViewAt(int index) => RemoveView(Children[index]);
        public virtual void RemoveViews(int start, int count) { foreach (var c in Children.Skip(start).Take(count).ToList()) RemoveView(c); }
        public virtual void RemoveAllViews() { foreach (var c in Children.ToList()) RemoveView(c); }

        /// <summary>The descendant with that id, or null; as Xamarin's JavaCast, a view of another type than asked throws.</summary>
        public override T FindViewById<T>(int id)
        {
            var found = Descendants().FirstOrDefault(v => v.Id == id);
            return found == null ? null : found as T ?? throw new InvalidCastException("Unable to convert instance of type '" + found.GetType() + "' to type '" + typeof(T) + "'.");
        }

        internal static View Make(Type type, Context context)
        {
            var ctor = type.GetConstructor(new[] { typeof(Context) });
            if (ctor != null) return (View)ctor.Invoke(new object[] { context });
            ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (ctor != null) return (View)ctor.Invoke(new object[] { context, null });
            return (View)Activator.CreateInstance(type, true);
        }

        public new class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    /// <summary>Inflates the app's layout files.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;
        public LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public Context Context => context;
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        /// <summary>
        /// Makes the layout's views as its file names them (layout/NAME.xml in the resource folder: each element's type,
        /// id, text and visibility, children inside with the layout parameters of their parent's kind).
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var v = FromFile(resource);
            // The inflated view gets no layout parameters from the root, attached or not, whereas
            // Android builds them from the root and the layout's width and height attributes.
            if (attachToRoot && root != null) { root.AddView(v); return root; }
            return v;
        }
        /// <summary>The views of layout/NAME.xml; a layout with no file is not found, as on Android.</summary>
        internal View FromFile(int resource)
        {
            var name = Android.Content.Res.Resources.Instance.NameOf(resource, "Layout");
            var file = name == null || Android.App.AndroidHost.ResourceFolder == null ? null : System.IO.Path.Combine(Android.App.AndroidHost.ResourceFolder, "layout", name + ".xml");
            return file != null && System.IO.File.Exists(file) ? FromXml(System.Xml.Linq.XDocument.Load(file).Root)
                : throw new Android.Content.Res.NotFoundException("layout resource '" + name + "' (#0x" + resource.ToString("x") + ") is not in " + Android.App.AndroidHost.ResourceFolder);
        }
        View FromXml(System.Xml.Linq.XElement e)
        {
            System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
            var res = Android.Content.Res.Resources.Instance;
            if (e.Name.LocalName == "include")
            {
                // <include layout="@layout/NAME"/>: that layout's views, under the include's id when it gives one.
                var layout = (string)e.Attribute("layout");
                var included = FromFile(res.GetIdentifier(layout.Substring(layout.IndexOf('/') + 1), "layout", null));
                var includeId = (string)e.Attribute(android + "id");
                if (includeId != null) included.Id = IdOf(includeId);
                return included;
            }
            var type = TypeOf(e.Name.LocalName);
            if (type == null || !typeof(View).IsAssignableFrom(type)) return null;
            var v = ViewGroup.Make(type, context);
            var id = (string)e.Attribute(android + "id");
            if (id != null) v.Id = IdOf(id);
            var text = (string)e.Attribute(android + "text");
            if (text != null && v is Android.Widget.TextView t) t.Text = TextOf(text);
            var visibility = (string)e.Attribute(android + "visibility");
            if (visibility != null) v.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (v is ViewGroup g)
                foreach (var c in e.Elements())
                    if (FromXml(c) is View child) g.AddView(child, ParamsIn(g, Size((string)c.Attribute(android + "layout_width")), Size((string)c.Attribute(android + "layout_height"))));
            return v;
        }

        /// <summary>A view id's value (@+id/NAME, @id/NAME, or another resource as aapt takes it: @drawable/NAME, @string/NAME).</summary>
        static int IdOf(string reference)
        {
            int slash = reference.IndexOf('/');
            return Android.Content.Res.Resources.Instance.GetIdentifier(reference.Substring(slash + 1), reference.Substring(0, slash).TrimStart('@', '+'), null);
        }

        /// <summary>
        /// Any value other than match_parent or fill_parent, including an explicit dimension such
        /// as 48dp, becomes WrapContent, whereas Android uses that size.
        /// </summary>
        static int Size(string value) => value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent;

        /// <summary>The layout parameters a child gets from its parent's kind, as Android's generateLayoutParams gives them.</summary>
        static ViewGroup.LayoutParams ParamsIn(ViewGroup parent, int width, int height) => parent switch
        {
            Android.Widget.TableRow => new Android.Widget.TableRow.LayoutParams(width, height),
            Android.Widget.TableLayout => new Android.Widget.TableLayout.LayoutParams(width, height),
            Android.Widget.LinearLayout => new Android.Widget.LinearLayout.LayoutParams(width, height),
            Android.Widget.RelativeLayout => new Android.Widget.RelativeLayout.LayoutParams(width, height),
            Android.Widget.FrameLayout => new Android.Widget.FrameLayout.LayoutParams(width, height),
            _ => new ViewGroup.MarginLayoutParams(width, height),
        };

        /// <summary>A text attribute's value: the string it names (@string/NAME), else the text itself.</summary>
        internal static string TextOf(string text)
        {
            var res = Android.Content.Res.Resources.Instance;
            return text == null || !text.StartsWith("@string/") ? text : res.GetString(res.GetIdentifier(text.Substring(8), "string", null));
        }

        /// <summary>
        /// Type lookup ignores case, so a tag such as "textview" still finds TextView, unlike
        /// Android's inflater.
        /// </summary>
        static Type TypeOf(string tag) => tag.Contains('.') ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(tag, false, true)).FirstOrDefault(t => t != null)
            : typeof(View).Assembly.GetType("Android.Widget." + tag) ?? typeof(View).Assembly.GetType("Android.Views." + tag);
    }

    public class Window : Java.Lang.Object
    {
        readonly Context context;
        public Window(Context context) { this.context = context; }
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public WindowManagerFlags Flags { get; private set; }
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        public void SetSoftInputMode(SoftInput mode) { }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
        public void SetTitle(string title) { }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public GravityFlags Gravity { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public WindowManagerFlags Flags { get; set; }
    }

    public interface IWindowManager : IJavaObject { Display DefaultDisplay { get; } }

    public class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    /// <summary>The screen: a phone-sized portrait display (1080x1920 at 420 dpi).</summary>
    public class Display : Java.Lang.Object
    {
        public int Width => 1080;
        public int Height => 1920;
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
        public void GetSize(Point p) { p.X = Width; p.Y = Height; }
    }

    public enum SurfaceOrientation { Rotation0 = 0 }

    public interface IViewTreeObserver : IJavaObject { }
    public partial class ViewTreeObserver : Java.Lang.Object, IViewTreeObserver
    {
        public event EventHandler GlobalLayout;
    }

    // ---- surfaces ----

    public interface ISurfaceHolder : IJavaObject
    {
        void AddCallback(ISurfaceHolderCallback callback);
        void RemoveCallback(ISurfaceHolderCallback callback);
        Canvas LockCanvas();
        void UnlockCanvasAndPost(Canvas canvas);
        Surface Surface { get; }
        void SetFormat(Format format);
        void SetFixedSize(int width, int height);
    }

    public interface ISurfaceHolderCallback : IJavaObject
    {
        void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Format format, int width, int height);
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    /// <summary>
    /// IsValid is always false here.
    /// </summary>
    public class Surface : Java.Lang.Object { public bool IsValid => false; }

    /// <summary>No surface is ever created on this host, so LockCanvas gives null as Android does while a surface is unavailable.</summary>
    sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
    {
        /// <summary>
        /// The callbacks are only stored: none is ever invoked, so SurfaceCreated, SurfaceChanged
        /// and SurfaceDestroyed never arrive, unlike on Android.
        /// </summary>
        readonly List<ISurfaceHolderCallback> callbacks = new List<ISurfaceHolderCallback>();
        public void AddCallback(ISurfaceHolderCallback callback) => callbacks.Add(callback);
        public void RemoveCallback(ISurfaceHolderCallback callback) => callbacks.Remove(callback);
        public Canvas LockCanvas() => null;
        public void UnlockCanvasAndPost(Canvas canvas) { }
        public Surface Surface { get; } = new Surface();
        public void SetFormat(Format format) { }
        public void SetFixedSize(int width, int height) { }
    }

    public class SurfaceView : View
    {
        public SurfaceView(Context context) : base(context) { }
        public SurfaceView(Context context, IAttributeSet attrs) : base(context) { }
        public SurfaceView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        public SurfaceView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context) { }
        protected SurfaceView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    // ---- input ----

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, Pointer2Down = 261, Pointer3Down = 517, Mask = 255 }

    public class MotionEvent : Java.Lang.Object
    {
        readonly (float x, float y)[] points;
        public MotionEvent(MotionEventActions action, params (float x, float y)[] points) { Action = action; this.points = points.Length == 0 ? new[] { (0f, 0f) } : points; }
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, (x, y));
        public MotionEventActions Action { get; }
        public int PointerCount => points.Length;
        public float GetX() => points[0].x;
        public float GetY() => points[0].y;
        public float GetX(int i) => points[i].x;
        public float GetY(int i) => points[i].y;
        /// <summary>
        /// The raw coordinates equal the view coordinates here, whereas Android gives screen
        /// coordinates.
        /// </summary>
        public float RawX => points[0].x;
        public float RawY => points[0].y;
        public void Recycle() { }
    }

    public class ScaleGestureDetector : Java.Lang.Object
    {
        readonly IOnScaleGestureListener listener;
        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { this.listener = listener; }
        public float ScaleFactor { get; private set; } = 1f;
        public float FocusX { get; private set; }
        public float FocusY { get; private set; }
        public bool IsInProgress { get; private set; }
        double startSpan;
        /// <summary>Follows two-finger events and reports the span's change to the listener.</summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            if (e.PointerCount < 2) { if (IsInProgress) { IsInProgress = false; listener.OnScaleEnd(this); } return false; }
            double span = Math.Sqrt(Math.Pow(e.GetX(1) - e.GetX(0), 2) + Math.Pow(e.GetY(1) - e.GetY(0), 2));
            FocusX = (e.GetX(0) + e.GetX(1)) / 2; FocusY = (e.GetY(0) + e.GetY(1)) / 2;
            if (!IsInProgress) { startSpan = span; IsInProgress = listener.OnScaleBegin(this); return true; }
            ScaleFactor = startSpan > 0 ? (float)(span / startSpan) : 1f;
            if (listener.OnScale(this)) startSpan = span;
            return true;
        }
        public interface IOnScaleGestureListener : IJavaObject
        {
            bool OnScale(ScaleGestureDetector detector);
            bool OnScaleBegin(ScaleGestureDetector detector);
            void OnScaleEnd(ScaleGestureDetector detector);
        }
    }

    public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
        public int RepeatCount { get; set; }
    }

    public enum Keycode
    {
        Unknown = 0, Home = 3, Back = 4, Call = 5, VolumeUp = 24, VolumeDown = 25, Power = 26, Camera = 27, Clear = 28,
        A = 29, B = 30, C = 31, D = 32, E = 33, F = 34, G = 35, H = 36, I = 37, J = 38, K = 39, L = 40, M = 41, N = 42,
        O = 43, P = 44, Q = 45, R = 46, S = 47, T = 48, U = 49, V = 50, W = 51, X = 52, Y = 53, Z = 54, Comma = 55,
        Tab = 61, Space = 62, Enter = 66, Minus = 69, Menu = 82, Search = 84, F1 = 131, F2 = 132, F3 = 133, F4 = 134,
        F6 = 136, F8 = 138, F9 = 139, F10 = 140
    }

    // ---- menus ----

    public interface IMenu : IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem Add(string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
        void Clear();
        void RemoveItem(int id);
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        string TitleFormatted { get; }
        bool IsVisible { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetTitle(string title);
        IMenuItem SetIcon(int resId);
        void SetShowAsAction(ShowAsAction action);
        View ActionView { get; }
    }

    [Flags] public enum ShowAsAction { Never = 0, Always = 2 }

    /// <summary>A menu held in memory; a host selects an item by passing it to the activity's OnOptionsItemSelected.</summary>
    public class Menu : Java.Lang.Object, IMenu
    {
        readonly List<IMenuItem> items = new List<IMenuItem>();
        /// <summary>
        /// The group and order arguments are ignored, so items keep their insertion order, unlike
        /// Android, which sorts items by order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title) { var i = new MenuItem(itemId, title); items.Add(i); return i; }
        public IMenuItem Add(string title) => Add(0, 0, 0, title);
        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);
        public IMenuItem GetItem(int index) => items[index];
        public int Size() => items.Count;
        public void Clear() => items.Clear();
        public void RemoveItem(int id) => items.RemoveAll(i => i.ItemId == id);
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int id, string title) { ItemId = id; TitleFormatted = title; }
        public int ItemId { get; }
        public string TitleFormatted { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
        /// <summary>
        /// The icon is ignored.
        /// </summary>
        public IMenuItem SetIcon(int resId) => this;
        /// <summary>
        /// The show-as-action setting is ignored.
        /// </summary>
        public void SetShowAsAction(ShowAsAction action) { }
        public View ActionView { get; set; }
    }

    /// <summary>
    /// Fills a menu from menu/NAME.xml in the resource folder: an item for each item element (its id, title and the
    /// views of its actionLayout as its ActionView); a menu whose file is absent gets no items.
    /// </summary>
    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;
        public MenuInflater(Context context) { this.context = context; }
        public void Inflate(int menuRes, IMenu menu)
        {
            var res = Android.Content.Res.Resources.Instance;
            var name = res.NameOf(menuRes, "Menu");
            var file = name == null || Android.App.AndroidHost.ResourceFolder == null ? null : System.IO.Path.Combine(Android.App.AndroidHost.ResourceFolder, "menu", name + ".xml");
            if (file == null || !System.IO.File.Exists(file)) return;
            System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
            int Ref(string value, string kind) => value == null ? 0 : res.GetIdentifier(value.Substring(value.IndexOf('/') + 1), kind, null);
            foreach (var e in System.Xml.Linq.XDocument.Load(file).Root.Elements("item"))
            {
                var item = (MenuItem)menu.Add(0, Ref((string)e.Attribute(android + "id"), "id"), 0, LayoutInflater.TextOf((string)e.Attribute(android + "title")));
                int layout = Ref((string)e.Attribute(android + "actionLayout"), "layout");
                if (layout != 0) item.ActionView = new LayoutInflater(context).Inflate(layout, null);
            }
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags] public enum HideSoftInputFlags { None = 0 }
    [Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5 }

    /// <summary>No soft keyboard is shown on this host; the calls report success.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// This always reports that the keyboard was shown, though none appears.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags) => true;
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }
}
