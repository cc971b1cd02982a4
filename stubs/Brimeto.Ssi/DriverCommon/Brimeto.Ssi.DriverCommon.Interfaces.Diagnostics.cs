// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Diagnostics:
// the diagnostics feature base.
using Brimeto.Ssi.Interfaces.Diagnostics;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Diagnostics
{
    public abstract class SsiDiagnosticsBase : ISsiDiagnostics
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceType.Diagnostics; }
        }

        public abstract byte[] SendGetCommand(uint id, byte[] command, uint responseId);

        public abstract void SendSetCommand(uint id, byte[] command, uint responseId);
    }
}
