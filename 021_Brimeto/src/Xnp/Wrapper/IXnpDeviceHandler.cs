using System.Collections.Generic;
using Brimeto.Core.XnpProtocol;
using Brimeto.Types.Devices;

namespace Brimeto.Xnp.Wrapper
{
	/// <summary>
	/// Raised for each event frame received for this device.
	/// </summary>
	internal delegate void XnpFiEventHandler(object sender, FiHeader headFi, IEventData eventData);

	/// <summary>
	/// Is called when a new event is received while waiting for events.
	/// </summary>
	/// <param name="eventCount">Number of events received so far.</param>
	/// <param name="eventData">The received event data.</param>
	/// <param name="continueWaiting">Set to false to stop waiting for more events.</param>
	internal delegate void EventReceivedCallback(int eventCount, IEventData eventData, out bool continueWaiting);

	/// <summary>
	/// Decides whether a received event is accepted.
	/// </summary>
	internal delegate bool EventValidationDelegate(object sender, FiHeader headFi, IEventData eventData);

	/// <summary>
	/// The XnpDeviceHandler definition
	/// </summary>
	internal interface IXnpDeviceHandler
	{
		/// <summary>
		/// Gets the device name.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets the device actor type id.
		/// </summary>
		byte ActorType { get; }

		/// <summary>
		/// Gets the device address.
		/// </summary>
		ushort Address { get; }

		/// <summary>
		/// Gets the device serial number.
		/// </summary>
		uint SerialNumber { get; }

		#region Send
		/// <summary>
		/// Sends a request to the device. This method blocks as long as the device responds to the request.
		/// </summary>
		/// <param name="requestData">The request data to be sent to the device.</param>
		/// <param name="responseData">The response data received from the device.</param>
		IRequestInfo SendRequest<TResponse>(IRequestData requestData, out TResponse responseData) where TResponse : class, IResponseData;

		/// <summary>
		/// Sends a request to the device. This method blocks as long as the device responds to the request.
		/// </summary>
		/// <param name="handleId">The command handle used in the FiHeader.</param>
		/// <param name="requestData">The request data to be sent to the device.</param>
		/// <param name="responseData">The response data received from the device.</param>
		IRequestInfo SendRequest<TResponse>(byte handleId, IRequestData requestData, out TResponse responseData) where TResponse : class, IResponseData;

		/// <summary>
		/// Sends an event to the device.
		/// </summary>
		/// <param name="eventData">The event data to be sent to the device.</param>
		IRequestInfo SendEvent(IEventData eventData);

		/// <summary>
		/// Sends an event to the device.
		/// </summary>
		/// <param name="handleId">The command handle used in the FiHeader.</param>
		/// <param name="eventData">The event data to be sent to the device.</param>
		IRequestInfo SendEvent(byte handleId, IEventData eventData);
		#endregion

		#region WaitForEvent

		/// <summary>
		/// Waits for an event from the connected device. The method will block until the event is received or the timeout is elapsed.
		/// </summary>
		/// <param name="handleId">The commandHandle associated with the Event frame received from the device.</param>
		/// <param name="timeout">Timeout in ms. The method will return if the specified timeout has elapsed.</param>
		/// <param name="eventData">The event data that was received within the timeout period.</param>
		IRequestInfo WaitForEvent(byte handleId, int timeout, out IEventData eventData);



		/// <summary>
		/// Waits for an event from the connected device. The method will block until the event is received or the timeout is elapsed.
		/// </summary>
		/// <param name="handleId">The commandHandle associated with the Event frame received from the device.</param>
		/// <param name="count">Number of events to collect before returning.</param>
		/// <param name="timeout">Timeout in ms. The method will return if the specified timeout has elapsed.</param>
		/// <param name="eventData">The event data that was received within the timeout period.</param>
		IRequestInfo WaitForEvent(byte handleId, int count, int timeout, out IEventData eventData);



		/// <summary>
		/// Waits for an event from the connected device. The method will block until the event is received or the timeout is elapsed.
		/// </summary>
		/// <param name="handleId">The commandHandle associated with the Event frame received from the device.</param>
		/// <param name="count">Number of events to collect before returning.</param>		
		/// <param name="timeout">Timeout in ms. The method will return if the specified timeout has elapsed.</param>
		/// <param name="eventData">The event data that was received within the timeout period.</param>
		/// <param name="eventReceivedCallback">Is called when a new event is received. If the "continueWaiting" argument is set to false the method return. This way you can lower the timeout time to zero and abort manually on specific event</param>
		IRequestInfo WaitForEvent(byte handleId, int count, int timeout, out IEventData eventData, EventReceivedCallback eventReceivedCallback);

		#endregion

		/// <summary>
		/// Gives a new command handle so a request and the events that follow it can be matched.
		/// </summary>
		byte GetNextHandleId();

		#region SendRequestAndWaitForFiEvent

		/// <summary>
		/// Returns the event directly, so a failure status cannot be seen; use the out overload to
		/// check it.
		/// </summary>
		TEvent WaitForFiEvent<TEvent>(int timeout);

		/// <summary>
		/// Waits for an event of the type but keeps no data, only the status.
		/// </summary>
		IRequestInfo WaitForFiEventNoData<TEvent>(int timeout);

		IRequestInfo WaitForFiEvent<TEvent>(int timeout, out TEvent eventData);


		/// <summary>
		/// Sends a request and collects up to numEventsToReceive events that match commandHandle
		/// within timeoutMs; validateEvent can reject single events.
		/// </summary>
		IRequestInfo SendRequestAndWaitForFiEvent<TResponse, TEvent>(IRequestData requestData, byte commandHandle, int numEventsToReceive, int timeoutMs, EventValidationDelegate validateEvent, out TResponse responseData, out List<TEvent> receivedEvents)
			where TResponse : class, IResponseData
			where TEvent : DeviceEvent;

		/// <summary>
		/// Same as above with a command handle chosen by the method and no extra validation.
		/// </summary>
		IRequestInfo SendRequestAndWaitForFiEvent<TResponse, TEvent>(IRequestData requestData, int numEventsToReceive, int timeoutMs, out TResponse responseData, out List<TEvent> receivedEvents)
			where TResponse : class, IResponseData
			where TEvent : DeviceEvent;

		/// <summary>
		/// Single-event form: waits for exactly one matching event.
		/// </summary>
		IRequestInfo SendRequestAndWaitForFiEvent<TResponse, TEvent>(IRequestData requestData, int timeoutMs, out TResponse responseData, out TEvent receivedEvent)
			where TResponse : class, IResponseData
			where TEvent : DeviceEvent;

		#endregion

		/// <summary>
		/// Raised for every incoming event frame, apart from any WaitForEvent calls.
		/// </summary>
		event XnpFiEventHandler FiEvent;
	}
}
