// Stand-in for Mono.Android's fragments (Android.App.Fragment, DialogFragment, FragmentManager) and the parts of the
// Android Support libraries (v4/v7) the code uses. A committed transaction runs on the host's loop and takes the
// fragment through Android's lifecycle; its view is added to the container found by id.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        public Fragment() { }
        public Fragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        FragmentManager child;
        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public Bundle Arguments { get; set; }
        public FragmentManager FragmentManager { get; internal set; }
        public FragmentManager ChildFragmentManager => child ??= new FragmentManager(Activity, this);
        public Fragment ParentFragment { get; internal set; }
        public View View { get; internal set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public bool IsAdded { get; internal set; }
        public bool IsRemoving { get; internal set; }
        public bool IsResumed { get; internal set; }
        public bool IsHidden { get; internal set; }
        public bool IsVisible => IsAdded && !IsHidden && View != null;
        public Android.Content.Res.Resources Resources => (Activity ?? (Context)AndroidHost.Application).Resources;
        public LayoutInflater LayoutInflater => new LayoutInflater(Activity);
        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] args) => Resources.GetString(resId, args);

        public virtual void OnAttach(Context context) { if (context is Activity a) OnAttach(a); }
        public virtual void OnAttach(Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        internal virtual void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivity(Type type) => Activity.StartActivity(type);
        /// <summary>The result comes back to this fragment's OnActivityResult (and the activity's).</summary>
        public void StartActivityForResult(Intent intent, int requestCode) { Activity.ResultFragments[requestCode] = this; Activity.StartActivityForResult(intent, requestCode); }
        /// <summary>
        /// Every permission is reported granted on the host's next loop turn, without the prompt
        /// Android shows the user.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            AndroidHost.Enqueue(null, () => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Android.Content.PM.Permission.Granted).ToArray()), 0);

        // lifecycle driven by the FragmentManager
        internal void Create(FragmentManager fm, ViewGroup container)
        {
            Activity = fm.Activity; FragmentManager = fm; ParentFragment = fm.Parent; IsAdded = true; IsRemoving = false;
            OnAttach((Context)Activity);
            OnCreate(null);
            BeforeCreateView();
            View = OnCreateView(new LayoutInflater(Activity), container, null);
            if (View != null) { container?.AddView(View); OnViewCreated(View, null); }
            OnActivityCreated(null);
        }
        internal virtual void BeforeCreateView() { }
        internal void MoveTo(int state)
        {
            if (state >= 1 && !started) { started = true; OnStart(); }
            if (state >= 2 && !IsResumed) { IsResumed = true; OnResume(); }
            if (state < 2 && IsResumed) { IsResumed = false; OnPause(); }
            if (state < 1 && started) { started = false; OnStop(); }
            child?.MoveAll(state);
        }
        bool started;
        internal void Destroy()
        {
            IsRemoving = true;
            MoveTo(0);
            child?.DestroyAll();
            if (View != null) { OnDestroyView(); View.Parent?.RemoveView(View); View = null; }
            OnDestroy();
            OnDetach();
            IsAdded = false;
        }
    }

    /// <summary>Keeps an activity's (or a fragment's) fragments; transactions run on the host's loop when committed.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        internal readonly List<Fragment> added = new List<Fragment>();
        readonly Stack<List<Action>> backStack = new Stack<List<Action>>();
        internal FragmentManager(Activity activity, Fragment parent) { Activity = activity; Parent = parent; activity?.Managers.Add(this); }
        internal Activity Activity { get; }
        internal Fragment Parent { get; }
        public IList<Fragment> Fragments => added.ToList();
        public int BackStackEntryCount => backStack.Count;
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        /// <summary>
        /// Returns the earliest added fragment with the tag, while Android searches from the most
        /// recently added, so with duplicate tags the two can differ.
        /// </summary>
        public Fragment FindFragmentByTag(string tag) => added.FirstOrDefault(f => f.Tag == tag);
        public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.Id == id);
        public bool PopBackStackImmediate()
        {
            if (backStack.Count == 0) return false;
            foreach (var undo in backStack.Pop()) undo();
            return true;
        }
        internal void PushBack(List<Action> undo) => backStack.Push(undo);

        internal int State => Parent != null ? (Parent.IsResumed ? 2 : Parent.IsAdded ? 1 : 0) : Activity == null ? 0 : Activity.IsResumed ? 2 : Activity.IsStarted ? 1 : 0;
        internal ViewGroup Container(int id) => id == 0 ? null : Parent?.View?.FindViewById<ViewGroup>(id) ?? Activity.FindViewById<ViewGroup>(id);

        internal void AddNow(Fragment f, ViewGroup container, int id, string tag)
        {
            f.Id = id; f.Tag = tag;
            added.Add(f);
            f.Create(this, container);
            f.MoveTo(State);
        }
        internal void RemoveNow(Fragment f)
        {
            if (!added.Remove(f)) return;
            f.Destroy();
        }
        internal void MoveAll(int state) { foreach (var f in added.ToList()) f.MoveTo(state); }
        internal void DestroyAll() { foreach (var f in added.ToList()) RemoveNow(f); }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager fm;
        readonly List<Action> ops = new List<Action>();
        readonly List<Action> undo = new List<Action>();
        string backStackName; bool toBackStack;
        internal FragmentTransaction(FragmentManager fm) { this.fm = fm; }

        public FragmentTransaction Add(Fragment f, string tag) => Add(0, f, tag);
        public FragmentTransaction Add(int containerViewId, Fragment f) => Add(containerViewId, f, null);
        public FragmentTransaction Add(int containerViewId, Fragment f, string tag)
        {
            ops.Add(() => fm.AddNow(f, fm.Container(containerViewId), containerViewId, tag));
            undo.Add(() => fm.RemoveNow(f));
            return this;
        }
        internal FragmentTransaction Add(ViewGroup container, Fragment f, string tag)
        {
            ops.Add(() => fm.AddNow(f, container, container.Id, tag));
            undo.Add(() => fm.RemoveNow(f));
            return this;
        }
        public FragmentTransaction Replace(int containerViewId, Fragment f) => Replace(containerViewId, f, null);
        public FragmentTransaction Replace(int containerViewId, Fragment f, string tag)
        {
            ops.Add(() =>
            {
                foreach (var old in fm.added.Where(o => o.Id == containerViewId).ToList())
                {
                    fm.RemoveNow(old);
                    undo.Add(() => fm.AddNow(old, fm.Container(containerViewId), containerViewId, old.Tag));
                }
                fm.AddNow(f, fm.Container(containerViewId), containerViewId, tag);
            });
            undo.Insert(0, () => fm.RemoveNow(f));
            return this;
        }
        /// <summary>
        /// No undo step is recorded, so popping this transaction from the back stack does not
        /// re-add the fragment as Android would. Hide and Show likewise leave nothing to undo.
        /// </summary>
        public FragmentTransaction Remove(Fragment f) { ops.Add(() => fm.RemoveNow(f)); return this; }
        public FragmentTransaction Hide(Fragment f) { ops.Add(() => { if (f.IsHidden) return; f.IsHidden = true; if (f.View != null) f.View.Visibility = ViewStates.Gone; f.OnHiddenChanged(true); }); return this; }
        public FragmentTransaction Show(Fragment f) { ops.Add(() => { if (!f.IsHidden) return; f.IsHidden = false; if (f.View != null) f.View.Visibility = ViewStates.Visible; f.OnHiddenChanged(false); }); return this; }
        /// <summary>
        /// Detach removes and destroys the fragment here, whereas Android's Detach only tears down
        /// its view and keeps it in the manager for a later Attach.
        /// </summary>
        public FragmentTransaction Detach(Fragment f) => Remove(f);
        public FragmentTransaction AddToBackStack(string name) { toBackStack = true; backStackName = name; return this; }
        public bool IsEmpty => ops.Count == 0;
        public int Commit() { AndroidHost.Enqueue(null, Run, 0); return toBackStack ? fm.BackStackEntryCount : -1; }
        void Run()
        {
            foreach (var op in ops) op();
            if (toBackStack) fm.PushBack(undo);
        }
    }

    /// <summary>A fragment shown as a dialog: Show adds it (the dialog is recorded with the host); Dismiss removes it.</summary>
    public class DialogFragment : Fragment, IDialogInterfaceOnDismissListener, IDialogInterfaceOnCancelListener
    {
        public DialogFragment() { }
        public DialogFragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public Dialog Dialog { get; private set; }
        public bool Cancelable { get; set; } = true;
        public bool ShowsDialog { get; set; } = true;
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
        public virtual void OnDismiss(IDialogInterface dialog) { if (IsAdded && !IsRemoving) Dismiss(); }
        public virtual void OnCancel(IDialogInterface dialog) { }
        /// <summary>
        /// Style and theme are ignored here, unlike Android, which applies them to the dialog it
        /// creates.
        /// </summary>
        public void SetStyle(int style, int theme) { }
        public virtual void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();
        public virtual int Show(FragmentTransaction transaction, string tag) => transaction.Add(this, tag).Commit();
        public virtual void Dismiss() { if (IsAdded) FragmentManager.BeginTransaction().Remove(this).Commit(); }
        /// <summary>As Android, the dialog is made before the fragment's view (OnCreateView sees Dialog).</summary>
        internal override void BeforeCreateView() { if (ShowsDialog) Dialog = OnCreateDialog(null); }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            if (!ShowsDialog) return;
            Dialog ??= OnCreateDialog(savedInstanceState);
            if (View != null) Dialog.SetContentView(View);
            Dialog.SetCancelable(Cancelable);
            Dialog.DismissEvent += (s, e) => OnDismiss(Dialog);
            Dialog.CancelEvent += (s, e) => OnCancel(Dialog);
        }
        public override void OnStart() { base.OnStart(); if (ShowsDialog) Dialog?.Show(); }
        public override void OnDestroyView() { base.OnDestroyView(); var d = Dialog; Dialog = null; d?.Dismiss(); }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string Camera = "android.permission.CAMERA";
            public const string Bluetooth = "android.permission.BLUETOOTH";
            public const string Internet = "android.permission.INTERNET";
            public const string GetTasks = "android.permission.GET_TASKS";
        }
    }

    /// <summary>The platform's own resource ids (the values Android gives them).</summary>
    public static class Resource
    {
        public static class Id { public const int Home = 16908332; public const int Text1 = 16908308; public const int Content = 16908290; }
        public static class Layout
        {
            public const int SimpleDropDownItem1Line = 17367050;
            public const int SelectDialogItem = 17367057;
        }
    }
}

