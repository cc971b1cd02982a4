using Brimeto.Core.Core;
using Brimeto.Core.Variables;

namespace Brimeto.Core.DeviceCommon
{
    /// <summary>
    /// Variable categories of the device-common variables, given as the variable categories they
    /// belong to: status and analog readings are operational status, the engineering
    /// configuration is factory configuration.
    /// </summary>
    internal enum DeviceCategory : ushort
    {
        Status = VariableCategory.OperationalStatus,
        Analog = VariableCategory.OperationalStatus,
        EngineeringConfig = VariableCategory.FactoryConfiguration
    }

    /// <summary>
    /// Enums of the device-common interface.
    /// </summary>
    internal static class Enums
    {
        /// <summary>
        /// Where a device-common variable is handled: the device driver is the device-common
        /// interface.
        /// </summary>
        internal enum eDestination : byte
        {
            DeviceDeviceDriver = InterfaceId.DeviceCommon
        }
    }
}
