/*
 * Runs a user-level client session. On connect or reconnect it sends a prepare request with the
 * stored subscriptions and device reservations through the supervisor handler, waits for the
 * completion event, and then creates or refreshes one handler per reported device. A device can be
 * reserved before connecting, which only queues it for the next prepare, or while connected, which
 * registers it at once. Subscription changes are always recorded locally but are sent to the
 * supervisor only while connected. Device lookups share a matcher that treats serial number 0 as
 * any serial of the given type.
 */
namespace Brimeto.Xnp.Wrapper
{
    using Brimeto.Core;
    using Brimeto.Core.CommonTypes;
    using Brimeto.Core.InstrumentConnect;
    using Brimeto.Core.Supervisor;
    using Brimeto.Core.XnpProtocol;
    using Brimeto.Types;
    using Brimeto.Types.Devices;
    using Brimeto.Xnp.Wrapper.Reflection;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// This class uses the XnpClientHandlerBase as the base class.  It provides functionality based on a traditional instrument driver.
    /// </summary>
    internal partial class XnpClientHandlerUser : XnpClientHandlerBase, IXnpClientUser
    {
        #region Constructors

        /// <summary>
        /// Starts the session with DefaultSubscriptions, so these flags go out in the first prepare
        /// request unless changed before connecting.
        /// </summary>
        public XnpClientHandlerUser(string clientName, uint sessionTimeout)
            : this(clientName, sessionTimeout, DefaultSubscriptions)
        {

        }

        public XnpClientHandlerUser(string clientName, uint sessionTimeout, SubscriptionFlag initialSubscriptions)
            : base(clientName)
        {
            this.m_sessionTimeout = sessionTimeout;
            this.m_subscriptions = initialSubscriptions;

            // Marks the client as user level, set after the base has been built with the client
            // name.
            this.AccessLevel = InstrumentAccessLevel.User;
        }

