using Brimeto.Core.CommonTypes;
using Brimeto.Core.Supervisor;
using Brimeto.Types.Devices;

namespace Brimeto.Xnp.Wrapper
{
	/// <summary>
	/// Raised for network events from the supervisor.
	/// </summary>
	internal delegate void XnpNetworkEventHandler(object sender, Network_Event networkEvent);

	internal delegate void XnpServerEventHandler(object sender, Server_Event serverEvent);

	/// <summary>
	/// Raised when the supervisor reports a state change, for example after SetState.
	/// </summary>
	internal delegate void XnpStateChangeEventHandler(object sender, StateChange_Event stateChangeEvent);

	internal delegate void XnpSessionEventHandler(object sender, Session_Event sessionEvent);

	/// <summary>
	/// Raised when a device attached to the supervisor changes state.
	/// </summary>
	internal delegate void XnpDeviceStateChangeEventHandler(object sender, DeviceStateChange_Event deviceStateChangeEvent);

	/// <summary>
	/// The SupervisorHandler definition
	/// </summary>
	internal interface IXnpSupervisorDeviceHandler : IXnpDeviceHandler
	{
		/// <summary>
		/// Supervisor notifications, each raised on its own event with a typed payload.
		/// </summary>
		event XnpNetworkEventHandler NetworkEvent;
		event XnpServerEventHandler ServerEvent;
		event XnpStateChangeEventHandler StateChangeEvent;
		event XnpSessionEventHandler SessionEvent;
		event XnpDeviceStateChangeEventHandler DeviceStateChangeEvent;

		#region Device Info functions
		/// <summary>
		/// Returns the device info response for the supervisor.
		/// </summary>
		IRequestInfo GetDeviceInfo(out GetDeviceInfo_Response responseData);

		IRequestInfo GetClientInfo(out GetClientInfo_Response responseData);
		#endregion

		#region Registration of Xnp functions
		/// <summary> Register client to device. </summary>
		/// <typeparam name="TDeviceHandler"></typeparam>
		/// <param name="deviceActorType">Type of the device actor.</param>
		/// <param name="deviceAddress">The device address.</param>
		/// <param name="deviceSerialNumber">The device serialnumber.</param>
		/// <param name="deviceHandler">Out parameter, the DeviceHandle</param>
		IRequestInfo RegisterClientToDevice<TDeviceHandler>(byte deviceActorType, ushort deviceAddress, uint deviceSerialNumber, out TDeviceHandler deviceHandler) where TDeviceHandler : class, IXnpDeviceHandler, new();

		/// <summary> Register client to device. </summary>
		/// <param name="deviceActorType">Type of the device actor.</param>
		/// <param name="deviceAddress">The device address.</param>
		/// <param name="deviceSerialNumber">The device serialnumber.</param>
		/// <param name="deviceHandler">Out parameter, the DeviceHandle</param>
		IRequestInfo RegisterClientToDevice(byte deviceActorType, ushort deviceAddress, uint deviceSerialNumber, out IXnpDeviceHandler deviceHandler);

		/// <summary> Unregister client from device. </summary>
		/// <param name="deviceHandler">The device handler.</param>
		IRequestInfo UnregisterClientFromDevice(IXnpDeviceHandler deviceHandler);
		#endregion

		#region Supervisor Functions

		/// <summary> Set state</summary>
		/// <param name="stateId">The state id to set.</param>
		IRequestInfo SetState(StateId stateId);

		/// <summary> Set state</summary>
		/// <param name="stateId">The state id to set.</param>
		IRequestInfo SetState(StateId stateId, int millisecondsTimeout);

		/// <summary> Get current state</summary>
		/// <param name="stateId">out Current state id</param>
		IRequestInfo GetState(out StateId stateId);

		/// <summary> Get current state</summary>
		/// <param name="stateId">out Current state id</param>
		IRequestInfo GetState(out StateId stateId, int millisecondsTimeout);

		/// <param name="accessLevel">The access level.</param>
		/// <param name="code">out code.</param>
		IRequestInfo GetUnlockAccessCode(InstrumentAccessLevel accessLevel, out uint code);

		/// <param name="accessLevel">The access level.</param>
		/// <param name="key">The key.</param>
		IRequestInfo UnlockAccessLevel(InstrumentAccessLevel accessLevel, uint key);

		/// <summary>
		/// Asks the supervisor to end a session; the request can fail, so check the result.
		/// </summary>
		IRequestInfo TryTerminateSession(uint sessionId);

		IRequestInfo GetSessionInfo(out SessionInfo sessionInfo);

		/// <summary> Unlock user pin and puk.  </summary>
		IRequestInfo UnlockPinPuk(PinPukCallback pinPukCallback);

		/// <summary>
		/// Returns false with a message when the main operational summary shows a problem.
		/// </summary>
		bool CheckMainOperationalSummary(out string errorMessage);
		#endregion
	}
}
