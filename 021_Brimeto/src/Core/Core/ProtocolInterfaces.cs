using Brimeto.Core.Core;
using Brimeto.Types;

// The interfaces whose requests, responses and events this assembly holds. DeviceSetupHelper
// registers an assembly's functions by these attributes when the connection loads it, and the
// client looks up a received message there by interface and message id.
[assembly: ProtocolInterface(nameof(InterfaceId.Supervisor), (int)InterfaceId.Supervisor)]
[assembly: ProtocolInterface(nameof(InterfaceId.SupervisorManagement), (int)InterfaceId.SupervisorManagement)]
[assembly: ProtocolInterface(nameof(InterfaceId.InstrumentConnect), (int)InterfaceId.InstrumentConnect)]
[assembly: ProtocolInterface(nameof(InterfaceId.WirelessNetworking), (int)InterfaceId.WirelessNetworking)]
[assembly: ProtocolInterface(nameof(InterfaceId.FileTransfer), (int)InterfaceId.FileTransfer)]
[assembly: ProtocolInterface(nameof(InterfaceId.Battery), (int)InterfaceId.Battery)]
[assembly: ProtocolInterface(nameof(InterfaceId.Variables), (int)InterfaceId.Variables)]