        /// <summary>
        /// Runs only when Dispose was not called, and passes false so the shared dispose path knows
        /// it runs from the finalizer.
        /// </summary>
        ~XnpClientHandlerUser()
        {
            Dispose(false);
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// Carries out the whole connect handshake and returns the status of its last step. That is
        /// the send result if the request or event checks fail, or the result of the most recent
        /// device connection setup. A fresh handle id is drawn for each call, so a reconnect never
        /// reuses the id of an earlier prepare.
        /// </summary>
        private IRequestInfo Prepare()
        {
            byte deviceHandlerId = this.SupervisorHandler.GetNextHandleId();
            // Sends the current m_subscriptions and m_reservations, so flags or devices added
            // while disconnected take effect here.
            Prepare_Request prepareRequest = new Prepare_Request(
                 new TStringA(this.Name),
                 (TU32)(uint)this.m_subscriptions,
                 StateId.Run,
                 this.m_sessionTimeout,
                 this.m_reservations);

            // Send Prepare Request to connect.
            Prepare_Response prepareResponse;
            IRequestInfo requestInfo = ((IXnpDeviceHandler)this.SupervisorHandler).SendRequest(
               deviceHandlerId, prepareRequest, out prepareResponse);

            // If sending fails, device processing is skipped and the send status is returned
            // unchanged.
            if (requestInfo.IsOk)
            {
                // Wait for the prepare complete event.
                IEventData eventData;
                ((IXnpDeviceHandler)this.SupervisorHandler).WaitForEvent(deviceHandlerId, 45000, out eventData);

                // Convert event to specified type.
                PrepareComplete_Event prepareCompleteEvent = eventData as PrepareComplete_Event;
                // Catches both a missing event and an event of another type, because the 'as' cast
                // yields null in either case.
                if (prepareCompleteEvent == null)
                {
                    return new RequestInfo(RequestStatus.ProtocolError, new GenericError(0, "Event type is incorrect."));
                }

                if (prepareCompleteEvent.CurrentState != StateId.Run)
                {
                    return new RequestInfo(
                        RequestStatus.ProtocolError,
                        new GenericError(
                        0,
                        string.Format(
                        "Current state {0} does not equal desired state {1}",
                        prepareCompleteEvent.CurrentState,
                        StateId.Run)));
                }

                // Compares the echoed client id with this client's name, so a completion event
                // meant for another client is rejected.
                if (!string.Equals((string)prepareCompleteEvent.ClientId, this.Name))
                {
                    return new RequestInfo(
                        RequestStatus.ProtocolError,
                        new GenericError(0, string.Format("Client ID in prepare response '{0}' does not equal client ID in request '{1}'", prepareCompleteEvent.ClientId, this.Name)));
                }

                // Save the devices that connected
                DeviceHandlerInfo[] devices = prepareCompleteEvent.Devices;
                // Holds the handler list lock for the whole loop, so lookups and additions for all
                // reported devices happen as one step.
                lock (this.m_genericDeviceHandlerList)
                {
                    for (int index = 0; index < devices.Length; index++)
                    {
                        DeviceHandlerInfo device = devices[index];

                        // Skips a reported device whose state is 0 or whose address is 0 and goes
                        // on with the rest; it gets no handler.
                        if ((device.CurrentState == 0) || (device.DeviceHandlerAddress.Value == 0))
                        {
                            Console.WriteLine("Device handler address was invalid in response from prepare");
                            continue;
                        }

                        DeviceMatchType deviceMatch = new DeviceMatchType(device.DeviceHandlerInstance.Type, device.DeviceHandlerInstance.Serial);
                        // Finds an existing handler by type and serial. This lets a device
                        // reported again after a reconnect reuse its handler instead of getting a
                        // duplicate.
                        Int32 deviceHandlerIndex = this.m_genericDeviceHandlerList.FindIndex(deviceMatch.IsMatchingDevice);

                        if (deviceHandlerIndex >= 0)
                        {
                            GenericDeviceHandler handler = this.m_genericDeviceHandlerList[deviceHandlerIndex];

                            // Re-initializes only when the address has moved, keeping the name the
                            // handler already had.
                            if (handler.Address != device.DeviceHandlerAddress.Value)
                            {
                                // update with new address
                                handler.Initialize(this, (byte)device.DeviceHandlerInstance.Type, (ushort)device.DeviceHandlerAddress.Value, (uint)device.DeviceHandlerInstance.Serial, handler.Name);
                            }

                            requestInfo = this.SetupConnectionToDevice(this.m_genericDeviceHandlerList[deviceHandlerIndex].Address);
                        }
                        else
                        {
                            GenericDeviceHandler handler = new GenericDeviceHandler();
                            // Takes its display name from the device type, with "Unknown" used
                            // when no name is found.
                            string deviceName = DeviceSetupHelper.GetDeviceName((byte)device.DeviceHandlerInstance.Type);
                            if (string.IsNullOrEmpty(deviceName))
                            {
                                deviceName = "Unknown";
                            }

                            handler.Initialize(this, (byte)device.DeviceHandlerInstance.Type, (ushort)device.DeviceHandlerAddress.Value, (uint)device.DeviceHandlerInstance.Serial, deviceName);
                            requestInfo = this.SetupConnectionToDevice(handler.Address);

                            // Adds the new handler after its connection setup, so it is listed
                            // even when that setup failed.
                            this.m_genericDeviceHandlerList.Add(handler);
                        }

                        // Stops at the first failed device; later devices in the event get no
                        // handler, and the failure becomes the return value.
                        if (!requestInfo.IsOk)
                        {
                            break;
                        }
                    }
                }
            }

            // Runs on every path, so a cancellation requested during the handshake throws instead
            // of returning the status.
            this.ThrowIfCanceled();

            return requestInfo;
        }

        protected override IRequestInfo OnConnect()
        {
            return Prepare();
        }

        protected override IRequestInfo OnReconnect()
        {
            return Prepare();
        }

        /// <summary>
        /// Clears reservations before the base raises the event, so handlers of that event already
        /// see an empty list. A later connect then sends no reservations unless AddDevice is called
        /// again.
        /// </summary>
        protected override void OnConnectionStateChanged()
        {
            if (this.ConnectionState == XnpConnectionState.Disconnected)
            {
                // Clear reservations on disconnect
                this.m_reservations.Clear();
            }

            // Call the base to raise the event
            base.OnConnectionStateChanged();
        }


        #endregion

        #region IXnpClientUser Members

        /// <summary>
        /// Returns null when nothing matches. With serial 0, the first handler of the type is
        /// returned.
        /// </summary>
        public virtual IXnpDeviceHandler GetDeviceHandler(byte deviceType, uint serialNumber)
        {
            // Type 0xFF names the supervisor itself, which is never in the device list. Serial 0
            // or the supervisor's own serial returns it, and any other serial returns null.
            if (deviceType == 0xFF)
            {
                if (serialNumber == 0 || this.SupervisorHandler.SerialNumber == serialNumber)
                {
                    return this.SupervisorHandler;
                }

                return null;
            }

            DeviceMatchType deviceMatch = new DeviceMatchType(deviceType, serialNumber);
            return this.m_genericDeviceHandlerList.FirstOrDefault(deviceMatch.IsMatchingDevice);
        }

        public virtual IRequestInfo AddDevice(byte deviceType)
        {
            IXnpDeviceHandler deviceHandler;
            return this.AddDevice(deviceType, out deviceHandler);
        }

        public virtual IRequestInfo AddDevice(byte deviceType, out IXnpDeviceHandler deviceHandler)
        {
            return this.AddDevice(deviceType, 0, out deviceHandler);
        }

        public virtual IRequestInfo AddDevice(byte deviceType, uint serialNumber)
        {
            IXnpDeviceHandler deviceHandler;
            return this.AddDevice(deviceType, serialNumber, out deviceHandler);
        }

        /// <summary>
        /// Rejects types 0 and 0xFF. For example, AddDevice(0xFF, 7) returns a protocol error and
        /// leaves deviceHandler null.
        /// </summary>
        public virtual IRequestInfo AddDevice(byte deviceType, uint serialNumber, out IXnpDeviceHandler deviceHandler)
        {
            deviceHandler = null;

            if (deviceType == 0 || deviceType == 0xFF)
            {
                return new RequestInfo(RequestStatus.ProtocolError, new GenericError(0, "DeviceType of 0 or 255 is not valid"));
            }

            IRequestInfo requestInfo;

            DeviceMatchType deviceMatch = new DeviceMatchType(deviceType, serialNumber);
            // The lock makes the existence check and the insertion one step, so two callers cannot
            // both reserve the same device.
            lock (this.m_reservations)
            {
                // Duplicates follow the wildcard rule. A request with serial 0 is refused if any
                // reservation of that type exists. A request with serial 1234 is accepted even
                // when a serial-0 reservation of that type exists, because that entry's serial 0
                // does not equal 1234.
                if (!this.m_reservations.Exists(deviceMatch.IsMatchingDevice))
                {
                    // The reservation is recorded first and stays in the list whatever the
                    // registration below returns.
                    this.m_reservations.Add(new DeviceInstance(deviceType, serialNumber));

                    if (this.IsConnected)
                    {
                        GenericDeviceHandler genericHandler;
                        // While connected the device is registered at once, and the new handler is
                        // listed only if registration succeeds.
                        requestInfo = this.SupervisorHandler.RegisterClientToDevice(deviceType, 0, serialNumber, out genericHandler);

                        if (requestInfo.IsOk)
                        {
                            deviceHandler = genericHandler;
                            this.m_genericDeviceHandlerList.Add(genericHandler);
                        }
                    }
                    else
                    {
                        // While disconnected this returns Ok with deviceHandler null; the device
                        // is connected by the next prepare, which sends the reservation.
                        requestInfo = new RequestInfo(RequestStatus.Ok);
                    }
                }
                else
                {
                    requestInfo = new RequestInfo(RequestStatus.ProtocolError, new GenericError(0, "Device is already in list"));
                }
            }

            return requestInfo;
        }

        /// <summary>
        /// Passes serial number 0 to the two-argument overload.
        /// </summary>
        public virtual IRequestInfo RemoveDevice(byte deviceType)
        {
            return this.RemoveDevice(deviceType, 0);
        }

        public virtual IRequestInfo AddSubscriptions(SubscriptionFlag subscriptions)
        {
            // The stored set is updated even while disconnected, so the next prepare request
            // carries it.
            this.m_subscriptions = this.m_subscriptions | subscriptions;

            if (this.IsConnected)
            {
                // Only the newly added flags are sent, not the whole stored set.
                return this.DoSubscribe(subscriptions);
            }

            return new RequestInfo(RequestStatus.Ok);
        }

        public virtual IRequestInfo RemoveSubscriptions(SubscriptionFlag subscriptions)
        {
            // Clears the given bits from the stored set. For example, a stored 0x31 with 0x01
            // removed becomes 0x30.
            this.m_subscriptions = this.m_subscriptions & (~subscriptions);

            if (this.IsConnected)
            {
                return this.DoUnsubscribe(subscriptions);
            }

            return new RequestInfo(RequestStatus.Ok);
        }

        /// <summary>
        /// Does the subscribing.
        /// </summary>
        /// <param name="subscriptions">The subscriptions.</param>
        private IRequestInfo DoSubscribe(SubscriptionFlag subscriptions)
        {
            Subscribe_Response response;
            // The flags are narrowed to a byte for the request; the three trailing arguments are
            // passed as 0.
            Subscribe_Request subscribeRequest = new Subscribe_Request(
                                                                                      SubscriptionCommand.Subscribe,
                                                                                      (TU8)(byte)subscriptions,
                                                                                      0,
                                                                                      0,
                                                                                      0);

            return ((IXnpDeviceHandler)this.SupervisorHandler).SendRequest(subscribeRequest, out response);
        }

        /// <summary>
        /// Does the unsubscribing.
        /// </summary>
        /// <param name="subscriptions">The subscriptions.</param>
        private IRequestInfo DoUnsubscribe(SubscriptionFlag subscriptions)
        {
            Subscribe_Response response;
            // Sends only the removed flags, built the same way as the subscribe request.
            Subscribe_Request unsubscribeRequest = new Subscribe_Request(
                                                                                        SubscriptionCommand.Unsubscribe,
                                                                                        (TU8)(byte)subscriptions,
                                                                                        0,
                                                                                        0,
                                                                                        0);

            return ((IXnpDeviceHandler)this.SupervisorHandler).SendRequest(unsubscribeRequest, out response);
        }

        #endregion

        #region IXnpDeviceHandlerBase members

        protected override void Dispose(bool disposing)
        {
            // Guards against running the base dispose twice when Dispose is called again or the
            // finalizer also runs.
            if (!this.m_disposed)
            {
                this.m_disposed = true;
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Private Types

        /// <summary>
        /// Matches devices by type and serial, with serial 0 meaning any serial of that type. It is
        /// used both on reservations and on handlers.
        /// </summary>
        private class DeviceMatchType
        {
            private readonly TU8 m_deviceType;
            private readonly TU32 m_serialNumber;

            public DeviceMatchType(TU8 deviceType, TU32 serialNumber)
            {
                this.m_deviceType = deviceType;
                this.m_serialNumber = serialNumber;
            }

            public bool IsMatchingDevice(DeviceInstance device)
            {
                // Example: a matcher built from (5, 0) accepts every device of type 5, while one
                // built from (5, 1234) needs both values to match.
                if (this.m_serialNumber != 0)
                {
                    return (this.m_deviceType == device.Type && this.m_serialNumber == device.Serial);
                }

                return (this.m_deviceType == device.Type);
            }

            /// <summary>
            /// Applies the same rule to handlers, comparing the actor type and serial number they
            /// report.
            /// </summary>
            public bool IsMatchingDevice(IXnpDeviceHandler deviceHandler)
            {
                if (this.m_serialNumber != 0)
                {
                    return (this.m_deviceType == deviceHandler.ActorType && this.m_serialNumber == deviceHandler.SerialNumber);
                }

                return (this.m_deviceType == deviceHandler.ActorType);
            }
        }

        #endregion
        private const SubscriptionFlag DefaultSubscriptions = (SubscriptionFlag)0x31;
        private bool m_disposed;
        /// <summary>
        /// Holds the full subscription set. AddSubscriptions and RemoveSubscriptions change it, and
        /// Prepare sends it.
        /// </summary>
        private SubscriptionFlag m_subscriptions;
        private readonly TU32 m_sessionTimeout;
        /// <summary>
        /// Holds the devices reserved by AddDevice. Prepare sends them, and the list is cleared on
        /// disconnect.
        /// </summary>
        private readonly TArray<DeviceInstance> m_reservations = new TArray<DeviceInstance>();
        /// <summary>
        /// Keeps handlers across reconnects, so Prepare can refresh an existing handler's address
        /// rather than create a new one.
        /// </summary>
        private readonly List<GenericDeviceHandler> m_genericDeviceHandlerList = new List<GenericDeviceHandler>();
    }
}
