/*
 * Android implementation of IPlatformServices, exported as one shared System.Composition part. It
 * covers UI-thread checks and dispatch, the device culture, opening links, timers, HTTP fetches,
 * memory-mapped files and serializer factories. The constructor fixes the invariant culture only
 * on the thread that builds the part.
 */
using System;
using System.Composition;
using System.Globalization;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Brimeto.Ems.Bsi.Files;
using Brimeto.Ems.Bsi.Platform;
using Brimeto.Ems.Bsl.Files;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Platform.Serializers.FastJson;
using Brimeto.Ems.Platform.Serializers.JsonNet;
using Brimeto.Ems.Platform.Serializers.RuntimeSerializer;

using IjstXmlSerializer = Brimeto.Ems.Bsi.Platform.IXmlSerializer;
using ITimer = Brimeto.Ems.Bsi.Platform.ITimer;
using Brimeto.Ems.Bsl.Util;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;

using Stream = System.IO.Stream;

namespace Brimeto.Ems.Platform
{
    [Export(typeof(IPlatformServices))]
    [Shared]
    [CodeAttribute(Developers.ServiceAssistedPositioning)]
    internal class PlatformServices : IPlatformServices
    {
        public PlatformServices()
        {
            // Only the constructing thread changes, so there 1.5 formats as "1.5" in every locale;
            // other threads keep their own culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Indicates whether invoking a task on the UI thread is necessary.
        /// </summary>
        public bool IsInvokeRequired
        {
            get
            {
                // A thread with no looper gets null, which differs from the main looper, so such
                // threads report that invoking is required.
                using (var looper = Looper.MyLooper())
                using (var mainLooper = Looper.MainLooper)
                    return mainLooper != looper; 
            }
        }

        /// <summary>
        /// Gets the current system culture.
        /// 
        /// The implementation should be equivalent of System.Globalization.CultureInfo.InstalledUICulture
        /// but CultureInfo.InstalledUICulture is not available under Xamarin.iOS.
        /// </summary>
        public CultureInfo SystemCultureInfo
        {
            get
            {
                // Example: language "en" and country "US" give "en-US"; an empty country gives
                // "en".
                var locale = Java.Util.Locale.Default;
                return new CultureInfo(string.IsNullOrEmpty(locale.Country) ? locale.Language : locale.Language + "-" + locale.Country);
            }
        }

        /// <summary>
        /// Open a native platform's browser
        /// </summary>
        /// <param name="uri">Target Uri that needs to be opened.</param>
        public void OpenUriAction(Uri uri)
        {
            Android.Net.Uri androiduri = Android.Net.Uri.Parse(uri.ToString());
            Bsl.Util.DroidUtils.StartActivity(new Intent(Intent.ActionView, androiduri));
        }

        /// <summary>
        /// Invoke an Action on UI thread if required.
        /// </summary>
        /// <param name="action">Action to execute.</param>
        /// <param name="owner">Current activity.</param>
        public void BeginInvokeOnMainThread(Action action, object owner = null)
        {
            // An owner that is not an Activity becomes null here and is rejected by
            // Requires.NotNull.
            Activity activity = owner as Activity;
            Requires.NotNull(activity, nameof(activity));
            activity.RunOnUiThread(action);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            // Declared before the lambda so the callback can dispose its own timer. The timer is
            // built unscheduled, so no tick can run before it is assigned.
            System.Threading.Timer timer = null;
            System.Threading.TimerCallback timerCallback = (o) =>
            {
                if (!callback.Invoke())
                {
                    timer.Dispose();
                }
            };

            timer = new System.Threading.Timer(timerCallback);

            // First fires after one interval, then every interval, until the callback returns
            // false.
            timer.Change(interval, interval);
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // A new HttpClient is created for each call and disposed when it ends.
            using (var httpClient = new System.Net.Http.HttpClient())
            {
                using (var res = await httpClient.GetAsync(uri, cancellationToken))
                {
                    return await res.Content.ReadAsStreamAsync();
                }
            }
        }

        public async Task<string> GetStringAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var httpClient = new System.Net.Http.HttpClient())
            {
                using (var res = await httpClient.GetAsync(uri, cancellationToken))
                {
                    return await res.Content.ReadAsStringAsync();

                }
            }
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public ITimer CreateTimer(Action<object> callback)
        {
            // A timer built from a callback alone stays idle until Change is called on the
            // returned ITimer.
            return new PlatTimer(new Timer(o => { callback(o); }));
        }

        public ITimer CreateTimer(Action<object> callback, object state, int dueTime, int period)
        {
            return new PlatTimer(new Timer(o => { callback(o); }, state, dueTime, period));
        }

        public ITimer CreateTimer(Action<object> callback, object state, long dueTime, long period)
        {
            return new PlatTimer(new Timer(o => { callback(o); }, state, dueTime, period));
        }

        public ITimer CreateTimer(Action<object> callback, object state, TimeSpan dueTime, TimeSpan period)
        {
            return new PlatTimer(new Timer(o => { callback(o); }, state, dueTime, period));
        }

        public ITimer CreateTimer(Action<object> callback, object state, uint dueTime, uint period)
        {
            return new PlatTimer(new Timer(o => { callback(o); }, state, dueTime, period));
        }

        public IMemoryMappedFile MMFCreateFromFile(string path, string mapName, long sizeInBytes, bool readOnly = false, bool cleanFileAfterUse = false)
        {
            // The file is opened or created; readOnly chooses Read for both the file and the map,
            // otherwise ReadWrite. FileShare.ReadWrite lets other handles open the file. With
            // leaveOpen false, the map owns the stream. The full path and cleanup flag go to the
            // wrapper.
            var fi = new FileInfo(path);
            return new MemoryMappedFileWrapper(
                    MemoryMappedFile.CreateFromFile(
                            fi.Open(FileMode.OpenOrCreate, readOnly ? FileAccess.Read : FileAccess.ReadWrite, FileShare.ReadWrite),
                            mapName,
                            sizeInBytes,
                            readOnly ? MemoryMappedFileAccess.Read : MemoryMappedFileAccess.ReadWrite,
                            HandleInheritability.Inheritable,
                            false)
                , fi.FullName, readOnly, cleanFileAfterUse);
        }

        public IMemoryMappedFile MMFCreate(string mapName, long sizeInBytes)
        {
            return new MemoryMappedFileWrapper(MemoryMappedFile.CreateNew(mapName, sizeInBytes));
        }

        public IMemoryMappedFile MMFOpenExisting(string mapName)
        {
            return new MemoryMappedFileWrapper(MemoryMappedFile.OpenExisting(mapName));
        }

        public IJsonSerializer CreateFastJsonSerializer()
        {
            // The fast serializer is built around a Json.NET serializer from the next factory
            // method.
            return new Serializers.FastJson.JsonSerializer(CreateJsonNetSerializer());
        }

        public IJsonSerializer CreateJsonNetSerializer()
        {
            return new Serializers.JsonNet.JsonSerializer();
        }

        public IJsonSerializer CreateRuntimeJsonSerializer()
        {
            return new Serializers.RuntimeSerializer.JsonSerializer();
        }

        public IjstXmlSerializer CreateRuntimeXmlSerializer()
        {
            return new Serializers.RuntimeSerializer.XmlSerializer();
        }
    }
}
