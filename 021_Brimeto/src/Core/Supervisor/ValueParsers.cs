using System.IO;
using Brimeto.Core.CommonTypes;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    // Reading side of the supervisor types whose files hold only the writing side. Each reads
    // its fields in the order ToBinaryStream writes them; a read that throws leaves it Failed.

    internal partial class ClientInfo
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            Globals.UnPack(reader, out address);
            Globals.UnPack(reader, out name);
            accessLevel = (InstrumentAccessLevel)ReadEnum<InstrumentAccessLevel>(reader);
            Globals.UnPack(reader, out registeredToDevices);
            Parsed = ParsedStatus.Complete;
        }
    }

    internal partial class SessionClient
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            Globals.UnPack(reader, out client);
            type = (SessionClientType)ReadEnum<SessionClientType>(reader);
            Globals.UnPack(reader, out timeout);
            Globals.UnPack(reader, out temporaryGone);
            Parsed = ParsedStatus.Complete;
        }
    }

    internal partial class Trace_Event
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            Globals.UnPack(reader, out traceHeader);
            Globals.UnPack(reader, out traceData);
            Parsed = ParsedStatus.Complete;
        }
    }
}
