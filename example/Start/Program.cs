// Starts the app of 002_AppDroid as Android does, on the Android stand-in, and lets a person use its screens
// from a terminal: dotnet run --project example/Start -- --data <folder>
// Commands, one a line: tap <id>, hold <id> [row], type <id> <text>, pick <id> <row>, drag <id> [row] <id> [row],
// button <positive|negative|neutral|text>, back, home; <id> is a Resource.Id (or Resource.String, Resource.Drawable) name or
// a number, else a text shown, <id>#n the n-th view with that id; the action bar's items count too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Start
{
    public static class StartProgram
    {
        public static int Main(string[] args)
        {
            int i = Array.IndexOf(args, "--data");
            try
            {
                Launch(i >= 0 && i + 1 < args.Length ? args[i + 1] : "data");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The app did not start: " + e.Message);
                return 1;
            }
            Console.Write(Describe());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                try { Run(line); } catch (Exception e) { Console.WriteLine("! " + e.Message); }
                Console.Write(Describe());
            }
            return 0;
        }

        /// <summary>
        /// Android's part: the data root, the app's resources, its Application (the class marked [Application]) and
        /// its launcher activity ([Activity(MainLauncher = true)]), then the main loop until the app waits for the user.
        /// </summary>
        public static Activity Launch(string dataRoot)
        {
            dataRoot = Path.GetFullPath(dataRoot);
            Directory.CreateDirectory(dataRoot);
            // The app's private files folder (Environment.SpecialFolder.Personal, where plateau.db lives: $HOME/Documents
            // on this machine) is under the data root, and so is every storage path the stand-in hands out.
            System.Environment.SetEnvironmentVariable("HOME", dataRoot);
            Directory.CreateDirectory(Path.Combine(dataRoot, "Documents"));
            AndroidHost.Reset();
            AndroidHost.Root = dataRoot;
            var app = Assembly.Load("App.Droid");
            AndroidHost.ResourceFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            AndroidHost.ResourceClass = app.GetType("App.Droid.Resource", true);
            Type[] types;
            try { types = app.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var launcher = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("App.Droid holds no launcher activity (SplashScreenActivity is not in the build yet).");
            var appType = types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
            AndroidHost.Application = appType == null ? new Application() : (Application)Activator.CreateInstance(appType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            // Awaits and ContinueWith(FromCurrentSynchronizationContext) come back on the main loop, as on Android.
            SynchronizationContext.SetSynchronizationContext(new LoopContext());
            AndroidHost.Start(launcher);
            Settle();
            return AndroidHost.Current;
        }

        /// <summary>Runs the main loop: delayed posts fall due, and work the app started off the loop can post back.</summary>
        static void Settle()
        {
            AndroidHost.Advance(2000);
            AndroidHost.RunUntil(() => false, 200);
        }

        /// <summary>One command of the user on the screen shown.</summary>
        public static void Run(string command)
        {
            var words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var a = AndroidHost.Current ?? throw new InvalidOperationException("no screen is shown");
            switch (words[0])
            {
                case "tap":
                    // An action bar item: its action view takes the tap, else the screen's OnOptionsItemSelected.
                    var item = Items(a).FirstOrDefault(m => m.ItemId == IdOf(words[1]));
                    // As a finger's touch, the tap goes on to the nearest parent that handles clicks (a button takes it itself).
                    if (item == null) for (var v = View(a, command.Trim().Substring(4).Trim()); v != null && v.Enabled && !v.PerformClick() && !(v is Button); v = v.Parent) { }
                    else if (item.ActionView != null) item.ActionView.PerformClick();
                    else a.OnOptionsItemSelected(item);
                    break;
                case "hold":
                    // A long press: on a list's row (hold <list id> <row>), else on the view.
                    var held = View(a, words[1]);
                    int n = words.Length > 2 ? int.Parse(words[2]) : -1;
                    if (held is AdapterView rows && n >= 0) rows.PerformItemLongClick(Adapter(rows).GetView(n, null, rows), n, Adapter(rows).GetItemId(n));
                    else held.PerformLongClick();
                    break;
                case "type": ((TextView)View(a, words[1], typeof(TextView))).Text = words.Length > 2 ? words[2] : ""; break;
                case "pick":
                    var list = (AdapterView)View(a, words[1]);
                    int row = int.Parse(words[2]);
                    if (list is AbsSpinner spinner) spinner.SetSelection(row);
                    else list.PerformItemClick(Adapter(list).GetView(row, null, list), row, Adapter(list).GetItemId(row));
                    break;
                case "button":
                    var dialog = AndroidHost.Dialogs.LastOrDefault(d => d.IsShowing) as AlertDialog ?? throw new InvalidOperationException("no dialog is shown");
                    var which = Enum.GetValues<DialogButtonType>().FirstOrDefault(b => b.ToString().Equals(words[1], StringComparison.OrdinalIgnoreCase)
                        || string.Equals(dialog.ButtonText(b), command.Trim().Substring(7).Trim(), StringComparison.OrdinalIgnoreCase));
                    if (which == 0) throw new InvalidOperationException("the dialog has no such button");
                    dialog.ClickButton(which);
                    break;
                case "back":
                    // Android hands Back to the open dialog (a cancelable one closes), else to OnKeyUp; unless the
                    // screen takes it there, the screen goes back.
                    if (AndroidHost.Dialogs.LastOrDefault(d => d.IsShowing) is Dialog open) open.OnBackPressed();
                    else if (!a.OnKeyUp(Keycode.Back, new KeyEvent(KeyEventActions.Up, Keycode.Back))) a.OnBackPressed();
                    break;
                case "home": a.OnOptionsItemSelected(new MenuItem(Android.Resource.Id.Home, null)); break;
                case "drag":
                    // A finger pressed on the first view (its touch goes to the nearest parent that handles it) drags it onto the second.
                    var ends = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).ToList();
                    var from = Row(a, ends, 0);
                    var onto = Row(a, ends, ends.Count > 2 && int.TryParse(ends[1], out _) ? 2 : 1);
                    for (var v = Under(from); v != null && !v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down)); v = v.Parent) { }
                    Under(onto).Drop();
                    break;
                default: throw new InvalidOperationException("commands: tap, hold, type, pick, drag, button, back, home");
            }
            Settle();
        }

        /// <summary>The screen shown: its name and title, the texts of its views, list rows and the open dialog.</summary>
        public static string Describe()
        {
            var s = new StringBuilder();
            var a = AndroidHost.Current;
            if (a == null) return "(the app has ended)\n";
            s.Append("== ").Append(a.GetType().Name);
            if (a.ActionBar.IsShowing && a.ActionBar.Title != null) s.Append(": ").Append(a.ActionBar.Title);
            if (a.ActionBar.IsShowing && a.ActionBar.Subtitle != null) s.Append(" - ").Append(a.ActionBar.Subtitle);
            s.AppendLine();
            // The action bar: its menu items (with the texts and ids their action views show), then its custom view's views.
            foreach (var item in Items(a))
                s.Append("  [bar] ").Append(IdName(item.ItemId)).Append(item.TitleFormatted == null ? "" : " " + item.TitleFormatted).Append(": ")
                    .AppendLine(string.Join(" | ", Views(item.ActionView).Where(v => v.IsShown && v.Id != Android.Views.View.NoId).Select(Text)));
            foreach (var v in Views(a.ActionBar.IsShowing ? a.ActionBar.CustomView : null).Where(v => v.IsShown && v.Id != Android.Views.View.NoId))
                s.Append("  [bar] ").AppendLine(Text(v));
            AppendViews(s, Content(a));
            if (AndroidHost.Dialogs.LastOrDefault(d => d.IsShowing) is Dialog dialog)
            {
                s.Append("  [dialog] ").AppendLine(dialog.Title);
                if (dialog is AlertDialog alert)
                {
                    if (alert.Message != null) s.Append("  ").AppendLine(alert.Message);
                    foreach (var b in Enum.GetValues<DialogButtonType>().Where(b => alert.ButtonText(b) != null))
                        s.Append("  (").Append(b.ToString().ToLowerInvariant()).Append(") ").AppendLine(alert.ButtonText(b));
                }
                // A dialog made of the app's own layout (SetView/SetContentView): its views, tapped by id like a screen's.
                AppendViews(s, dialog.ContentView);
            }
            foreach (var popup in AndroidHost.Popups.Where(p => p.IsShowing))
            {
                s.AppendLine("  [popup]");
                AppendViews(s, popup.ContentView);
            }
            foreach (var toast in AndroidHost.Toasts) s.Append("  [toast] ").AppendLine(toast);
            AndroidHost.Toasts.Clear();
            return s.ToString();
        }

        static void AppendViews(StringBuilder s, View root)
        {
            foreach (var v in Views(root).Where(v => v.IsShown))
            {
                if (v is TextView t) s.Append("  ").Append(IdName(v.Id)).Append(v is CompoundButton c ? (c.Checked ? " [x]" : " [ ]") : "").Append(": ").AppendLine(t.Text);
                if (v is AdapterView list && Adapter(list) is IAdapter adapter)
                {
                    s.Append("  ").Append(IdName(v.Id)).AppendLine(":");
                    for (int row = 0; row < adapter.Count; row++)
                        s.Append("    ").Append(row).Append(": ").AppendLine(string.Join(" | ", Views(adapter.GetView(row, null, list)).OfType<TextView>().Select(x => x.Text)));
                }
            }
        }

        static View Content(Activity a) => (View)typeof(Activity).GetField("content", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(a);

        static IEnumerable<View> Views(View v)
        {
            if (v == null) yield break;
            yield return v;
            if (v is ViewGroup g && !(v is AdapterView))
                for (int i = 0; i < g.ChildCount; i++)
                    foreach (var c in Views(g.GetChildAt(i))) yield return c;
        }

        static IAdapter Adapter(AdapterView v) => v is AbsListView l ? l.Adapter : v is AbsSpinner s ? s.Adapter : null;

        static string IdName(int id) => new[] { "Id", "String", "Drawable" }.Select(c => AndroidHost.ResourceClass.GetNestedType(c)?.GetFields()
            .FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id)?.Name).FirstOrDefault(n => n != null) ?? id.ToString();

        static string Text(View v) => IdName(v.Id) + (v is TextView t ? ": " + t.Text : "");

        /// <summary>
        /// The id a name stands for: a Resource.Id name, else a Resource.String or Resource.Drawable one (some views take a
        /// string's or an icon's id), else the number itself (an id the code sets); null for none.
        /// </summary>
        static int? IdOf(string name)
        {
            name = name.Split('#')[0];
            var field = new[] { "Id", "String", "Drawable" }.Select(c => AndroidHost.ResourceClass.GetNestedType(c)?.GetField(name)).FirstOrDefault(f => f != null);
            return field != null ? (int)field.GetRawConstantValue() : int.TryParse(name, out int id) ? id : null;
        }

        /// <summary>The innermost view under a finger put on the view (its first child's, down to a view with none).</summary>
        static View Under(View v) => v is ViewGroup g && !(v is AdapterView) && g.ChildCount > 0 ? Under(g.GetChildAt(0)) : v;

        /// <summary>The view named at words[i], or its row (a list's row view, else the n-th child) when a number follows.</summary>
        static View Row(Activity a, List<string> words, int i)
        {
            var v = View(a, words[i]);
            if (i + 1 >= words.Count || !int.TryParse(words[i + 1], out int n)) return v;
            return v is AdapterView list ? Adapter(list).GetView(n, null, list) : ((ViewGroup)v).GetChildAt(n);
        }

        /// <summary>The action bar's visible menu items (the menu the host made with the screen's OnCreateOptionsMenu).</summary>
        static IEnumerable<IMenuItem> Items(Activity a)
        {
            var menu = a.ActionBar.IsShowing ? a.OptionsMenu : null;
            for (int i = 0; menu != null && i < menu.Size(); i++)
                if (menu.GetItem(i).IsVisible) yield return menu.GetItem(i);
        }

        /// <summary>
        /// A view by its id name, NAME#n for the n-th of several with that id: in the open popups (newest first), then the
        /// open dialog, then the screen, then the action bar (a view the app has made, none is created). A name that is no id
        /// is a text shown (e.g. a tab's title, which has no id); <paramref name="kind"/>, when given, is the kind of view meant.
        /// </summary>
        static View View(Activity a, string name, Type kind = null)
        {
            var parts = name.Split('#');
            int? id = IdOf(name);
            var dialog = AndroidHost.Dialogs.LastOrDefault(d => d.IsShowing);
            var shown = AndroidHost.Popups.Where(p => p.IsShowing).Reverse().SelectMany(p => Views(p.ContentView))
                .Concat(Views(dialog?.ContentView)).Concat(Views(Content(a)))
                .Concat(Items(a).SelectMany(m => Views(m.ActionView))).Concat(Views(a.ActionBar.IsShowing ? a.ActionBar.CustomView : null));
            return shown.Where(v => (id == null ? v is TextView t && t.Text == parts[0] : v.Id == id) && v.IsShown && kind?.IsInstanceOfType(v) != false).Skip(parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0).FirstOrDefault()
                ?? throw new InvalidOperationException(name + " is not on the screen");
        }

        sealed class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => new Handler(Looper.MainLooper).Post(() => d(state));
        }
    }
}
