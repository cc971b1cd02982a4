namespace Brimeto.Types.Devices
{
	/// <summary>
	/// Provides the device definitions of a protocol.
	/// </summary>
	internal interface IProtocolDefinition
	{
		/// <summary>
		/// Each entry describes one device the protocol defines.
		/// </summary>
		DeviceDefinition[] ProtocolDevices { get; }
	}
}
