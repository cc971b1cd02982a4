// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes. No crash-reporting
// service is reached: Start records the services asked for, and TrackError records each report in memory and as a
// line in a local file (APPCENTER_STANDIN_LOG, default appcenter-standin.log in the temp dir).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly List<Type> services = new List<Type>();

        /// <summary>Services started (e.g. typeof(Analytics), typeof(Crashes)); empty until Start.</summary>
        public static IReadOnlyList<Type> Services => services;
        public static bool Configured { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            Configured = true;
            foreach (var s in services) if (!AppCenter.services.Contains(s)) AppCenter.services.Add(s);
        }

        internal static bool IsStarted(Type service) => services.Contains(service);
    }
}

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>The analytics service (named in AppCenter.Start).</summary>
    public class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>The crash service: TrackError keeps what would be sent, once Crashes is started.</summary>
    public class Crashes
    {
        public static List<(DateTime time, Exception error, IDictionary<string, string> properties)> Reports { get; } = new List<(DateTime, Exception, IDictionary<string, string>)>();

        public static string LogPath => Environment.GetEnvironmentVariable("APPCENTER_STANDIN_LOG") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "appcenter-standin.log");

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.IsStarted(typeof(Crashes))) return;
            var time = DateTime.UtcNow;
            lock (Reports) Reports.Add((time, exception, properties == null ? null : new Dictionary<string, string>(properties)));
            var props = properties == null ? "" : string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            System.IO.File.AppendAllText(LogPath, time.ToString("o") + " " + exception.GetType().FullName + ": " + exception.Message.Replace('\n', ' ') + " {" + props + "}" + Environment.NewLine);
        }
    }
}
