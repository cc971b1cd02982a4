using System.IO;
using Brimeto.Types;

namespace Brimeto.Core.CommonTypes
{
    // Reading side of the common value types whose files hold only the writing side. Each reads
    // its fields in the order ToBinaryStream writes them; a read that throws leaves it Failed.

    internal partial class DeviceInstance
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            Globals.UnPack(reader, out m_Type);
            Globals.UnPack(reader, out m_Serial);
            Parsed = ParsedStatus.Complete;
        }
    }

    internal partial class CapabilityV2
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            m_Type = (CapabilityType)ReadEnum<CapabilityType>(reader);
            Globals.UnPack(reader, out m_Id);
            m_Valid = (CapabilityStatus)ReadEnum<CapabilityStatus>(reader);
            m_FactoryCalibrated = (CapabilityStatus)ReadEnum<CapabilityStatus>(reader);
            m_UserCalibrated = (CapabilityStatus)ReadEnum<CapabilityStatus>(reader);
            Globals.UnPack(reader, out m_Name);
            Globals.UnPack(reader, out m_Revision);
            Globals.UnPack(reader, out m_Serial);
            Globals.UnPack(reader, out m_Dependencies);
            Globals.UnPack(reader, out m_Reporter);
            Parsed = ParsedStatus.Complete;
        }
    }
}
