/*
 * Address-level client operations: requests, events and per-device connection setup, with incoming
 * device frames raised through DeviceEvent.
 */
using Brimeto.Types.Devices;

namespace Brimeto.Xnp.Wrapper
{
	internal delegate void XnpDeviceEventHandler(uint deviceAddress, Core.XnpProtocol.FiHeader headFi, DeviceFuncBase funcData);

	internal interface IXnpClientInternal
	{
		/// <summary>
		/// The response comes back through the out parameter.
		/// </summary>
		IRequestInfo SendRequest(IRequestData requestData, int handle, uint deviceAddress, out IResponseData responseData);

		IRequestInfo SendEvent(IEventData eventData, int handle, uint deviceAddress);

		IRequestInfo SetupConnectionToDevice(uint deviceAddress);

		IRequestInfo RemoveConnectionToDevice(uint deviceAddress);

		event XnpDeviceEventHandler DeviceEvent;
	}
}
