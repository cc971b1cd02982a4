/*
 * Describes a device as a tree keyed by int ids and names: a device has a type, a name and
 * interfaces, and each interface lists methods with request and response definitions plus events
 * with an event definition.
 */
namespace Brimeto.Types
{
    internal interface IDeviceDefinition
    {
        int DeviceType { get; }
        string DeviceName { get; }

        IInterfaceDefinition[] Interfaces { get; }
    }

    internal interface IInterfaceDefinition
    {
        int InterfaceId { get; }
        string InterfaceName { get; }

        IMethodDefinition[] InterfaceMethods { get; }
        IEventDefinition[] InterfaceEvents { get; }
    }

    internal interface IMethodDefinition
    {
        int MethodId { get; }
        string MethodName { get; }

        Brimeto.Types.Devices.DeviceFuncBase RequestDefinition { get; }
        Brimeto.Types.Devices.DeviceFuncBase ResponseDefinition { get; }
    }

    internal interface IEventDefinition
    {
        int EventId { get; }
        string EventName { get; }

        Brimeto.Types.Devices.DeviceEvent EventDefinition { get; }
    }
}
