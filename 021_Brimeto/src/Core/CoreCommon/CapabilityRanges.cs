/* Generated File. Do not modify. */

namespace Brimeto.Core.CoreCommon
{
    // MetaEnumInternal
    internal enum CapabilityRanges : uint
    {
        /// <summary>
        /// Consecutive bands meet (999/1000, 5999/6000, 6999/7000), but nothing is assigned between
        /// 2999 and 5000, between 7999 and 10000, or between 10200 and 50000.
        /// </summary>
        DeviceStart = 1,
        DeviceEnd = 999,
        HardwareStart = 1000,
        HardwareEnd = 2999,
        FunctionStart = 5000,
        /// <summary>
        /// The core sub-bands nest inside their band: FuncCoreStart 5900 lies in Function, and
        /// MainCore 7016–7099 lies in Main.
        /// </summary>
        FuncCoreStart = 5900,
        FunctionEnd = 5999,
        AbstractStart = 6000,
        AbstractCoreEnd = 6050,
        AbstractEnd = 6999,
        MainStart = 7000,
        MainCoreStart = 7016,
        MainCoreEnd = 7099,
        MainEnd = 7999,
        OptionsStart = 10000,
        OptionsCoreEnd = 10010,
        OptionsEnd = 10200,
        InternalsStart = 50000,
        InternalsCoreEnd = 50100,
        /// <summary>
        /// The top bound 50999 still fits the ushort that CapabilityId uses.
        /// </summary>
        InternalsEnd = 50999
    }
}
