// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Core (and the Core.* namespaces imported):
// a receiver's on-board logging sessions and its factory defaults. Written from the callers in this
// repository (008's GNSS controller).
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.Core
{
    public enum LocalLoggingState
    {
        Stopped,
        Running
    }

    /// <summary>A session the receiver has stored.</summary>
    public class StoredSessionInfo
    {
        public StoredSessionInfo(string uniqueSessionId)
        {
            this.uniqueSessionId = uniqueSessionId;
        }

        public readonly string uniqueSessionId;
    }

    /// <summary>Logging of raw observations into sessions on the receiver.</summary>
    public interface ISsiLocalLogging : ISsiInterface
    {
        /// <summary>The name the next session is stored under.</summary>
        string SessionName { get; set; }

        LocalLoggingState Status { get; }

        IEnumerable<StoredSessionInfo> StoredSessionsInfo { get; }

        IAsyncResult BeginStart(AsyncCallback callback, object state);
        void EndStart(IAsyncResult asyncResult);

        IAsyncResult BeginStop(AsyncCallback callback, object state);
        void EndStop(IAsyncResult asyncResult);

        IAsyncResult BeginDeleteStoredSession(string uniqueSessionId, AsyncCallback callback, object state);
        void EndDeleteStoredSession(IAsyncResult asyncResult);
    }

    public static class GnssConfigurationParameter
    {
        /// <summary>What the receiver starts as in RTK.</summary>
        public enum RTKLauncherModeDefaultItems
        {
            BASESTATION
        }
    }

    /// <summary>The GNSS part of the receiver's defaults.</summary>
    public class GnssDefaultsSettings
    {
        public GnssConfigurationParameter.RTKLauncherModeDefaultItems? RTKLauncherModeDefault { get; private set; }

        public void SetRTKLauncherModeDefault(GnssConfigurationParameter.RTKLauncherModeDefaultItems mode)
        {
            RTKLauncherModeDefault = mode;
        }
    }

    /// <summary>The defaults a receiver is reset to, as customized by the application.</summary>
    public class DefaultsSettings
    {
        public DefaultsSettings()
        {
            GNSS = new GnssDefaultsSettings();
        }

        public GnssDefaultsSettings GNSS { get; private set; }
    }

    /// <summary>Which groups of settings a reset restores.</summary>
    [Flags]
    public enum RestoreDefaultsSettings
    {
    }

    /// <summary>Resets the receiver to its defaults.</summary>
    public interface ISsiDefaults : ISsiInterface
    {
        /// <summary>The receiver's defaults, for the application to change before a reset.</summary>
        DefaultsSettings CustomizeDefaultSettings();

        IAsyncResult BeginSetDefaultSettings(DefaultsSettings settings, RestoreDefaultsSettings restore, AsyncCallback callback, object state);
        void EndSetDefaultSettings(IAsyncResult asyncResult);
    }
}

// The drivers, the platform (008) and the app (002) import these namespaces but use none of their types.
namespace Brimeto.Ssi.Core.Portable
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Core.Portable.Enum
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Core.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Core.Geodesy
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Core.Geodesy.Globals
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Core.Geodesy.Units
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Core.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Core.Logging
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Core.Math
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Core.Poco
{
    internal static class NamespaceMarker
    {
    }
}
