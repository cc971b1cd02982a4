using System;
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Supervisor;

namespace Brimeto.Xnp.Wrapper
{
	/// <summary>
	/// Raised with the new connection info whenever the connection state changes.
	/// </summary>
	internal delegate void XnpConnectionEventHandler(object sender, XnpConnectionInfo info);

	/// <summary>
	/// Definition of XnpClient
	/// </summary>
	internal interface IXnpClientBase : IDisposable
	{
		/// <summary>
		/// Gets the application Name
		/// </summary>
		string Name { get; }
		
		/// <summary>
		/// Gets the application address
		/// </summary>
		ushort Address { get; }

		/// <summary>
		/// Returns XNP connected to the Supervisor or not.
		/// </summary>
		bool IsConnected { get; }

		/// <summary>
		/// Gets the current <see cref="XnpConnectionState"/>.
		/// </summary>
		XnpConnectionState ConnectionState { get; }

		/// <summary>
		/// Gets the <see cref="IXnpSupervisorDeviceHandler"/> for the connection.
		/// </summary>
		IXnpSupervisorDeviceHandler SupervisorHandler { get; }

		/// <summary>
		/// Obsolete: without a PinPukCallback no PIN or PUK can be given if the instrument asks for
		/// one.
		/// </summary>
		[System.Obsolete("Method is deprecated, please use connect methods with PinPukCallback instead.")]
		IRequestInfo Connect(XnpLinkInfo linkInfo);

		IRequestInfo Connect(XnpLinkInfo linkInfo, PinPukCallback pinPukCallback);

		/// <summary>
		/// Callbacks supply the access level key and the PIN or PUK on demand while connecting.
		/// </summary>
		IRequestInfo Connect(XnpLinkInfo linkInfo, Wrapper.AccessLevelCallback accessLevelCallback, PinPukCallback pinPukCallback);

		/// <summary>
		/// Stops a connect that is still in progress.
		/// </summary>
		IRequestInfo CancelConnect();
		
		IRequestInfo Disconnect();

		/// <summary>
		/// Returns false when the protocol with this tag and number could not be loaded.
		/// </summary>
		bool LoadProtocol(string versionTag, int versionNumber);

		/// <summary>
		/// Event will be called when Xnp connection state has changed
		/// </summary>
		event XnpConnectionEventHandler ConnectionEvent;
	}
}
