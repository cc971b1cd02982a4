// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Core.Android: the
// loader the drivers' Android parts use for their native libraries. Written from the callers in
// this repository.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Brimeto.Ssi.DriverCommon.Core.Android
{
    /// <summary>Loads native libraries from the folder the application sets (its native library folder).</summary>
    public sealed class NativeDependencyLoader
    {
        public static readonly NativeDependencyLoader Instance = new NativeDependencyLoader();

        private NativeDependencyLoader()
        {
        }

        /// <summary>The folder that holds the native libraries; set before any driver is loaded.</summary>
        public string LibDir { get; set; }

        /// <summary>Loads lib{name}.so from LibDir, else from the system's library paths.</summary>
        public void LoadLib(string name)
        {
            IntPtr handle;
            if (!string.IsNullOrEmpty(LibDir) && NativeLibrary.TryLoad(Path.Combine(LibDir, "lib" + name + ".so"), out handle))
                return;
            if (NativeLibrary.TryLoad("lib" + name + ".so", out handle) || NativeLibrary.TryLoad(name, out handle))
                return;
            throw new DllNotFoundException("The native library lib" + name + ".so was not found in " + (LibDir ?? "the library paths") + ".");
        }
    }
}
