// The stand-in's host: what Android itself does for an app (creating activities in lifecycle order, the main
// loop's queue, dialogs and toasts shown, the data folders and the app's resources). Not part of Mono.Android;
// a host program or test drives the app through it.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public static class AndroidHost
    {
        static readonly object gate = new object();
        static readonly List<(Handler owner, Action action, long due, long seq)> queue = new List<(Handler, Action, long, long)>();
        static long seq;
        static int loopThread = -1;
        static string root, resourceFolder, packageName;
        static Type resourceClass;
        static Application application;
        static readonly List<(Activity activity, Activity caller, int requestCode)> stack = new List<(Activity, Activity, int)>();
        static readonly List<(BroadcastReceiver receiver, IntentFilter filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();

        /// <summary>Root folder of every path the app sees. Setting ANDROID_STANDIN_ROOT names it; default: a folder in the temp dir.</summary>
        public static string Root
        {
            get => root ??= System.Environment.GetEnvironmentVariable("ANDROID_STANDIN_ROOT") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-standin");
            set => root = value;
        }

        /// <summary>Folder holding the app's resource folders (values/strings.xml, ...). ANDROID_STANDIN_RESOURCES names it.</summary>
        public static string ResourceFolder
        {
            get => resourceFolder ?? System.Environment.GetEnvironmentVariable("ANDROID_STANDIN_RESOURCES");
            set { resourceFolder = value; Android.Content.Res.Resources.Reset(); }
        }

        /// <summary>
        /// The app's designer class (e.g. App.Droid.Resource). Default: the type named Resource (with a nested String
        /// class) of the entry assembly, else of the assembly of the first activity started.
        /// </summary>
        public static Type ResourceClass
        {
            get => resourceClass ??= FindResourceClass(System.Reflection.Assembly.GetEntryAssembly()) ?? FindResourceClass(firstActivity?.Assembly);
            set { resourceClass = value; Android.Content.Res.Resources.Reset(); }
        }
        static Type firstActivity;
        static Type FindResourceClass(System.Reflection.Assembly a)
        {
            if (a == null) return null;
            Type[] types;
            try { types = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            return types.FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("String") != null);
        }

        public static string PackageName
        {
            get => packageName ??= (System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "app").ToLowerInvariant();
            set => packageName = value;
        }

        /// <summary>A folder under <see cref="Root"/>, created on first use.</summary>
        public static Java.IO.File Folder(string relative)
        {
            var path = System.IO.Path.Combine(Root, relative);
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        /// <summary>The running application; one is created on first use unless the host sets its own (OnCreate is then called).</summary>
        public static Application Application
        {
            get { if (application == null) Application = new Application(); return application; }
            set { application = value; value?.OnCreate(); }
        }

        /// <summary>Creates the app's Application class (as Android does from the manifest) and calls its OnCreate.</summary>
        public static T StartApplication<T>() where T : Application
        {
            var ctor = typeof(T).GetConstructor(Type.EmptyTypes);
            var app = ctor != null ? (T)ctor.Invoke(null) : (T)Activator.CreateInstance(typeof(T), IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            Application = app;
            return app;
        }

        // ---- the main loop's queue ----

        /// <summary>Milliseconds on the loop's clock; it moves only in <see cref="Advance"/>.</summary>
        public static long Now { get; private set; }

        internal static void Enqueue(Handler owner, Action action, long delay)
        {
            lock (gate) queue.Add((owner, action, Now + Math.Max(0, delay), seq++));
        }

        internal static void RemoveQueued(Handler owner, Action action)
        {
            lock (gate) queue.RemoveAll(q => q.owner == owner && (action == null || q.action.Equals(action)));
        }

        internal static bool OnLoopThread => loopThread == -1 || loopThread == System.Threading.Thread.CurrentThread.ManagedThreadId;

        /// <summary>Runs what is due on the loop, including what that posts, until nothing due is left. Returns how many ran.</summary>
        public static int RunPending()
        {
            loopThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            int ran = 0;
            while (ran < 100000)
            {
                (Handler owner, Action action, long due, long seq) next;
                lock (gate)
                {
                    var due = queue.Where(q => q.due <= Now).OrderBy(q => q.due).ThenBy(q => q.seq).ToList();
                    if (due.Count == 0) return ran;
                    next = due[0];
                    queue.Remove(next);
                }
                next.action();
                ran++;
            }
            return ran;
        }

        /// <summary>Moves the loop's clock forward, running delayed posts in order as their time comes.</summary>
        public static int Advance(long milliseconds)
        {
            long end = Now + milliseconds;
            int ran = RunPending();
            while (true)
            {
                long? nextDue;
                lock (gate) nextDue = queue.Count == 0 ? null : queue.Min(q => q.due);
                if (nextDue == null || nextDue > end) break;
                Now = Math.Max(Now, nextDue.Value);
                ran += RunPending();
            }
            Now = end;
            return ran + RunPending();
        }

        public static void RunLoop() => RunPending();

        /// <summary>Runs the loop in real time (its clock follows the wall clock) until <paramref name="done"/> holds or the time is up.</summary>
        public static bool RunUntil(Func<bool> done, long timeoutMilliseconds)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            long last = 0;
            while (true)
            {
                long now = watch.ElapsedMilliseconds;
                Advance(now - last);
                last = now;
                if (done()) return true;
                if (now >= timeoutMilliseconds) return false;
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>Number of posts waiting (due or delayed).</summary>
        public static int Pending { get { lock (gate) return queue.Count; } }

        internal static void RunOnLoop(Action action)
        {
            if (OnLoopThread) action(); else Enqueue(null, action, 0);
        }

        // ---- activities ----

        /// <summary>The activity on top (the one the user sees), or null.</summary>
        public static Activity Current => stack.Count == 0 ? null : stack[stack.Count - 1].activity;
        public static IReadOnlyList<Activity> Activities => stack.Select(s => s.activity).ToList();

        /// <summary>Creates an activity as the launcher does and runs it to resumed (then drains the queue).</summary>
        public static T Start<T>(Intent intent = null) where T : Activity => (T)Start(typeof(T), intent);

        public static Activity Start(Type activityType, Intent intent = null)
        {
            intent ??= new Intent(Application, activityType);
            intent.ComponentType ??= activityType;
            var a = Launch(intent, null, -1);
            RunPending();
            return a;
        }

        internal static void StartFrom(Activity caller, Intent intent, int requestCode)
        {
            Enqueue(null, () => Launch(intent, caller, requestCode), 0);
        }

        static Activity Launch(Intent intent, Activity caller, int requestCode)
        {
            var type = intent.ComponentType;
            if (type == null)
            {
                UnresolvedIntents.Add(intent);
                return null;
            }
            var top = Current;
            firstActivity ??= type;
            var a = (Activity)Activator.CreateInstance(type, true);
            a.Attach(intent);
            if ((intent.Flags & ActivityFlags.ClearTask) != 0 || (intent.Flags & ActivityFlags.ClearTop) != 0 && stack.Any(s => s.activity.GetType() == type))
            {
                while (stack.Count > 0 && ((intent.Flags & ActivityFlags.ClearTask) != 0 || stack[stack.Count - 1].activity.GetType() != type))
                    Destroy(stack[stack.Count - 1].activity);
                if ((intent.Flags & ActivityFlags.ClearTop) != 0 && stack.Count > 0) Destroy(stack[stack.Count - 1].activity);
                top = Current;
            }
            top?.CallPause();
            stack.Add((a, caller, requestCode));
            a.CallCreate(null);
            if (!a.IsFinishing) { a.CallStart(); a.CallResume(); }
            if (top != null && !top.IsDestroyed) top.CallStop();
            if (top != null && top.NoHistory) Destroy(top);
            return a;
        }

        /// <summary>Intents no activity of this app answers (e.g. a dial or share request); recorded, nothing opens.</summary>
        public static List<Intent> UnresolvedIntents { get; } = new List<Intent>();

        internal static void Finished(Activity a)
        {
            Enqueue(null, () =>
            {
                int i = stack.FindIndex(s => s.activity == a);
                if (i < 0) return;
                var entry = stack[i];
                bool wasTop = i == stack.Count - 1;
                Destroy(a);
                if (entry.caller != null && entry.requestCode >= 0 && !entry.caller.IsDestroyed)
                    entry.caller.CallActivityResult(entry.requestCode, a.ResultCode, a.ResultData);
                if (wasTop && Current != null && !Current.IsResumed)
                {
                    Current.CallRestart(); Current.CallStart(); Current.CallResume();
                }
            }, 0);
        }

        static void Destroy(Activity a)
        {
            int i = stack.FindIndex(s => s.activity == a);
            if (i >= 0) stack.RemoveAt(i);
            if (a.IsResumed) a.CallPause();
            if (a.IsStarted) a.CallStop();
            a.CallDestroy();
        }

        /// <summary>The user presses Back on the top activity.</summary>
        public static void PressBack()
        {
            Current?.OnBackPressed();
            RunPending();
        }


        // ---- what the app shows ----

        /// <summary>Dialogs shown, oldest first; a dialog's buttons are clicked with <see cref="Dialog.ClickButton"/>.</summary>
        public static List<Dialog> Dialogs { get; } = new List<Dialog>();
        public static Dialog LastDialog => Dialogs.LastOrDefault(d => d.IsShowing) ?? Dialogs.LastOrDefault();
        public static List<string> Toasts { get; } = new List<string>();
        /// <summary>Popup windows shown, oldest first (their content views are where a user taps).</summary>
        public static List<Android.Widget.PopupWindow> Popups { get; } = new List<Android.Widget.PopupWindow>();

        // ---- broadcasts ----

        internal static void Register(BroadcastReceiver r, IntentFilter f) { lock (gate) receivers.Add((r, f)); }
        internal static void Unregister(BroadcastReceiver r) { lock (gate) receivers.RemoveAll(x => x.receiver == r); }

        /// <summary>Delivers an intent to the registered receivers whose filter names its action (on the loop).</summary>
        public static void SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> targets;
            lock (gate) targets = receivers.Where(x => x.filter.HasAction(intent.Action)).Select(x => x.receiver).ToList();
            foreach (var r in targets) Enqueue(null, () => r.OnReceive(Application, intent), 0);
        }

        /// <summary>Forgets every activity, post, dialog and receiver (for a fresh start in the same process).</summary>
        public static void Reset()
        {
            lock (gate) { queue.Clear(); receivers.Clear(); }
            stack.Clear(); Dialogs.Clear(); Popups.Clear(); Toasts.Clear(); UnresolvedIntents.Clear();
            application = null; Now = 0; loopThread = -1; firstActivity = null;
        }
    }
}
