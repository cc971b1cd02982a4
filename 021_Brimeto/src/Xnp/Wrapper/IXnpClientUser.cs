/*
 * Device and subscription management on top of the base client. Devices are added or removed by
 * type, optionally with a serial number, and added devices can be handed back as handlers.
 */
using Brimeto.Core.Supervisor;

namespace Brimeto.Xnp.Wrapper
{
	internal interface IXnpClientUser : IXnpClientBase
	{
		#region Methods
		/// <summary>
		/// Returns the DeviceHandle of a device 
		/// </summary>
		IXnpDeviceHandler GetDeviceHandler(byte deviceType, uint serialNumber);

		/// <summary>
		/// Overloads without serialNumber identify the device by type alone.
		/// </summary>
		IRequestInfo AddDevice(byte deviceType);

		IRequestInfo AddDevice(byte deviceType, uint serialNumber);

		IRequestInfo AddDevice(byte deviceType, out IXnpDeviceHandler deviceHandler);

		IRequestInfo AddDevice(byte deviceType, uint serialNumber, out IXnpDeviceHandler deviceHandler);

		IRequestInfo RemoveDevice(byte deviceType);

		IRequestInfo RemoveDevice(byte deviceType, uint serialNumber);

		IRequestInfo AddSubscriptions(SubscriptionFlag subscriptions);

		IRequestInfo RemoveSubscriptions(SubscriptionFlag subscriptions);

		#endregion
	}

}
