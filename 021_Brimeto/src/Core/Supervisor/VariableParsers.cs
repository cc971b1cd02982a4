/*
 * Adds ParseBinaryStream to four supervisor variables. Each method fills its private fields one by
 * one from the BinaryReader through Globals.UnPack and records its progress in Parsed. Parsed is
 * set to Failed before the first read and to Complete after the last, so it reads Complete only
 * once every field has been unpacked.
 */
using System.IO;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    // Reading side of the supervisor variables whose files hold only the writing side. Each
    // reads its fields in the order ToBinaryStream writes them.

    internal partial class PinCode
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            // If any UnPack throws, control leaves before the Complete line and Parsed stays
            // Failed; the three methods below repeat the same two-step pattern.
            Parsed = ParsedStatus.Failed;
            Globals.UnPack(reader, out this.pinCodeValue);
            Globals.UnPack(reader, out this.pinTriesLeft);
            Parsed = ParsedStatus.Complete;
        }
    }

    internal partial class SystemTimeCounters
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            Globals.UnPack(reader, out this.systemUptime);
            Globals.UnPack(reader, out this.lastServiceUptime);
            Parsed = ParsedStatus.Complete;
        }
    }

    internal partial class MaintenanceServiceData
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            Globals.UnPack(reader, out this.servicePeriod);
            Globals.UnPack(reader, out this.performedServices);
            Parsed = ParsedStatus.Complete;
        }
    }

    internal partial class InstrumentDisplayData
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            Globals.UnPack(reader, out this.dx);
            Globals.UnPack(reader, out this.dy);
            Globals.UnPack(reader, out this.dz);
            Parsed = ParsedStatus.Complete;
        }
    }
}
