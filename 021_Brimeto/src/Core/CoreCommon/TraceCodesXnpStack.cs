/* Generated File. Do not modify. */

namespace Brimeto.Core.CoreCommon
{
    // MetaEnumInternal
    internal enum TraceCodesXnpStack : uint
    {
        /// <summary>
        /// Codes for XnpStack trace entries. Each matches one header check, such as the address,
        /// counter or checksum.
        /// </summary>
        WrongAddress = 1,
        WrongCounter = 2,
        WrongCheckSum = 3,
        WrongDataLenght = 4,
        WrongMessageType = 5
    }
}
