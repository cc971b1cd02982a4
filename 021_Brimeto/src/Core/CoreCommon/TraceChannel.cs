/* Generated File. Do not modify. */

namespace Brimeto.Core.CoreCommon
{
    // MetaEnumInternal
    internal enum TraceChannel : uint
    {
        /// <summary>
        /// Values are sparse: 1–4, 22, then 1001–1003, so a channel number outside these has no
        /// name here.
        /// </summary>
        TraceThroughPutTestSupervisor = 1,
        TestTrace = 2,
        TrafficLogTrace = 3,
        SupervisorTrace = 4,
        LoadTrace = 22,
        TestTraceChannel1 = 1001,
        TestTraceChannel2 = 1002,
        XnpStack = 1003
    }
}
