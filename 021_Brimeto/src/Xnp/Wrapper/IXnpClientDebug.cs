/*
 * Debug hooks for a client: the native link handle, raw send and receive callbacks from the
 * interop layer, trace file settings and a ping override.
 */
using Brimeto.Types.Devices;
using Brimeto.Xnp.XnpClient.Interop;

namespace Brimeto.Xnp.Wrapper
{
	internal interface IXnpClientDebug
	{
		System.IntPtr LinkHandle { get; }

		bool UseInfiniteTimeoutOnRequest { get; set; }

		void SetRawCallbacks(XnpClientApi.XnpRawReceiveCallback rawReceiveCallback, XnpClientApi.XnpRawSendCallback rawSendCallback);

		string ClientTrafficTraceFile { get; set; }

		bool AppendClientTrafficTrace { get; set; }

		string ClientTraceFile { get; set; }

		bool AppendClientTrace { get; set; }

		/// <summary>
		/// Sends an event to an explicit address.
		/// </summary>
		IRequestInfo SendDeviceEvent(IEventData eventData, int handle, uint toAddress);

		uint PingTime { get; set; }

		bool UsePingOverride { get; set; }
	}
}
