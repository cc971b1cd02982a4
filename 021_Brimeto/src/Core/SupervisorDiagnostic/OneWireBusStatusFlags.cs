/* Generated File. Do not modify. */

namespace Brimeto.Core.SupervisorDiagnostic
{
    // MetaEnumInternal
    internal enum OneWireBusStatusFlags : uint
    {
        /// <summary>
        /// AllOk = 0 means no fault. The other values are single bits, although the enum is not
        /// marked Flags.
        /// </summary>
        AllOk = 0,
        ErrorBusGrounded = 1,
        DriverIssue = 2
    }
}
