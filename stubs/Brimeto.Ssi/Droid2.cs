// Stand-in for the instrument maker's SDK: namespaces that 008's GNSS controller imports.
// Written from the callers in this repository.

namespace Brimeto.Ssi.TotalStation
{
    // The GNSS controller imports this namespace but uses none of its types.
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.TotalStation.Interfaces
{
    // The GNSS controller imports this namespace but uses none of its types.
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.GNSS.Receiver
{
    // The GNSS controller imports this namespace but uses none of its types.
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Components
{
    // The GNSS controller imports this namespace but uses none of its types.
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Components.Core.Formats
{
    // The GNSS controller imports this namespace but uses none of its types.
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Rtk
{
    /// <summary>An internet link the controller opens itself (an NTRIP caster login over TCP).</summary>
    public interface ILinkParameterControllerInternetSettings : ILinkParameter
    {
        Brimeto.Ssi.Connection.ITCPCommunicator Communicator { get; set; }
    }
}
