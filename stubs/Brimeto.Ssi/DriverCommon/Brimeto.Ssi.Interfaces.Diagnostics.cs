// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.Diagnostics: raw
// diagnostic commands sent to the instrument by number.
namespace Brimeto.Ssi.Interfaces.Diagnostics
{
    public interface ISsiDiagnostics : ISsiInterface
    {
        byte[] SendGetCommand(uint id, byte[] command, uint responseId);

        void SendSetCommand(uint id, byte[] command, uint responseId);
    }
}
