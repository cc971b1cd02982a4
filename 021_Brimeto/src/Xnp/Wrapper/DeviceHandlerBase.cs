using Brimeto.Core.XnpProtocol;
using Brimeto.Types.Devices;
using Device = Brimeto.Types.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Brimeto.Xnp.Wrapper
{
    /// <summary>Base class for all drivers.</summary>
    internal abstract partial class DeviceHandlerBase : IXnpDeviceHandler
    {
        #region Protected fields

        ///<summary>The Xnp client (the module controlling the communications with the xnp-device).</summary>
        protected IXnpClientInternal _xnpClient;
        #endregion Protected fields

        /// <summary>
        /// Guarded by locking the instance itself in every wrapper method, since HandleId has no
        /// locking of its own.
        /// </summary>
        private readonly HandleId _handleId = new HandleId();

        private readonly AutoResetEvent _receiveEvent = new AutoResetEvent(false);
        /// <summary>
        /// Maps a command handle to the number of events seen for it and the last event data.
        /// Access is guarded by locking the dictionary itself.
        /// </summary>
        private readonly Dictionary<byte, EventHolder> _eventReceiverLookup = new Dictionary<byte, EventHolder>(255);

        #region Constructor and Initialize

        /// <summary>Default constructor</summary>
        protected DeviceHandlerBase()
        {
        }

        /// <summary>Create device handler</summary>
        /// <param name="xnpClient">The xnp client.</param>
        /// <param name="actorType">The actor type (see classes derived from XnpEndPoint).</param>
        /// <param name="address">The address of the device.</param>
        /// <param name="serialNumber">The serial number of the device.</param>
        /// <param name="name">The name of the device.</param>
        protected DeviceHandlerBase(IXnpClientInternal xnpClient, byte actorType, ushort address, uint serialNumber,
            string name)
        {
            Initialize(xnpClient, actorType, address, serialNumber, name);
        }

        /// <summary>Initialize the object.</summary>
        /// <param name="xnpClient">The xnp client.</param>
        /// <param name="actorType">Type of the actor.</param>
        /// <param name="address">The device address.</param>
        /// <param name="serialNumber">The device serial number.</param>
        /// <param name="name">The device name.</param>
        internal void Initialize(IXnpClientInternal xnpClient, byte actorType, ushort address, uint serialNumber,
            string name)
        {
            Name = name;
            ActorType = actorType;
            Address = address;
            SerialNumber = serialNumber;
            _xnpClient = xnpClient;

            // add to the device event handler for this specific device instance
            _xnpClient.DeviceEvent += new XnpDeviceEventHandler(OnHandleDeviceEvent);
        }

        #endregion Constructor and Initialize

        #region Public interface towards the layer above

        #region Device identification

        private string _name;

        /// <summary>Retrives the name of the xnp-device.</summary>
        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        private byte _actorType;

        /// <summary>Retrieves the actor type (see any of the classes derived from XnpEndPoint).</summary>
        public byte ActorType
        {
            get { return _actorType; }
            private set { _actorType = value; }
        }

        private ushort _address;

        /// <summary>Retrieves the address of the xnp-device.</summary>
        public ushort Address
        {
            get { return _address; }
            private set { _address = value; }
        }

        private uint _serialNumber;

        /// <summary>Retrieves the serial number of the xnp-device.</summary>
        public uint SerialNumber
        {
            get { return _serialNumber; }
            protected set { _serialNumber = value; }
        }

        #endregion Device identification

        #region Request and event sending

        /// <summary>Send request to the device and get response.</summary>
        /// <param name="requestData">The request data.</param>
        /// <param name="responseData">The response data.</param>
        /// <typeparam name="TResponse">Expected type for the responseData.</typeparam>
        /// <returns>A IRequestInfo object.</returns>
        public virtual IRequestInfo SendRequest<TResponse>(IRequestData requestData, out TResponse responseData)
            where TResponse : class, IResponseData
        {
            return SendRequest(GetNextHandleId(), requestData, out responseData);
        }

        /// <summary>Send request to the device and get response.</summary>
        /// <param name="handleId">Defines the handle id to use.</param>
        /// <param name="requestData">The request data.</param>
        /// <param name="responseData">The response data.</param>
        /// <typeparam name="TResponse">Expected type for the responseData.</typeparam>
        /// <returns>A IRequestInfo object.</returns>
        public virtual IRequestInfo SendRequest<TResponse>(byte handleId, IRequestData requestData, out TResponse responseData)
            where TResponse : class, IResponseData
        {
            IResponseData responseDataTmp;
            var requestInfo = SendRequest(handleId, requestData, out responseDataTmp);
            // If the response is not a TResponse, the cast gives null while the request status can
            // still be Ok. Callers must null-check the response as well as the status.
            responseData = responseDataTmp as TResponse;
            return requestInfo;
        }

        /// <summary>Send request to the device (No response data).</summary>
        /// <param name="eventData">The data to be sent.</param>
        /// <returns>A IRequestInfo object.</returns>
        public virtual IRequestInfo SendEvent(IEventData eventData)
        {
            return SendEvent(GetNextHandleId(), eventData);
        }

        /// <summary>Send request to the device (No response data).</summary>
        /// <param name="handleId">Defines the handle id to use.</param>
        /// <param name="eventData">The data to be sent.</param>
        /// <returns>A IRequestInfo object.</returns>
        public virtual IRequestInfo SendEvent(byte handleId, IEventData eventData)
        {
            IRequestInfo requestInfo;
            try
            {
                // lets make sure the eventhandler doesn't already use the handle id
                if (this.IsReserved(handleId))
                {
                    requestInfo = new RequestInfo(
                        RequestStatus.Unknown,
                        new GenericError(0x01, "Trying to send event with a reserved handle!"));
                }
                else
                {
                    // Drops any counts and data recorded from earlier traffic on this handle id.
                    // Ids wrap every 256 handouts, so an entry left from an earlier message would
                    // otherwise be credited to this new one.
                    lock (_eventReceiverLookup)
                    {
                        // Remove on a missing key already returns false, so this check only avoids
                        // the call and changes no result.
                        if (_eventReceiverLookup.ContainsKey(handleId))
                        {
                            _eventReceiverLookup.Remove(handleId);
                        }
                    }

                    requestInfo = _xnpClient.SendEvent(eventData, handleId, Address);
                }
            }
            catch (Exception e)
            {
                requestInfo = new RequestInfo(RequestStatus.TransmissionError,
                    new GenericError(0x01, e.Message));
            }

            return requestInfo;
        }

        /// <summary>Wait for an event.</summary>
        /// <param name="handleId">The handle id to wait for.</param>
        /// <param name="timeout">Maximum number of milliseconds to wait.</param>
        /// <param name="eventData">The event data received.</param>
        /// <returns>A IRequestInfo object.</returns>
        public virtual IRequestInfo WaitForEvent(byte handleId, int timeout, out IEventData eventData)
        {
            return WaitForEvent(handleId, 1, timeout, out eventData, null);
        }

        /// <summary>Wait for an event.</summary>
        /// <param name="handleId">The handle id to wait for.</param>
        /// <param name="count">Defines how many times to wait for the same event.</param>
        /// <param name="timeout">Maximum number of milliseconds to wait.</param>
        /// <param name="eventData">The event data received.</param>
        /// <returns>A IRequestInfo object.</returns>
        public virtual IRequestInfo WaitForEvent(byte handleId, int count, int timeout, out IEventData eventData)
        {
            return WaitForEvent(handleId, count, timeout, out eventData, null);
        }
        #endregion Request and event sending

        #region Event waiting

        /// <summary>Gets the next handle id that is not reserved.</summary>
        /// <returns>Returns the next non reserved ID.</returns>
        public virtual byte GetNextHandleId()
        {
            lock (_handleId)
            {
                return _handleId.GetNext();
            }
        }

        /// <summary>
        /// Wait for firmware events of type TEvent
        /// </summary>
        /// <param name="timeout">The timeout in ms</param>
        /// <typeparam name="TEvent">Indicate the event wanted.</typeparam>
        /// <returns>The data of the event.</returns>
        public virtual TEvent WaitForFiEvent<TEvent>(int timeout)
        {
            var triggerEvent = new AutoResetEvent(false);
            var eventData = default(TEvent);
            var wakeup = new XnpFiEventHandler((sender, fi, data) =>
            {
                // Only an exact runtime type match wakes the waiter. A subclass of TEvent is
                // ignored. A null data would throw inside the event raise.
                if (data.GetType() == typeof(TEvent))
                {
                    eventData = (TEvent)(object)data;
                    triggerEvent.Set();
                }
            });

            FiEvent += wakeup;
            SafeWaitHandlerWaitOne(triggerEvent, timeout);
            // Unsubscribing right after the wait keeps the handler from firing on later events. An
            // event raised in between can still change eventData after the wait ends.
            FiEvent -= wakeup;
            // On timeout this returns default(TEvent), so a timeout cannot be told apart from a
            // received default value.
            return eventData;
        }

        /// <summary>
        /// Wait for events of type TEvent with no data
        /// </summary>
        /// <param name="timeout">The timeout in ms</param>
        /// <typeparam name="TEvent">The event wanted.</typeparam>
        /// <returns>A IRequestInfo object.</returns>
        public virtual IRequestInfo WaitForFiEventNoData<TEvent>(int timeout)
        {
            var triggerEvent = new AutoResetEvent(false);
            var resultInfo = new RequestInfo(RequestStatus.Ok);
            var wakeup = new XnpFiEventHandler((sender, fi, data) =>
            {
                if (data.GetType() == typeof(TEvent))
                {
                    // On success the result carries the handle of the event that matched, narrowed
                    // to a byte.
                    resultInfo = new RequestInfo(RequestStatus.Ok, null, (byte)fi.CommandHandle);
                    triggerEvent.Set();
                }
            });

            FiEvent += wakeup;
            var requestInfo = SafeWaitHandlerWaitOne(triggerEvent, timeout);
            FiEvent -= wakeup;

            // Status is Ok either because the event arrived or because resultInfo was never
            // replaced. Both cases lead to the same Ok result.
            if (requestInfo.IsOk) return resultInfo;

            return requestInfo;
        }

        /// <summary>
        /// Wait for firmware events of type TEvent
        /// </summary>
        /// <param name="timeout">The timeout in ms</param>
        /// <param name="eventData">The event data.</param>
        /// <typeparam name="TEvent">Indicate the event wanted.</typeparam>
        /// <returns>A IRequestInfo object.</returns>
        public virtual IRequestInfo WaitForFiEvent<TEvent>(int timeout, out TEvent eventData)
        {
            AutoResetEvent triggerEvent = new AutoResetEvent(false);
            // Register a handler for the type of event.
            IRequestInfo result = new RequestInfo(RequestStatus.Ok);
            var resultData = default(TEvent);
            XnpFiEventHandler wakeup = (sender, fi, data) =>
            {
                if (data.GetType() == typeof(TEvent))
                {
                    result = new RequestInfo(RequestStatus.Ok, null, (byte)fi.CommandHandle);
                    // This is a direct cast from IEventData. TEvent must be a type that can be
                    // cast from the interface, or the handler throws on the event thread.
                    resultData = (TEvent)data;
                    triggerEvent.Set();
                }
            };

            FiEvent += wakeup;

            // Wait for triggered of timeout
            var waitResult = SafeWaitHandlerWaitOne(triggerEvent, timeout);
            // A timeout replaces any Ok result, but an event that set resultData just before the
            // timeout still comes back as eventData.
            if (!waitResult.IsOk)
            {
                result = waitResult;
            }

            // Remove the temp event
            FiEvent -= wakeup;

            eventData = resultData;
            return result;
        }

        #endregion Event waiting
        /// <summary>Sends a request containing the <see cref="Brimeto.Types.Devices.IRequestData"/> and waits for the event <see cref="Brimeto.Types.Devices.DeviceEvent"/> before returning.</summary>
        /// <param name="requestData">The request data.</param>
        /// <param name="numEventsToReceive">Number of events to receive before returning.</param>
        /// <param name="timeoutMs">Timeout in ms for the entire operation.</param>
        /// <param name="responseData">The received response if any. If no response was received it will be <code>null</code>.</param>
        /// <param name="receivedEvents">The list of events received while waiting. If the returned <see cref="Brimeto.Core.XnpProtocol.RequestStatus"/> does not equal to <code>Ok</code> regarding this list it can only contain partly received data and no guarantees for the list being valid can be made. On successful request the list will contain the requested number of events.</param>
        /// <typeparam name="TResponse">The expected response type.</typeparam>
        /// <typeparam name="TEvent">The event to wait for.</typeparam>
        /// <returns>The <see cref="Brimeto.Core.XnpProtocol.RequestStatus"/>.</returns>
        public virtual IRequestInfo SendRequestAndWaitForFiEvent<TResponse, TEvent>(IRequestData requestData,
            int numEventsToReceive, int timeoutMs, out TResponse responseData, out List<TEvent> receivedEvents)
            where TResponse : class, IResponseData
            where TEvent : Device.DeviceEvent
        {
            // A new id is taken before sending, so the check ties events to this request through
            // their command handle as well as their type. The id is a byte, so a handle repeated
            // after 256 sends could still match a late event.
            var commandHandle = GetNextHandleId();
            EventValidationDelegate validateEvent =
                ((sender, fi, data) => data.GetType() == typeof(TEvent) && fi.CommandHandle == commandHandle);

            return SendRequestAndWaitForFiEvent(requestData, commandHandle, numEventsToReceive, timeoutMs, validateEvent,
                out responseData, out receivedEvents);
        }

        /// <summary>Sends a request containing the <see cref="Brimeto.Types.Devices.IRequestData"/> and waits for the event <see cref="Brimeto.Types.Devices.DeviceEvent"/> before returning.</summary>
        /// <param name="requestData">The request data.</param>
        /// <param name="timeoutMs">Timeout in ms for the entire operation.</param>
        /// <param name="responseData">The received response if any. If no response was received it will be <code>null</code>.</param>
        /// <param name="receivedEvent">The event that was received by this method. If the returned <see cref="Brimeto.Core.XnpProtocol.RequestStatus"/> does not equal to <code>Ok</code> regarding this list it can only contain partly received data and no guarantees for the list being valid can be made. On successful request the list will contain the requested number of events.</param>
        /// <typeparam name="TResponse">The expected response type.</typeparam>
        /// <typeparam name="TEvent">The event to wait for.</typeparam>
        /// <returns>The <see cref="Brimeto.Core.XnpProtocol.RequestStatus"/>.</returns>
        public virtual IRequestInfo SendRequestAndWaitForFiEvent<TResponse, TEvent>(IRequestData requestData, int timeoutMs, out TResponse responseData, out TEvent receivedEvent)
            where TResponse : class, IResponseData
            where TEvent : Device.DeviceEvent
        {
            var commandHandle = GetNextHandleId();
            EventValidationDelegate validateEvent =
                ((sender, fi, data) => data.GetType() == typeof(TEvent) && fi.CommandHandle == commandHandle);

            List<TEvent> receivedEvents;
            var requestStatus = SendRequestAndWaitForFiEvent(requestData, commandHandle, 1, timeoutMs, validateEvent, out responseData, out receivedEvents);

            // The first received event is used only when the status is Ok. In every other case,
            // and when the list is null or empty, the event is default.
            if (requestStatus.IsOk && receivedEvents != null && receivedEvents.Count >= 1)
                receivedEvent = receivedEvents[0];
            else
                receivedEvent = default(TEvent);

            return requestStatus;
        }

        /// <summary>The <see cref="Brimeto.Types.Devices.IEventData"/> event.</summary>
        public event XnpFiEventHandler FiEvent;
        #endregion Public interface towards the layer above

        #region Private helpers

        ///<summary>Wait for an event triggering.</summary>
        ///<param name="handle">An event handle.</param>
        ///<param name="timeout">Defines the maximum time to wait.</param>
        ///<returns>Returns an ok request info if the event was triggered, otherwise a timed out request info.</returns>
        private static IRequestInfo SafeWaitHandlerWaitOne(EventWaitHandle handle, int timeout)
        {
            var requestInfo = new RequestInfo(RequestStatus.Ok);
            // Make sure the handle is reset.
            handle.Reset();
            // A timeout of -1 (Timeout.Infinite) waits forever. A timeout of 0 only polls, and
            // because of the reset above it always times out.
            if (!handle.WaitOne(timeout, false))
            {
                requestInfo = new RequestInfo(RequestStatus.TransmissionError,
                    new GenericError(0x02, "Waiting for event timed out!"));
            }
            return requestInfo;
        }

        private IRequestInfo SendRequest(byte handleId, IRequestData requestData, out IResponseData responseData)
        {
            responseData = null;

            IRequestInfo requestInfo;
            try
            {
                // lets make sure the eventhandler doesn't already use the handle id
                if (this.IsReserved(handleId))
                {
                    requestInfo = new RequestInfo(RequestStatus.Unknown,
                        new GenericError(0x01, "Trying to send request with a reserved handle!"));
                }
                else
                {
                    lock (_eventReceiverLookup)
                    {
                        // Clears old counts for the reused handle id before sending, for the same
                        // reason as in SendEvent.
                        if (_eventReceiverLookup.ContainsKey(handleId))
                        {
                            _eventReceiverLookup.Remove(handleId);
                        }
                    }

                    // Any exception from the client, including one thrown partway through a send,
                    // is turned into a TransmissionError status. Whatever responseData the client
                    // had set is kept.
                    requestInfo = _xnpClient.SendRequest(requestData, handleId, Address, out responseData);
                }
            }
            catch (Exception e)
            {
                requestInfo = new RequestInfo(RequestStatus.TransmissionError,
                    new GenericError(0x01, e.Message));
            }

            return requestInfo;
        }

        /// <summary>Handles a device event addressed to this device.</summary>
        /// <param name="deviceAddress">The device address.</param>
        /// <param name="headFi">The FI header.</param>
        /// <param name="funcData">The function data.</param>
        protected virtual void OnHandleDeviceEvent(uint deviceAddress, FiHeader headFi, DeviceFuncBase funcData)
        {
            // Every handler registered on the shared client sees all device events, so events for
            // other addresses are dropped here before anything is recorded.
            if (deviceAddress != Address) return;

            lock (_eventReceiverLookup)
            {
                // Data that is not IEventData is still counted, with null as its data. It wakes
                // the receive event but is not passed to FiEvent subscribers.
                var eventResult = funcData as IEventData;

                // The header handle is narrowed to a byte to match the keys used by sends. Any
                // higher bits are dropped, so two handles that differ only above the low byte
                // share one entry.
                var handle = (byte)headFi.CommandHandle;

                // Repeated events on the same handle add to the count and keep only the newest
                // data. Earlier payloads for that handle are overwritten.
                if (_eventReceiverLookup.ContainsKey(handle))
                {
                    var holder = _eventReceiverLookup[handle];
                    holder.Count++;
                    holder.Data = eventResult;
                }
                else
                {
                    var holder = new EventHolder()
                    {
                        Handle = handle,
                        Count = 1,
                        Data = eventResult,
                    };

                    _eventReceiverLookup[handle] = holder;
                }

                // Notify the waiting thread always.
                _receiveEvent.Set();

                // FiEvent subscribers run while the lookup lock is held. A subscriber that sends
                // on this handler from another thread and waits for it can deadlock.
                if (FiEvent != null && funcData is IEventData)
                {
                    FiEvent(this, headFi, funcData as IEventData);
                }
            }
        }

        private void ReserveHandleId(byte handleId)
        {
            lock (_handleId)
            {
                if (!_handleId.ReserveHandleId(handleId))
                {
                    throw new Exception("Failed to reserve handle id");
                }
            }
        }

        private void FreeHandleId(byte handleId)
        {
            lock (_handleId)
            {
                if (!_handleId.FreeHandleId(handleId))
                {
                    throw new Exception("Failed to free handle id");
                }
            }
        }

        private bool IsReserved(byte handleId)
        {
            lock (_handleId)
            {
                return _handleId.HandleIdIsReserved(handleId);
            }
        }
        #endregion Private helpers

        #region Inner classes

        internal class HandleId
        {
            private byte _index;

            private const byte MaxHandlesToReserve = 1;
            private readonly List<byte> _reservedHandleId = new List<byte>();

            public HandleId()
            {
            }

            /// <summary>
            /// Returns the next id after the last one handed out, skipping reserved ids. The byte
            /// index wraps from 255 to 0, so 0 is handed out after 255 and ids repeat every 256
            /// calls when nothing is reserved. If all 256 values were reserved this would loop
            /// forever, but the reservation limit keeps at most one reserved.
            /// </summary>
            public byte GetNext()
            {
                // Increment our index until it isn't a reserved handle id
                do
                {
                    _index++;
                } while (_reservedHandleId.Contains(_index));

                return _index;
            }

            public bool ReserveHandleId(byte handleId)
            {
                var count = _reservedHandleId.Count;
                // Only one id may be held at a time; a second reservation throws instead of
                // returning false, even when the same id is already reserved. The loop body always
                // throws, so it never runs more than once.
                while (count >= MaxHandlesToReserve)
                {
                    throw new Exception(string.Format("Trying to reserve more handle id:s than the allowed {0}", MaxHandlesToReserve));
                }
                if (!_reservedHandleId.Contains(handleId))
                {
                    _reservedHandleId.Add(handleId);
                }
                // Returns true when the id ends up reserved, including when it was already
                // reserved and the count was still under the limit.
                return _reservedHandleId.Contains(handleId);
            }

            public bool FreeHandleId(byte handleId)
            {
                // Remove drops only the first match, so this loop clears every copy. Freeing an id
                // that was never reserved still returns true.
                while (_reservedHandleId.Contains(handleId))
                {
                    _reservedHandleId.Remove(handleId);
                }

                return !_reservedHandleId.Contains(handleId);
            }

            public bool HandleIdIsReserved(byte handleId)
            {
                return _reservedHandleId.Contains(handleId);
            }

        }

        internal class EventHolder
        {
            public int Count { get; set; }

            public IEventData Data { get; set; }

            public byte Handle { get; set; }
        }
        #endregion Inner classes
    }
}
