// Stand-in for Mono.Android's Android.App: Application, Activity (run by AndroidHost in Android's lifecycle order,
// views found by id without inflating a layout), dialogs (recorded, buttons clickable), ActivityManager.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
    }

    public class Application : ContextWrapper
    {
        public Application() { }
        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        /// <summary>The running application's context (the host's).</summary>
        public static Context Context => AndroidHost.Application;
        public virtual void OnCreate() { }
        public override Context ApplicationContext => this;
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    /// <summary>
    /// An activity as the host runs it: AndroidHost creates it and calls OnCreate, OnStart, OnResume ... in Android's order.
    /// FindViewById gives the view with that id of its content (the layout file it set), or null.
    /// </summary>
    public class Activity : ContextThemeWrapper
    {
        readonly ViewGroup content;
        public Activity() { content = new FrameLayout(this); Window = new Window(this); }
        /// <summary>
        /// The handle and ownership arguments are ignored and a fresh activity is built; in
        /// Mono.Android this constructor wraps an existing Java instance.
        /// </summary>
        public Activity(IntPtr handle, JniHandleOwnership transfer) : this() { }

        internal void Attach(Intent intent) { Intent = intent; }
        public Intent Intent { get; set; }
        public Window Window { get; }
        public IWindowManager WindowManager => new WindowManager();
        public ActionBar ActionBar { get; } = new ActionBar();
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public MenuInflater MenuInflater => new MenuInflater(this);
        internal readonly List<FragmentManager> Managers = new List<FragmentManager>();
        internal readonly Dictionary<int, Fragment> ResultFragments = new Dictionary<int, Fragment>();
        FragmentManager fragmentManager;
        public FragmentManager FragmentManager => fragmentManager ??= new FragmentManager(this, null);
        public string LocalClassName => GetType().FullName.StartsWith(PackageName + ".", StringComparison.OrdinalIgnoreCase) ? GetType().FullName.Substring(PackageName.Length + 1) : GetType().FullName;
        public Application Application => AndroidHost.Application;
        public override Context ApplicationContext => AndroidHost.Application;
        /// <summary>
        /// Setting the title here does not call OnTitleChanged, which Android's setTitle does.
        /// </summary>
        public virtual string Title { get; set; }
        public Java.Lang.ICharSequence TitleFormatted { get => new Java.Lang.String(Title); set => Title = value?.ToString(); }
        public void SetTitle(int resId) => Title = GetString(resId);
        public View CurrentFocus => content.FocusedChild;
        public Activity Parent => null;

        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        internal bool IsStarted { get; private set; }
        internal bool IsResumed { get; private set; }
        internal bool NoHistory => (Intent?.Flags & ActivityFlags.NoHistory) != 0
            || GetType().GetCustomAttributes(typeof(ActivityAttribute), true).OfType<ActivityAttribute>().Any(a => a.NoHistory);
        internal Result ResultCode { get; private set; } = Result.Canceled;
        internal Intent ResultData { get; private set; }

        internal void CallCreate(Bundle b) => OnCreate(b);
        internal void CallStart() { IsStarted = true; OnStart(); Fragments(m => m.MoveAll(1)); }
        internal void CallRestart() => OnRestart();
        internal void CallResume() { IsResumed = true; OnResume(); Fragments(m => m.MoveAll(2)); OnPostResume(); if (!menuMade && !IsFinishing) CreateOptionsMenu(); }
        internal void CallPause() { IsResumed = false; Fragments(m => m.MoveAll(1)); OnPause(); }
        internal void CallStop() { IsStarted = false; Fragments(m => m.MoveAll(0)); OnStop(); }
        internal void CallDestroy() { IsDestroyed = true; IsFinishing = true; Fragments(m => m.DestroyAll()); OnDestroy(); }
        void Fragments(Action<FragmentManager> a) { foreach (var m in Managers.ToList()) a(m); }
        internal void CallActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (ResultFragments.Remove(requestCode, out var f)) f.DeliverResult(requestCode, resultCode, data);
            else OnActivityResult(requestCode, resultCode, data);
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        protected virtual void OnUserLeaveHint() { }
        protected virtual void OnTitleChanged(Java.Lang.ICharSequence title, Android.Graphics.Color color) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        /// <summary>
        /// Back is handled as soon as the key goes down; Android's activity only starts tracking
        /// Back on key down and calls onBackPressed when the key comes up, which this stub's
        /// OnKeyUp never does.
        /// </summary>
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) { if (keyCode == Keycode.Back) { OnBackPressed(); return true; } return false; }
        public virtual bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;
        /// <summary>
        /// Nothing is delivered: Android's activity passes the event to its window and falls back
        /// to OnTouchEvent, while this stub always returns false.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev) => false;
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnAttachedToWindow() { }
        public virtual void OnDetachedFromWindow() { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));
        public virtual void SetContentView(View view) { content.RemoveAllViews(); content.AddView(view); }
        /// <summary>
        /// The layout parameters are dropped, where Android applies them to the content view.
        /// </summary>
        public virtual void SetContentView(View view, ViewGroup.LayoutParams p) => SetContentView(view);

        /// <summary>As Android's window: the action bar's custom view is searched too (where it holds the id), then the content.</summary>
        public T FindViewById<T>(int id) where T : View => ActionBar.CustomView is View bar && bar.Descendants().Any(v => v.Id == id) ? bar.FindViewById<T>(id) : content.FindViewById<T>(id);
        public View FindViewById(int id) => FindViewById<View>(id);

        public void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            AndroidHost.Finished(this);
        }
        public void SetResult([GeneratedEnum] Result resultCode) { ResultCode = resultCode; ResultData = null; }
        public void SetResult([GeneratedEnum] Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

        public override void StartActivity(Intent intent) => AndroidHost.StartFrom(this, intent, -1);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => AndroidHost.StartFrom(this, intent, requestCode);
        public virtual void StartActivityForResult(Type type, int requestCode) => StartActivityForResult(new Intent(this, type), requestCode);

        /// <summary>Runs at once on the loop's thread, else is posted to the loop.</summary>
        public void RunOnUiThread(Action action) => AndroidHost.RunOnLoop(action);
        public void RunOnUiThread(Java.Lang.IRunnable action) => AndroidHost.RunOnLoop(action.Run);

        /// <summary>Permissions are granted at once; the answer arrives through OnRequestPermissionsResult on the loop.</summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            AndroidHost.Enqueue(null, () => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()), 0);
        /// <summary>
        /// Always false, where Android answers true after the user has denied the permission
        /// without choosing not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        /// <summary>
        /// The action bar's menu as the host shows it: made once the activity is first resumed (OnCreateOptionsMenu,
        /// then OnPrepareOptionsMenu), remade after InvalidateOptionsMenu; null while either returns false.
        /// </summary>
        public IMenu OptionsMenu { get; private set; }
        bool menuMade;
        void CreateOptionsMenu()
        {
            menuMade = true;
            var menu = new Menu();
            OptionsMenu = OnCreateOptionsMenu(menu) && OnPrepareOptionsMenu(menu) ? menu : null;
        }
        public void InvalidateOptionsMenu() { if (menuMade) AndroidHost.Enqueue(null, () => { if (!IsDestroyed) CreateOptionsMenu(); }, 0); }
        public new Android.Content.Res.Resources Resources => base.Resources;
    }

    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public bool IsShowing { get; private set; } = true;
        public View CustomView { get; set; }
        public void Show() => IsShowing = true;
        public void Hide() => IsShowing = false;
        /// <summary>
        /// This and the three setters after it do nothing here, whereas on Android they show the up
        /// arrow, enable the home button and set the icon or background.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool b) { }
        public void SetHomeButtonEnabled(bool b) { }
        public void SetIcon(int resId) { }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
        public void SetTitle(int resId) => Title = AndroidHost.Application.GetString(resId);
        public class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public GravityFlags Gravity { get; set; }
        }
    }

    /// <summary>A dialog: Show records it with the host (AndroidHost.Dialogs); nothing is drawn.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { Context = context; content = new FrameLayout(context); }
        /// <summary>
        /// The theme is ignored, as it is by the themed constructors of AlertDialog.Builder and
        /// ProgressDialog below, while Android styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }
        public Context Context { get; }
        /// <summary>
        /// A new Window is made on every read, whereas Android's dialog always returns its one
        /// window.
        /// </summary>
        public Window Window => new Window(Context);
        public bool IsShowing { get; private set; }
        public string Title { get; private set; }
        public View ContentView { get; private set; }
        readonly ViewGroup content;
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;
        public virtual void Show()
        {
            IsShowing = true;
            if (!AndroidHost.Dialogs.Contains(this)) AndroidHost.Dialogs.Add(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }
        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        public virtual void Cancel() { if (!IsShowing) return; CancelEvent?.Invoke(this, EventArgs.Empty); Dismiss(); }
        public void Hide() => IsShowing = false;
        public void SetTitle(string title) => Title = title;
        public void SetTitle(int resId) => Title = Context.GetString(resId);
        public void SetContentView(View view) { ContentView = view; content.RemoveAllViews(); content.AddView(view); }
        public void SetContentView(int layoutResID) => SetContentView(new LayoutInflater(Context).Inflate(layoutResID, null));
        public void SetCancelable(bool b) { Cancelable = b; }
        /// <summary>
        /// The flag is not kept, whereas Android would cancel the dialog on a touch outside its
        /// window.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool b) { }
        public bool Cancelable { get; private set; } = true;
        /// <summary>
        /// Always true, whereas Android's answer depends on whether the window supports the
        /// requested feature.
        /// </summary>
        public bool RequestWindowFeature(int featureId) => true;
        public T FindViewById<T>(int id) where T : View => content.FindViewById<T>(id);
        public View FindViewById(int id) => content.FindViewById(id);
        public virtual void OnBackPressed() { if (Cancelable) Cancel(); }
        /// <summary>The user clicks one of the dialog's buttons (DialogButtonType.Positive, Negative or Neutral).</summary>
        public virtual void ClickButton(DialogButtonType which) { }
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    /// <summary>An alert: title, message, view and up to three buttons; clicking a button runs its handler, then dismisses.</summary>
    public class AlertDialog : Dialog
    {
        internal readonly Dictionary<DialogButtonType, (string text, EventHandler<DialogClickEventArgs> handler)> buttons = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();
        readonly Dictionary<DialogButtonType, Button> buttonViews = new Dictionary<DialogButtonType, Button>();
        protected internal AlertDialog(Context context) : base(context) { ListView = new ListView(context); }
        public string Message { get; private set; }
        public View View { get; private set; }
        public string ButtonText(DialogButtonType which) => buttons.TryGetValue(which, out var b) ? b.text : null;
        public void SetMessage(string message) => Message = message;
        public void SetView(View view) { View = view; SetContentView(view); }
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[(DialogButtonType)whichButton] = (text, handler);
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => buttons[DialogButtonType.Positive] = (text, handler);
        public void SetIcon(int resId) { }
        public ListView ListView { get; }

        public Button GetButton(int whichButton)
        {
            var which = (DialogButtonType)whichButton;
            if (!buttons.ContainsKey(which)) return null;
            if (!buttonViews.TryGetValue(which, out var b))
            {
                b = new Button(Context) { Text = buttons[which].text };
                b.Click += (s, e) => { buttons[which].handler?.Invoke(this, new DialogClickEventArgs(whichButton)); Dismiss(); };
                buttonViews[which] = b;
            }
            return b;
        }

        public override void ClickButton(DialogButtonType which)
        {
            if (!buttons.ContainsKey(which)) throw new InvalidOperationException("The dialog has no " + which + " button");
            GetButton((int)which).PerformClick();
        }


        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog d;
            public Builder(Context context) { d = new AlertDialog(context); }
            public Builder(Context context, int themeResId) : this(context) { }
            public Context Context => d.Context;
            public Builder SetTitle(string title) { d.SetTitle(title); return this; }
            public Builder SetTitle(int resId) { d.SetTitle(resId); return this; }
            public Builder SetTitle(Java.Lang.ICharSequence title) { d.SetTitle(title?.ToString()); return this; }
            public Builder SetMessage(string message) { d.SetMessage(message); return this; }
            public Builder SetMessage(int resId) { d.SetMessage(d.Context.GetString(resId)); return this; }
            public Builder SetMessage(Java.Lang.ICharSequence message) { d.SetMessage(message?.ToString()); return this; }
            public Builder SetIcon(int resId) => this;
            public Builder SetIcon(Android.Graphics.Drawables.Drawable icon) => this;
            public Builder SetView(View view) { d.SetView(view); return this; }
            /// <summary>
            /// The layout id is ignored, so no view is set, whereas Android inflates that layout
            /// into the dialog.
            /// </summary>
            public Builder SetView(int layoutResId) => this;
            public Builder SetCancelable(bool b) { d.SetCancelable(b); return this; }
            /// <summary>
            /// Every call returns the same dialog, whereas Android's Builder.create makes a new
            /// AlertDialog each time.
            /// </summary>
            public AlertDialog Create() => d;
            public AlertDialog Show() { d.Show(); return d; }
        }
    }


    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public ProgressDialog(Context context, int theme) : base(context) { }
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
        /// <summary>
        /// The style is not kept, so no bar or spinner is chosen, unlike Android.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style) { }
        public void SetMessage(Java.Lang.ICharSequence message) => SetMessage(message?.ToString());
        public static ProgressDialog Show(Context context, string title, string message)
        {
            var p = new ProgressDialog(context); p.SetTitle(title); p.SetMessage(message); p.Show(); return p;
        }
        /// <summary>
        /// The indeterminate and cancelable arguments are dropped here, whereas Android applies
        /// them to the dialog it shows.
        /// </summary>
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate) => Show(context, title, message);
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable) => Show(context, title, message);
    }

    /// <summary>Process and memory facts of this machine; the app's task is the only one running.</summary>
    public class ActivityManager : Java.Lang.Object
    {
        public class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem { get; set; }
            public long TotalMem { get; set; }
            public long Threshold { get; set; }
            public bool LowMemory { get; set; }
        }
        public void GetMemoryInfo(MemoryInfo info)
        {
            // Figures come from the .NET garbage collector's view of this machine,
            // TotalAvailableMemoryBytes minus MemoryLoadBytes for free memory, whereas Android
            // reports the device's memory as the system tracks it.
            var gc = GC.GetGCMemoryInfo();
            info.TotalMem = gc.TotalAvailableMemoryBytes;
            info.AvailMem = Math.Max(0, gc.TotalAvailableMemoryBytes - gc.MemoryLoadBytes);
            info.Threshold = gc.HighMemoryLoadThresholdBytes;
            info.LowMemory = gc.MemoryLoadBytes >= gc.HighMemoryLoadThresholdBytes;
        }
        /// <summary>
        /// Nothing is killed, whereas Android ends that package's background processes.
        /// </summary>
        public void KillBackgroundProcesses(string packageName) { }
        public class RunningServiceInfo : Java.Lang.Object { public ComponentName Service { get; set; } public bool Started { get; set; } }
        /// <summary>The app runs no service on this host.</summary>
        public IList<RunningServiceInfo> GetRunningServices(int maxNum) => new List<RunningServiceInfo>();
        public class RunningTaskInfo : Java.Lang.Object
        {
            public ComponentName TopActivity { get; set; }
            public ComponentName BaseActivity { get; set; }
        }
        /// <summary>
        /// The max argument is ignored and at most one task is returned, with the host's current
        /// activity on top and its first activity at the base.
        /// </summary>
        public IList<RunningTaskInfo> GetRunningTasks(int max)
        {
            var top = AndroidHost.Current;
            return top == null ? new List<RunningTaskInfo>() : new List<RunningTaskInfo> { new RunningTaskInfo { TopActivity = new ComponentName(top, top.GetType()), BaseActivity = new ComponentName(top, AndroidHost.Activities[0].GetType()) } };
        }
    }
}
