using System;
using Brimeto.Ems.Bsi.Files;
using Brimeto.Ems.Cross;
using System.Reflection;
using System.IO;
using System.Threading.Tasks;
using System.Globalization;
using System.Threading;
namespace Brimeto.Ems.Bsi.Platform
{
    /// <summary>
    /// Per-platform services for threading, networking, timers, memory maps and serializers.
    /// </summary>
    [Code(Developers.Peter)]
    interface IPlatformServices
    {
        // the remaining methods in this class, the caller must ensure they are not invoke in main thread.
        bool IsInvokeRequired { get; }

        /// <summary>
        /// Culture of the OS, which can differ from the current thread culture.
        /// </summary>
        CultureInfo SystemCultureInfo { get; }

        // if in main thread, just act the Action
        void BeginInvokeOnMainThread(Action action, object owner = null);

        /// <summary>
        /// Opens the URI with the platform handler.
        /// </summary>
        void OpenUriAction(Uri uri);

        Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken);

        Task<string> GetStringAsync(Uri uri, CancellationToken cancellationToken);

        /// <summary>
        /// Assemblies loaded in the app, used for discovery by reflection.
        /// </summary>
        Assembly[] GetAssemblies();

        // long run method, the period time must be great than 1 sec to ensure trigger callback can act properly.
        // result is always true for allow start timer, or false for forbidden to start timer.
        void StartTimer(TimeSpan interval, Func<bool> callback);

        // recommend the below functions with existing Timer class to improve performance

        // mainly for schedule tasks (like gps, battery, and so forth)
        ITimer CreateTimer(Action<object> callback);

        /// <summary>
        /// Mirrors the System.Threading.Timer constructor overloads. Times are in milliseconds for
        /// the numeric variants.
        /// </summary>
        ITimer CreateTimer(Action<object> callback, Object state, Int32 dueTime, Int32 period);

        ITimer CreateTimer(Action<object> callback, Object state, Int64 dueTime, Int64 period);

        ITimer CreateTimer(Action<object> callback, Object state, TimeSpan dueTime, TimeSpan period);

        ITimer CreateTimer(Action<object> callback, Object state, UInt32 dueTime, UInt32 period);

        /// <summary>
        /// The file-backed map. cleanFileAfterUse deletes the backing file when the map is
        /// disposed.
        /// </summary>
        IMemoryMappedFile MMFCreateFromFile(string path, string mapName, long capacity, bool readOnly = false, bool cleanFileAfterUse = false);
        /// <summary>
        /// A named map not tied to a file. MMFOpenExisting later attaches to it by the same
        /// mapName.
        /// </summary>
        IMemoryMappedFile MMFCreate(string mapName, long capacity);
        IMemoryMappedFile MMFOpenExisting(string mapName);

        /// <summary>
        /// Each factory returns a different serializer implementation; output is not guaranteed to
        /// be interchangeable between them.
        /// </summary>
        IJsonSerializer CreateFastJsonSerializer();
        IJsonSerializer CreateJsonNetSerializer();
        IJsonSerializer CreateRuntimeJsonSerializer();
        IXmlSerializer CreateRuntimeXmlSerializer();
    }
}
