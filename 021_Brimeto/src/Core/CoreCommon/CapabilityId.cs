/* Generated File. Do not modify. */

namespace Brimeto.Core.CoreCommon
{
    // MetaEnumInternal
    internal enum CapabilityId : ushort
    {
        /// <summary>
        /// Each id falls in the CapabilityRanges band its prefix names: DevTestDevice 1 in Device
        /// (1–999), HwSimulated 1031 in Hardware (1000–2999).
        /// </summary>
        DevTestDevice = 1,
        HwSimulated = 1031,
        /// <summary>
        /// Ids 5024–5064 lie in Function (5000–5999) below FuncCoreStart 5900, while 5996–5999 sit
        /// in the core part above it.
        /// </summary>
        FuncFwUpdateMaster = 5024,
        FuncFwUpdaterDevice = 5025,
        FuncSession = 5027,
        FuncMaintenanceService = 5028,
        FuncOperationalSummary = 5030,
        FuncSimulated = 5031,
        FuncAllMountedDevices = 5032,
        FuncRtc = 5061,
        FuncWiFi = 5062,
        FuncLongRangeRadio = 5063,
        FuncOneWireCache = 5064,
        FuncWifiInfraAp = 5996,
        FuncOneWireBus = 5997,
        FuncHeatInWorkingRange = 5998,
        FuncHeatNormal = 5999,
        /// <summary>
        /// FuncAbstract ids 6000 and 6001 fall in the Abstract band (6000–6999), not in Function,
        /// despite their prefix.
        /// </summary>
        FuncAbstractSummerySupervisor = 6000,
        FuncAbstractVariableAreaSupervisor = 6001,
        /// <summary>
        /// Main ids 7016–7099 lie exactly within MainCoreStart..MainCoreEnd.
        /// </summary>
        MainOperationalSummary = 7016,
        MainWiFi = 7017,
        MainLongRangeRadio = 7018,
        MainSystemVerified = 7019,
        MainWifiApSetChannel = 7096,
        MainWifiApWpa2 = 7097,
        MainMaintenanceServiceDate = 7098,
        MainWifiAp = 7099,
        /// <summary>
        /// Option ids 10000–10010 fill OptionsStart..OptionsCoreEnd; 10004–10010 carry reserve
        /// names only.
        /// </summary>
        OptServiceDefault = 10000,
        OptWiFi = 10001,
        OptLongRangeRadio = 10002,
        OptBluetooth = 10003,
        OptCoreReserv4 = 10004,
        OptCoreReserv5 = 10005,
        OptCoreReserv6 = 10006,
        OptCoreReserv7 = 10007,
        OptCoreReserv8 = 10008,
        OptCoreReserv9 = 10009,
        OptCoreReserv10 = 10010,
        /// <summary>
        /// Internal ids 50000–50007 lie within InternalsStart..InternalsCoreEnd (50000–50100).
        /// </summary>
        InterStandbyStateSupported = 50000,
        InterUpdateStateSupported = 50001,
        InterPrepareStateChangeSupported = 50002,
        InterServiceLog = 50003,
        InterContainsOneWireCache = 50004,
        InterAllowUserRegistration = 50005,
        InterHeatInWorkingRange = 50006,
        InterHeatNormal = 50007
    }
}
