using Brimeto.Xnp.XnpClient.Interop;

namespace Brimeto.Xnp.Wrapper
{
	/// <summary>
	/// Callback that dumps each xnp start and stop (sent/recevied) in buffer.
	/// </summary>
	/// <param name="bufferLength"> length of the xnp buffer</param>
	/// <param name="xnpBuffer"> the xnp buffer.</param>
	internal delegate void XnpTrafficCallback(int bufferLength, byte[] xnpBuffer);

	/// <summary>
	/// Hooks for watching raw traffic and native tracing.
	/// </summary>
	internal interface IXnpTraffic
	{
		void SetTrafficCallback(XnpTrafficCallback cb);

		/// <summary>
		/// The native side asks this callback whether tracing is on.
		/// </summary>
		void SetIsTraceActiveCallback(XnpClientApi.XnpClientIsTraceActiveCallback cb);

		void SetTraceEventCallback(XnpClientApi.XnpClientTraceEventCallback cb);
	}
}