namespace Android.Support.V4.App
{
    public class Fragment : Android.App.Fragment
    {
        public Fragment() { }
        public Fragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public new FragmentManager FragmentManager => base.FragmentManager as FragmentManager;
        public new FragmentManager ChildFragmentManager => (FragmentManager)(childV4 ??= new FragmentManager(Activity, this));
        Android.App.FragmentManager childV4;
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        internal override void DeliverResult(int requestCode, Android.App.Result resultCode, Intent data) => OnActivityResult(requestCode, (int)resultCode, data);
    }

    public class FragmentManager : Android.App.FragmentManager
    {
        internal FragmentManager(Android.App.Activity activity, Android.App.Fragment parent) : base(activity, parent) { }
        public new FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public new Fragment FindFragmentByTag(string tag) => base.FindFragmentByTag(tag) as Fragment;
    }

    public class FragmentTransaction : Android.App.FragmentTransaction
    {
        internal FragmentTransaction(FragmentManager fm) : base(fm) { }
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity() { }
        public FragmentActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        FragmentManager support;
        public FragmentManager SupportFragmentManager => support ??= new FragmentManager(this, null);
    }

    /// <summary>Adds each page's fragment to the pager the first time the page is shown.</summary>
    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager fm;
        protected FragmentPagerAdapter(FragmentManager fm) { this.fm = fm; }
        public abstract Fragment GetItem(int position);
        public virtual long GetItemId(int position) => position;
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var tag = "android:switcher:" + container.Id + ":" + GetItemId(position);
            var f = fm.FindFragmentByTag(tag);
            if (f == null) { f = GetItem(position); fm.BeginTransaction().Add(container, f, tag).Commit(); }
            return f;
        }
        /// <summary>
        /// Pages are never taken down here, whereas Android's FragmentPagerAdapter detaches the
        /// page's fragment.
        /// </summary>
        public override void DestroyItem(global::Android.Views.View container, int position, Java.Lang.Object @object) { }
    }

    public static class ActivityCompat
    {
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => activity.ShouldShowRequestPermissionRationale(permission);
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id).ToArgb();
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;
        public virtual void DestroyItem(Android.Views.View container, int position, Java.Lang.Object @object) { }
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
        internal event Action Changed;
    }

    /// <summary>A pager: its current page's item and those within the offscreen limit are instantiated; changing the page raises PageSelected.</summary>
    public class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        PagerAdapter adapter;
        public PagerAdapter Adapter
        {
            get => adapter;
            set { adapter = value; CurrentItem = 0; if (value != null && value.Count > 0) Populate(); }
        }
        public int CurrentItem { get; private set; }
        int offscreenPageLimit = 1;
        public int OffscreenPageLimit { get => offscreenPageLimit; set { offscreenPageLimit = Math.Max(1, value); if (adapter != null && adapter.Count > 0) Populate(); } }
        /// <summary>As Android's pager: the current page's item, then those within the offscreen limit on either side.</summary>
        void Populate()
        {
            adapter.InstantiateItem(this, CurrentItem);
            for (int d = 1; d <= offscreenPageLimit; d++)
                foreach (var i in new[] { CurrentItem - d, CurrentItem + d })
                    if (i >= 0 && i < adapter.Count) adapter.InstantiateItem(this, i);
        }
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || item < 0 || item >= adapter.Count) return;
            bool changed = item != CurrentItem;
            CurrentItem = item;
            Populate();
            if (changed) PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }
        public event EventHandler<PageSelectedEventArgs> PageSelected;
        /// <summary>
        /// PageScrolled and PageScrollStateChanged are never raised here; only PageSelected fires,
        /// from SetCurrentItem. Android raises all three as pages scroll.
        /// </summary>
        public event EventHandler<PageScrolledEventArgs> PageScrolled;
        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;
        public class PageSelectedEventArgs : EventArgs { public PageSelectedEventArgs(int position) { Position = position; } public int Position { get; } }
        public class PageScrolledEventArgs : EventArgs
        {
            public PageScrolledEventArgs(int position, float offset, int offsetPixels) { Position = position; PositionOffset = offset; PositionOffsetPixels = offsetPixels; }
            public int Position { get; } public float PositionOffset { get; } public int PositionOffsetPixels { get; }
        }
        public class PageScrollStateChangedEventArgs : EventArgs { public PageScrollStateChangedEventArgs(int state) { State = state; } public int State { get; } }
    }
}

namespace Android.Support.V7.Widget
{
    public class GridLayout : Android.Widget.GridLayout
    {
        public GridLayout(Context context) : base(context) { }
        /// <summary>
        /// The attributes are dropped here, so settings from layout XML, such as row and column
        /// counts, are not applied as they would be on Android.
        /// </summary>
        public GridLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public GridLayout(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context) { }
    }
}

// Namespaces the code imports without using a type from them.
namespace Android.Support.V4.Widget { internal static class NamespaceMarker { } }
namespace Android.Support.V7.App { internal static class NamespaceMarker { } }
namespace Android.Utilities { internal static class NamespaceMarker { } }
namespace Android.InputMethodServices { internal static class NamespaceMarker { } }
namespace Android.Text.Style { internal static class NamespaceMarker { } }
namespace Java.Nio { internal static class NamespaceMarker { } }
namespace Org.Xmlpull.V1 { internal static class NamespaceMarker { } }
