namespace Brimeto.Ems
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Bsi.Platform;
    using Cross;
    using Internal;

    /// <summary>
    /// The service host the app starts with: composes the core, its platform assembly and the
    /// given assemblies into one <see cref="Hoster"/>, and hands out their services, managers and
    /// other exports. The log goes to the file named by the "LogFilePath" export.
    /// </summary>
    [Code(Developers.Peter)]
    public static class PlatBase
    {
        private static readonly object syncRoot = new object();
        private static IHost host;
        private static ILogTracer fileTracer;
        private static IJsonSerializer jsonNetSerializer;

        /// <summary>
        /// Starts the host over Brimeto.Ems, Brimeto.Ems.&lt;platform&gt; and the named assemblies;
        /// a host already started is kept.
        /// </summary>
        public static void StartWithAssemblies(IEnumerable<string> assemblyNames)
        {
            lock (syncRoot)
            {
                if (host != null)
                    return;
                var names = RuntimeEnvironment.GetAssemblyList();
                names.UnionWith(assemblyNames ?? Enumerable.Empty<string>());
                var assemblies = new List<Assembly>();
                foreach (var name in names)
                {
                    try
                    {
                        assemblies.Add(Assembly.Load(new AssemblyName(name)));
                    }
                    catch (Exception ex)
                    {
                        Log.Logger(typeof(PlatBase).Name).Error("Couldn't load assembly {0}: {1}", name, ex.Message);
                    }
                }
                host = new Hoster(assemblies);
                try
                {
                    if (GetLogFilePath() != null)
                    {
                        fileTracer = new DefaultTracer(() => new StreamWriter(new FileStream(GetLogFilePath(), FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true });
                        lock (Log.Tracers)
                            Log.Tracers.Add(fileTracer);
                    }
                }
                catch (Exception ex)
                {
                    // Without the platform's folders there is no log file; the host still runs.
                    Log.Logger(typeof(PlatBase).Name).Warn("No log file: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Disposes the host and its exports and stops the file log, so the app can start again.
        /// </summary>
        public static void Reset()
        {
            lock (syncRoot)
            {
                if (fileTracer != null)
                {
                    fileTracer.Flush();
                    lock (Log.Tracers)
                        Log.Tracers.Remove(fileTracer);
                    fileTracer = null;
                }
                jsonNetSerializer = null;
                if (host != null)
                {
                    host.Dispose();
                    host = null;
                }
            }
        }

        public static T GetService<T>()
        {
            return Host.Resolve<T>();
        }

        public static T GetManager<T>()
        {
            return Host.Resolve<T>();
        }

        public static T GetDenpendency<T>()
        {
            return Host.Resolve<T>();
        }

        public static T GetDenpendency<T>(string contractName)
        {
            return Host.Resolve<T>(contractName);
        }

        /// <summary>
        /// Today's log file, or null when the platform gives no folders.
        /// </summary>
        public static string GetLogFilePath()
        {
            return Host.Resolve<string>("LogFilePath");
        }

        public static IJsonSerializer JsonNetSerializer
        {
            get { return jsonNetSerializer ?? (jsonNetSerializer = GetDenpendency<IPlatformServices>().CreateJsonNetSerializer()); }
        }

        /// <summary>
        /// The image asset of the given name from the localized resources, or null when there is
        /// none.
        /// </summary>
        public static Maps.Renderer.Elements.INativeImage GetResourceImage(string name, System.Globalization.CultureInfo cultureInfo = null)
        {
            using (var stream = ResourcesProvider.GetAsset(name, cultureInfo))
            {
                return stream == null ? null : GetDenpendency<Maps.Renderer.Elements.INativeImageFactory>().CreateImageFromStream(stream);
            }
        }

        public static ITimer CreateTimer(Action<object> callback)
        {
            return GetDenpendency<IPlatformServices>().CreateTimer(callback);
        }

        public static ITimer CreateTimer(Action<object> callback, object state, int dueTime, int period)
        {
            return GetDenpendency<IPlatformServices>().CreateTimer(callback, state, dueTime, period);
        }

        private static IHost Host
        {
            get
            {
                var current = host;
                if (current == null)
                    throw new InvalidOperationException("PlatBase is not started.");
                return current;
            }
        }
    }
}
