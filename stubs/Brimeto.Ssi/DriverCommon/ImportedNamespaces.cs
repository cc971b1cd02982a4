// Stand-in for namespaces of the instrument maker's SDK that the drivers import but whose types
// they do not use. Each holds an internal marker so that the namespace exists for their usings.
namespace Brimeto.Ssi.DriverCommon.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.DriverCommon.Interfaces.Utilities.Types
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Result
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Contracts.ExceptionHandling
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.ComponentModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.DriverCommon.Generic
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Interfaces.Portable
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Interfaces.Scanner.Portable
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Interfaces.TotalStation.Portable
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.Interfaces.Vision.Portable
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.DriverCommon.Interfaces.Android
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.DriverCommon.Interfaces.Scanner.Android
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Android
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Android
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.DriverCommon.MemoryWipe
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brimeto.Ssi.DriverCommon.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
