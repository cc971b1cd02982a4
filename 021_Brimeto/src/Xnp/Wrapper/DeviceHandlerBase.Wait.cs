using Brimeto.Core.XnpProtocol;
using Brimeto.Types.Devices;
using Device = Brimeto.Types.Devices;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Brimeto.Xnp.Wrapper
{
    /// <summary>The event waiting of the device handler.</summary>
    internal abstract partial class DeviceHandlerBase
    {
        /// <summary>Wait for events sent with the given handle id.</summary>
        /// <param name="handleId">The handle id to wait for.</param>
        /// <param name="count">Defines how many events to wait for on the handle.</param>
        /// <param name="timeout">Maximum number of milliseconds to wait, -1 waits forever.</param>
        /// <param name="eventData">The last event data received on the handle.</param>
        /// <param name="eventReceivedCallback">Called for each new event; it can stop the wait.</param>
        /// <returns>A IRequestInfo object.</returns>
        public virtual IRequestInfo WaitForEvent(byte handleId, int count, int timeout, out IEventData eventData,
            EventReceivedCallback eventReceivedCallback)
        {
            eventData = null;
            try
            {
                // The handle stays reserved while waiting, so no other send takes it over.
                ReserveHandleId(handleId);
            }
            catch (Exception e)
            {
                return new RequestInfo(RequestStatus.Unknown, new GenericError(0x01, e.Message));
            }

            try
            {
                var watch = Stopwatch.StartNew();
                var seen = 0;
                while (true)
                {
                    var continueWaiting = true;
                    lock (_eventReceiverLookup)
                    {
                        // Events that came before the wait started were recorded by
                        // OnHandleDeviceEvent and count as well.
                        if (_eventReceiverLookup.TryGetValue(handleId, out var holder) && holder.Count > seen)
                        {
                            seen = holder.Count;
                            eventData = holder.Data;
                            if (eventReceivedCallback != null)
                            {
                                eventReceivedCallback(seen, eventData, out continueWaiting);
                            }

                            if (seen >= count || !continueWaiting)
                            {
                                _eventReceiverLookup.Remove(handleId);
                                return new RequestInfo(RequestStatus.Ok, null, handleId);
                            }
                        }
                    }

                    var remaining = timeout < 0 ? Timeout.Infinite : (int)Math.Max(0, timeout - watch.ElapsedMilliseconds);
                    if (!_receiveEvent.WaitOne(remaining) && remaining != Timeout.Infinite)
                    {
                        return new RequestInfo(RequestStatus.TransmissionError,
                            new GenericError(0x02, "Waiting for event timed out!"));
                    }
                }
            }
            finally
            {
                FreeHandleId(handleId);
            }
        }

        /// <summary>Sends a request and collects the events that pass validateEvent.</summary>
        /// <param name="requestData">The request data.</param>
        /// <param name="commandHandle">The handle id the request is sent with.</param>
        /// <param name="numEventsToReceive">Number of events to receive before returning.</param>
        /// <param name="timeoutMs">Timeout in ms for the entire operation.</param>
        /// <param name="validateEvent">Decides whether a received event is taken.</param>
        /// <param name="responseData">The received response if any.</param>
        /// <param name="receivedEvents">The events received while waiting.</param>
        /// <typeparam name="TResponse">The expected response type.</typeparam>
        /// <typeparam name="TEvent">The event to wait for.</typeparam>
        /// <returns>The request info of the request, or a timeout.</returns>
        public virtual IRequestInfo SendRequestAndWaitForFiEvent<TResponse, TEvent>(IRequestData requestData,
            byte commandHandle, int numEventsToReceive, int timeoutMs, EventValidationDelegate validateEvent,
            out TResponse responseData, out List<TEvent> receivedEvents)
            where TResponse : class, IResponseData
            where TEvent : Device.DeviceEvent
        {
            var watch = Stopwatch.StartNew();
            var events = new List<TEvent>();
            var allReceived = new ManualResetEvent(numEventsToReceive <= 0);
            XnpFiEventHandler collect = (sender, fi, data) =>
            {
                var received = data as TEvent;
                if (received == null || (byte)fi.CommandHandle != commandHandle ||
                    (validateEvent != null && !validateEvent(sender, fi, data)))
                {
                    return;
                }

                lock (events)
                {
                    if (events.Count < numEventsToReceive)
                    {
                        events.Add(received);
                    }

                    if (events.Count >= numEventsToReceive)
                    {
                        allReceived.Set();
                    }
                }
            };

            // Subscribed before sending, so events that follow the response at once are kept.
            FiEvent += collect;
            try
            {
                var requestInfo = SendRequest(commandHandle, requestData, out responseData);
                if (requestInfo.IsOk)
                {
                    var remaining = timeoutMs < 0 ? Timeout.Infinite : (int)Math.Max(0, timeoutMs - watch.ElapsedMilliseconds);
                    if (!allReceived.WaitOne(remaining))
                    {
                        requestInfo = new RequestInfo(RequestStatus.TransmissionError,
                            new GenericError(0x02, "Waiting for event timed out!"));
                    }
                }

                return requestInfo;
            }
            finally
            {
                FiEvent -= collect;
                lock (events)
                {
                    receivedEvents = new List<TEvent>(events);
                }
            }
        }
    }
}
