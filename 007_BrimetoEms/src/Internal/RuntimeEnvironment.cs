namespace Brimeto.Ems.Internal
{
    using Cross;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;

    /// <summary>
    /// Provides methods and information for runtime.
    /// </summary>
    [Code(Cross.Developers.Peter)]
    internal static class RuntimeEnvironment
    {
        /// <summary>
        /// Detect current platform.
        /// </summary>
        public static Platforms DetectPlatform()
        {
            // Tries each platform name in enum order and returns the first whose assembly
            // "Brimeto.Ems.<name>" loads.
            foreach (var p in Enum.GetNames(typeof(Platforms)))
            {
                try
                {
                    Assembly assembly = Assembly.Load(new AssemblyName("Brimeto.Ems." + p));
                    if (assembly != null)
                        return (Platforms)Enum.Parse(typeof(Platforms), p);
                }
                catch { }
            }

            // Droid is returned when no platform assembly can be loaded.
            return Platforms.Droid;
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Reflection.AssemblyName.#ctor(System.String)")]
        public static HashSet<string> GetAssemblyList()
        {
            Platforms platform = RuntimeEnvironment.DetectPlatform();
            // The core assembly plus the one for the detected platform, e.g. "Brimeto.Ems" and
            // "Brimeto.Ems.Droid".
            return new HashSet<string>()
            {
                "Brimeto.Ems",
                "Brimeto.Ems." + platform
            };
        }

        public static String Architecture
        {
            get
            {
                // Any pointer size other than 4 bytes is reported as "x64".
                if (!IsX86)
                {
                    return "x64";
                }
                return "x86";
            }
        }

        public static bool IsX86
        {
            get
            {
                return IntPtr.Size == 4;
            }
        }

        public static bool isX64
        {
            get
            {
                return IntPtr.Size != 4;
            }

        }
    }
}
