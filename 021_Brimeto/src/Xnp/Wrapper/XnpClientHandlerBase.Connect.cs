using Brimeto.Core.Supervisor;

namespace Brimeto.Xnp.Wrapper
{
	/// <summary>
	/// The connect sequence that Connect and the automatic reconnect share once the link is up.
	/// </summary>
	internal abstract partial class XnpClientHandlerBase
	{
		/// <summary>
		/// Sets up the supervisor connection, registers this client, unlocks PIN/PUK and then the
		/// access level. The first failing step ends the sequence and its status is returned. A
		/// reconnect runs the same steps, since the supervisor forgets the client with the link.
		/// </summary>
		private IRequestInfo ConnectInternal(bool reconnect, AccessLevelCallback accessLevelCallback, PinPukCallback pinPukCallback)
		{
			SetupXnpConnection(SupervisorHandler.Address);
			ThrowIfCanceled();
			IRequestInfo requestInfo = RegisterClientToSupervisor(out RegisterClientToSupervisor2_Response _);
			if (!requestInfo.IsOk)
			{
				return requestInfo;
			}
			requestInfo = SupervisorHandler.UnlockPinPuk(pinPukCallback);
			ThrowIfCanceled();
			if (!requestInfo.IsOk)
			{
				return requestInfo;
			}
			return UnlockInstrumentInternal(accessLevelCallback);
		}
	}
}
