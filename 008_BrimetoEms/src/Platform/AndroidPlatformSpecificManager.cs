/*
 * Turns Android's storage-access pickers into calls that block until the user picks something, and
 * writes document bytes to content URIs. GetPathAsync clears the shared filepath, opens a
 * create-document picker on the UI thread, and waits on a shared AutoResetEvent. The host activity
 * must forward its result to OnActivityResultAsync, which stores the chosen URI and signals that
 * event. All picker methods use the weakly held Activity, so it must be set first. SaveDocument
 * keeps CurrentDocument until OnSaveDocument receives the target URI and writes it.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

using Brimeto.Ems.Cross;
using System.IO;
using System.Text.RegularExpressions;

using Brimeto.Ems.Units;
using Android.Net;

namespace Brimeto.Ems.Platform
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Java.IO;

    public static class AndroidPlatformSpecificManager
    {
        /// <summary>
        /// These request codes go to StartActivityForResult and are matched in
        /// OnActivityResultAsync, so the host must pass requestCode through unchanged.
        /// </summary>
        public const int
action_save_document = 1000,
action_open_document = 1001,
action_open_directory = 1002;

        /// <summary>
        /// GetPathAsync swaps in a new instance on each call; Set reads the field when it fires, so
        /// it signals whichever waiter created the current instance.
        /// </summary>
        private static EventWaitHandle autoResetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Held weakly so this static does not keep a finished activity alive; the getter returns
        /// null once the activity is collected, and the setter must run before the first get.
        /// </summary>
        private static WeakReference<Activity> activity;
        public static Activity Activity
        {
            get
            {
                Activity act = null;
                if (activity.TryGetTarget(out act))
                {
                    return act;
                }
                return null;
            }
            set
            {
                activity = new WeakReference<Activity>(value);
            }
        }

        /// <summary>
        /// URI string from the last save or open result; GetPathAsync resets it to empty before
        /// each picker.
        /// </summary>
        private static string filepath = "";

        private const string android_path_patern = @"^content://*";
        /// <summary>
        /// The pattern takes the trailing run of characters other than '/' and ':', which is the
        /// last path segment.
        /// </summary>
        private const string android_file_name_patern = @"[^/:]*$";

        public static void OnActivityResultAsync(int requestCode, Result resultCode, Intent data)
        {
            // On a cancelled or failed pick, the waiter is released without changing filepath, so
            // GetPathAsync returns the empty string it set.
            if (resultCode != Result.Ok)
            {
                autoResetEvent.Set();
                return;
            }

            Task.Run(() =>
            {
                switch (requestCode)
                {
                    case action_save_document:

                        filepath = data.Data.ToString();
                        autoResetEvent.Set();

                        break;

                    case action_open_document:

                        filepath = data.Data.ToString();
                        autoResetEvent.Set();


                        break;

                    // Directory results never signal, because GetDiretory has no waiter.
                    case action_open_directory:

                        break;

                }

            });

        }

        public static AppDocument CurrentDocument { get; set; }

        /// <summary>
        /// Only opens the picker, with an empty suggested title; the bytes are written later, when
        /// OnSaveDocument gets the chosen URI.
        /// </summary>
        public static void SaveDocument(AppDocument document)
        {
            CurrentDocument = document;
            ShowSaveDialog("");
        }

        /// <summary>
        /// Starts the picker straight from the calling thread, unlike the save and directory
        /// pickers, which go through RunOnUiThread.
        /// </summary>
        static private void OpenDocument()
        {
            var act = Activity;

            var intent = new Intent(Intent.ActionGetContent);
            intent.AddCategory(Intent.CategoryOpenable);
            intent.SetType("*/*");

            act.StartActivityForResult(intent, action_open_document);
        }

        public static void GetDiretory()
        {
            var act = Activity;

            act.RunOnUiThread(() =>
            {

                var intent = new Intent(Intent.ActionOpenDocumentTree);
                intent.AddCategory(Intent.CategoryOpenable);

                act.StartActivityForResult(intent, action_open_directory);
            });
        }

        static private void ShowSaveDialog(string filename = "")
        {
            var act = Activity;

            act.RunOnUiThread(() =>
            {
                Intent intent = new Intent(Intent.ActionCreateDocument);

                intent.AddCategory(Intent.CategoryOpenable);
                intent.SetType("*/*");

                intent.PutExtra(Intent.ExtraTitle, filename);

                act.StartActivityForResult(intent, action_save_document);
            });
        }

        /// <summary>
        /// The picker is started through the static Activity property, not the activity argument.
        /// WaitOne blocks a pool thread, so the UI thread stays free to deliver the result.
        /// </summary>
        public static Task<string> GetPathAsync(Activity activity, string filename = "")
        {
            return Task.Run(() =>
            {

                filepath = "";
                autoResetEvent = new AutoResetEvent(false);

                ShowSaveDialog(filename);

                autoResetEvent.WaitOne();
                return filepath;
            });
        }

        public static void OnSaveDocument(Android.Net.Uri uri)
        {
            LoadDatatoDocument(uri);
        }

        /// <summary>
        /// Opens the URI for writing through the content resolver and writes all of
        /// CurrentDocument.Data. Any exception, including one from a null document, is logged as
        /// fatal and gives false.
        /// </summary>
        private static bool LoadDatatoDocument(Android.Net.Uri uri)
        {
            var document = CurrentDocument;
            try
            {
                using (var pfd = Android.App.Application.Context.ContentResolver.OpenFileDescriptor(uri, "w"))
                using (var fileOutputStream = new Java.IO.FileOutputStream(pfd.FileDescriptor))
                {
                    fileOutputStream.Write(document.Data);
                    fileOutputStream.Flush();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Logger("").Fatal(ex.ToString());
            }
            return false;
        }

        public static bool IsAndroidPath(string path)
        {
            var regex = new Regex(android_path_patern, RegexOptions.IgnorePatternWhitespace);
            return regex.Match(path).Success;
        }

        public static string GetFileName(string path)
        {
            if (IsAndroidPath(path))
            {
                var regex = new Regex(android_file_name_patern, RegexOptions.IgnorePatternWhitespace);
                return regex.Match(Android.Net.Uri.Decode(path)).Value.Split('.')[0];
            }

            return System.IO.Path.GetFileName(path);

        }

        public static void GetPath(string full_fn)
        {
            if (IsAndroidPath(full_fn)) { }
        }

        /// <summary>
        /// A DistanceType not matched by any case returns an empty string.
        /// </summary>
        public static string DistanceToText(double meters, DistanceType type, bool divisions = false)
        {
            string raw = "";
            switch (type)
            {
                case DistanceType.meters:
                    raw = UnitMethods.MeterConversionText(meters, divisions);
                    break;
                case DistanceType.ft_int:
                    raw = UnitMethods.MeterConversionFeet(meters, divisions);
                    break;
                case DistanceType.us_ft:
                    raw = UnitMethods.MeterConversionUSFeet(meters, divisions);
                    break;
            }
            return raw;
        }

    }
}
