/* Generated File. Do not modify. */

namespace Brimeto.Core.Core
{
    // MetaEnumInternal
    internal enum InterfaceId : byte
    {
        /// <summary>
        /// Function and event numbers repeat across the per-interface enums, and many start at 1,
        /// so a number is only distinct when paired with one of these byte ids.
        /// </summary>
        XnpInternal = 1,
        DeviceCommon = 2,
        FileTransfer = 16,
        Serial = 23,
        OneWireManagement = 24,
        Variables = 25,
        CommonDiagnostics = 32,
        Battery = 96,
        SupervisorManagement = 248,
        BurstTest = 250,
        CmdMgr = 251,
        InstrumentConnect = 252,
        WirelessNetworking = 253,
        SupervisorDiagnostic = 254,
        Supervisor = 255
    }
}
