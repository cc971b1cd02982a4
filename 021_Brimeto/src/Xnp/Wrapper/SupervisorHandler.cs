namespace Brimeto.Xnp.Wrapper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Brimeto.Core.CommonTypes;

    /// <summary>
    /// Defines handler for supervisor device messages and events
    /// </summary>
    internal partial class SupervisorHandler : DeviceHandlerBase, IXnpSupervisorDeviceHandler
    {
        #region Private members

        /// <summary>
        /// Time to wait for state change before exit in cas of state transition
        /// after the state transition was started; 150000ms = 2.50 min.
        /// </summary>
        public const int WaitForStateChangeTimeoutMs = 150000;

        /// <summary>
        /// Interface Id for Supervisor device
        /// </summary>
        private const ushort InterfaceId = 0xFFFF;

        /// <summary>
        /// Device identifier (for debugging)
        /// </summary>
        private const string DeviceIdentifier = "Supervisor";

        /// <summary>
        /// Handlers of the network event
        /// </summary>
        private XnpNetworkEventHandler NetworkEventHandler;

        /// <summary>
        /// Handlers of the server event
        /// </summary>
        private XnpServerEventHandler ServerEventHandler;

        /// <summary>
        /// Handlers of the state change event
        /// </summary>
        private XnpStateChangeEventHandler StateChangeEventHandler;

        /// <summary>
        /// Handlers of the session event
        /// </summary>
        private XnpSessionEventHandler SessionEventHandler;

        /// <summary>
        /// Handlers of the device state change event
        /// </summary>
        private XnpDeviceStateChangeEventHandler DeviceStateChangeEventHandler;

        /// <summary>
        /// Stores the timeout wait handle
        /// </summary>
        private readonly System.Threading.ManualResetEvent _StateChangeWaitHandle = new System.Threading.ManualResetEvent(false);

        #endregion Private members

        /// <summary>
        /// Initializes a new instance of the <see cref="SupervisorHandler"/> class.
        /// </summary>
        /// <param name="xnpClient">The <see cref="IXnpClientInternal"/></param>
        internal SupervisorHandler(IXnpClientInternal xnpClient)
            : base(xnpClient, (byte)0xFF, InterfaceId, 0, DeviceIdentifier)
        {
        }

        #region IXnpSupervisorDeviceHandler members

        /// <summary>
        /// Get device information
        /// </summary>
        /// <param name="responseData">The device information</param>
        /// <returns>The request status information</returns>
        public virtual IRequestInfo GetDeviceInfo(out Core.Supervisor.GetDeviceInfo_Response responseData)
        {
            var requestData = new Core.Supervisor.GetDeviceInfo_Request(0, 0, 0);
            return this.SendRequest(requestData, out responseData);
        }

        /// <summary>
        /// Get client information
        /// </summary>
        /// <param name="responseData">The client information</param>
        /// <returns>The request status information</returns>
        public virtual IRequestInfo GetClientInfo(out Core.Supervisor.GetClientInfo_Response responseData)
        {
            var requestData = new Core.Supervisor.GetClientInfo_Request(0);
            return this.SendRequest(requestData, out responseData);
        }

        /// <summary>
        /// Trying to register the client to a device specified by its address and receives the device specified handler instance if the call was successful.
        /// </summary>
        /// <param name="deviceActorType">Specified the device actor type to register</param>
        /// <param name="deviceAddress">Specified the device address to register</param>
        /// <param name="deviceSerialNumber">Specified the device serial number to register.</param>
        /// <param name="deviceHandler">The device handler</param>
        /// <returns>Request status information</returns>
        public virtual IRequestInfo RegisterClientToDevice(byte deviceActorType, ushort deviceAddress, uint deviceSerialNumber, out IXnpDeviceHandler deviceHandler)
        {
            IRequestInfo result = this.RegisterClientToDevice<GenericDeviceHandler>(deviceActorType, deviceAddress, deviceSerialNumber, out GenericDeviceHandler handlerAsGenericDeviceHandler);
            deviceHandler = handlerAsGenericDeviceHandler;
            return result;
        }

        /// <summary>
        /// Send unregister the client from a specified device and remove the connection to that device.
        /// </summary>
        /// <param name="deviceHandler">The device handler to unregister</param>
        /// <returns>The request status information</returns>
        public virtual IRequestInfo UnregisterClientFromDevice(IXnpDeviceHandler deviceHandler)
        {
            IRequestInfo response;

            try
            {
                var request = new Core.Supervisor.UnregisterClientFromDevice_Request(
                        (byte)deviceHandler.ActorType,
                        deviceHandler.Address);
                response = this.SendRequest(request, out Core.Supervisor.UnregisterClientFromDevice_Response r);

                this._xnpClient.RemoveConnectionToDevice(deviceHandler.Address);
            }
            catch (Exception ex)
            {
                response = new RequestInfo(Core.XnpProtocol.RequestStatus.XnpError, new Core.XnpProtocol.GenericError(Core.XnpProtocol.XnpErrorId.Generic, ex.Message));
            }

            return response;
        }

        /// <summary>
        /// Sets opration state of supervisor to the specified state
        /// </summary>
        /// <param name="targetState">State to be set</param>
        /// <returns>A request info with the call status and eventually the error details</returns>
        public virtual IRequestInfo SetState(Core.Supervisor.StateId targetState)
        {
            return this.SetState(targetState, WaitForStateChangeTimeoutMs);
        }

        /// <summary>
        /// Sets opration state of supervisor to the specified state
        /// </summary>
        /// <param name="wantedState">State to be set</param>
        /// <param name="millisecondsTimeout">set timeout in millisecnds</param>
        /// <returns>A request info with the call status and eventually the error details</returns>
        public virtual IRequestInfo SetState(Core.Supervisor.StateId wantedState, int millisecondsTimeout)
        {
            // The stopwatch w measures the whole call so every later wait only gets what is left
            // of millisecondsTimeout; a timeout of 0 means wait without limit, which is why each
            // remaining-time check also tests millisecondsTimeout > 0.
            var w = Stopwatch.StartNew();
            System.Diagnostics.Stopwatch sw1 = null, sw2;

            // calc remaining time
            var remainingMs = millisecondsTimeout - (int)w.ElapsedMilliseconds;
            // With a positive timeout and nothing left, report Busy before sending anything; e.g.
            // timeout 150000 and 150000 ms elapsed gives remainingMs 0 and returns here.
            if (remainingMs <= 0 && millisecondsTimeout > 0)
            {
                return new RequestInfo(Core.XnpProtocol.RequestStatus.Busy, new Core.XnpProtocol.GenericError(Core.XnpProtocol.XnpErrorId.Busy, $"Failed to set state (wanted state = {wantedState}), command timed out after {millisecondsTimeout} ms"));
            }

            // get current state from supervisor
            var res = GetState(out Core.Supervisor.StateId currentState, remainingMs);
            if (!res.IsOk)
            {
                return res;
            }

            // if current stat is not wanted state, then send command SetState to supervisor
            if (currentState != wantedState)
            {
                // register and reset event handling
                this.StateChangeEvent -= this.HandleStateChangeEvent;
                this.StateChangeEvent += this.HandleStateChangeEvent;
                // The wait handle is reset before the request is sent, so an event from an earlier
                // transition cannot release this wait, while an event that arrives right after the
                // send still sets it.
                this._StateChangeWaitHandle.Reset();

                // sw1 times only the request and its response; it is read in the log line below
                // together with sw2.
                sw1 = Stopwatch.StartNew();
                var requestData = new Core.Supervisor.SetState_Request(
                    wantedState,
                    Core.Supervisor.StateId.None);

                // send request to supervisor
                res = this.SendRequest(this.GetNextHandleId(), requestData, out Core.Supervisor.SetState_Response responseData);
                sw1.Stop();

                // check send command result
                if (!res.IsOk)
                {
                    return res;
                }

                // no state change event is awaited for these target states
                if (wantedState == Core.Supervisor.StateId.Boot
                    || wantedState == Core.Supervisor.StateId.Off
                    || wantedState == Core.Supervisor.StateId.PowerSave)
                {
                    return res;
                }

                // wait for event or wait for timeout
                sw2 = Stopwatch.StartNew();

                bool b;
                // A timeout of 0 waits on the handle with no limit, so the call blocks until an
                // EnteredToState event arrives.
                if (millisecondsTimeout == 0)
                {
                    b = this._StateChangeWaitHandle.WaitOne();
                }
                else
                {
                    // The wait only gets the part of the budget not yet used; e.g. timeout 150000
                    // with 4000 ms spent on query and request waits at most 146000 ms.
                    var levenye = millisecondsTimeout - (int)w.ElapsedMilliseconds;
                    if (levenye <= 0 && millisecondsTimeout > 0)
                    {
                        return new RequestInfo(Core.XnpProtocol.RequestStatus.Busy, new Core.XnpProtocol.GenericError(Core.XnpProtocol.XnpErrorId.Busy, $"Failed to set state (wanted state = {wantedState}, current state = {currentState}), command timed out after {millisecondsTimeout} ms"));
                    }
                    b = this._StateChangeWaitHandle.WaitOne(levenye);
                }

                // On timeout the method returns while HandleStateChangeEvent is still attached;
                // the next call removes and adds it again, so it stays attached only once.
                if (!b)
                {
                    return new RequestInfo(Core.XnpProtocol.RequestStatus.Busy, new Core.XnpProtocol.GenericError(Core.XnpProtocol.XnpErrorId.Busy, $"Failed to set state (wanted state = {wantedState}, current state = {currentState}), state change event not received"));
                }

                // The handler is detached only after the event was received, so later state
                // changes no longer touch the wait handle.
                this.StateChangeEvent -= this.HandleStateChangeEvent;
                sw2.Stop();
                Console.WriteLine($"SupervisorHandler.SetSupervisorState(): Waited {sw1.ElapsedMilliseconds} ms for request+response and another {sw2.ElapsedMilliseconds} ms untils state change event received ({sw1.ElapsedMilliseconds + sw2.ElapsedMilliseconds} ms totally). ({currentState} -> {wantedState})");

                // Debug code: dumps the device list
                res = this.GetDeviceInfo(out Core.Supervisor.GetDeviceInfo_Response getDeviceInfoResponse);
                if (res.IsOk)
                {
                    Console.WriteLine(@"   Current {0} devices are registered: ", getDeviceInfoResponse.Devices.Length);
                    foreach (var di in getDeviceInfoResponse.Devices)
                    {
                        Console.WriteLine(@"   {0} [{1}:{2}] @ {3}", di.Name, (byte)di.DeviceType, di.SerialNumber, di.Address);
                    }
                }
            }
            else
            {
                return res;
            }

            // calc remaining time
            remainingMs = millisecondsTimeout - (int)w.ElapsedMilliseconds;
            if (remainingMs <= 0 && millisecondsTimeout > 0)
            {
                return new RequestInfo(Core.XnpProtocol.RequestStatus.Busy, new Core.XnpProtocol.GenericError(Core.XnpProtocol.XnpErrorId.Busy, $"Failed to set state (wanted state = {wantedState}, current state = {currentState}), command timed out after {millisecondsTimeout} ms"));
            }

            // get current state from supervisor
            res = this.GetState(out currentState, remainingMs);
            if (res.IsOk && (currentState == Core.Supervisor.StateId.Run))
            {
                // In the Run state an operational summary check is made; its output text is not
                // used here.
                this.CheckMainOperationalSummary(out string checkOperationalSummary);
            }

            // also check if new state can be queried later
            if (!res.IsOk)
            {
                return res;
            }

            // after a boot request the supervisor is expected to be in the configure state
            if (wantedState == Core.Supervisor.StateId.Boot && (currentState != Core.Supervisor.StateId.Configure))
            {
                return new RequestInfo(Core.XnpProtocol.RequestStatus.Busy, new Core.XnpProtocol.GenericError(Core.XnpProtocol.XnpErrorId.Busy, $"Failed to set state Boot where the current state shuld be Configure, wanted state = {wantedState}, current state = {currentState}"));
            }

            // Success only when the state read back matches the wanted state.
            if (wantedState == currentState)
            {
                return res;
            }

            // A Boot request already proved Configure above, so it is accepted although
            // wantedState is Boot and currentState is Configure.
            if (wantedState == Core.Supervisor.StateId.Boot)
            {
                return res;
            }

            // Any other mismatch between wanted and read-back state is reported as Busy.
            return new RequestInfo(Core.XnpProtocol.RequestStatus.Busy, new Core.XnpProtocol.GenericError(Core.XnpProtocol.XnpErrorId.Busy, $"Failed to set state, wanted state = {wantedState}, current state = {currentState}"));
        }

        /// <summary>
        /// Gets operation state of supervisor
        /// </summary>
        /// <param name="stateId">Resulting state</param>
        /// <returns>A request info with the call status and eventually the error details</returns>
        public virtual IRequestInfo GetState(out Core.Supervisor.StateId stateId)
        {
            return this.GetState(out stateId, WaitForStateChangeTimeoutMs);
        }

        /// <summary>
        /// Gets operation state of supervisor
        /// </summary>
        /// <param name="stateId">Resulting state</param>
        /// <param name="millisecondsTimeout">maxmimum timeout to wait for busy state</param>
        /// <returns>A request info with the call status and eventually the error details</returns>
        public virtual IRequestInfo GetState(out Core.Supervisor.StateId stateId, int millisecondsTimeout)
        {
            var sw = Stopwatch.StartNew();
            var requestData = new Core.Supervisor.GetState_Request();
            // While the supervisor answers Busy the request is repeated once a second until a
            // non-Busy answer or until the timeout is used up; a timeout of 0 repeats without
            // limit.
            var result = this.SendRequest(this.GetNextHandleId(), requestData, out Core.Supervisor.GetState_Response responseData);

            if (result.IsOk)
            {
                // The state goes through a byte cast before the enum cast; on any failed answer
                // stateId is set to None so callers never see a stale value.
                stateId = (Core.Supervisor.StateId)(byte)responseData.StateId;
            }
            else
            {
                stateId = Core.Supervisor.StateId.None;
            }

            // The elapsed time is only checked before each retry, so the loop can overrun the
            // timeout by up to one second plus one request time.
            while ((result.Status == Core.XnpProtocol.RequestStatus.Busy)
                && ((millisecondsTimeout == 0) || (sw.ElapsedMilliseconds < millisecondsTimeout)))
            {
                System.Threading.Thread.Sleep(1000);
                result = this.SendRequest(this.GetNextHandleId(), requestData, out responseData);

                if (result.IsOk)
                {
                    stateId = (Core.Supervisor.StateId)(byte)responseData.StateId;
                }
                else
                {
                    stateId = Core.Supervisor.StateId.None;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets hexadecimal code to unlock an access level
        /// </summary>
        /// <param name="code">The hexadecimal code to unlock an access level</param>
        /// <param name="accessLevel">The instrument access level</param>
        /// <returns>A request info with the call status and eventually the error details</returns>
        public IRequestInfo GetUnlockAccessCode(InstrumentAccessLevel accessLevel, out uint code)
        {
            // code stays 0 when the request fails, so callers must check the returned status, not
            // the code.
            code = 0;

            var request = new Core.Supervisor.GetUnlockAccessCode_Request(accessLevel);
            var result = this.SendRequest(this.GetNextHandleId(), request, out Core.Supervisor.GetUnlockAccessCode_Response response);

            if (result.IsOk)
            {
                code = (uint)response.Code;
            }

            return result;
        }

        /// <summary>
        /// Unlock instrument access level by using a unlock key
        /// </summary>
        /// <param name="accessLevel">The instrument access level</param>
        /// <param name="key">The unlock access leel key</param>
        /// <returns>A request info with the call status and eventually the error details</returns>
        public virtual IRequestInfo UnlockAccessLevel(Core.CommonTypes.InstrumentAccessLevel accessLevel, uint key)
        {
            var request = new Core.Supervisor.UnlockAccessLevel_Request(accessLevel, key);
            return this.SendRequest(this.GetNextHandleId(), request, out Core.Supervisor.UnlockAccessLevel_Response _);
        }

        /// <summary>
        /// Tries to terminate a session.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <returns>A request info with the call status and eventually the error details</returns>
        public virtual IRequestInfo TryTerminateSession(uint sessionId)
        {
            var request = new Core.Supervisor.TryTerminateSession_Request(sessionId);
            return this.SendRequest(request, out Core.Supervisor.TryTerminateSession_Response _);
        }

        /// <summary>
        /// Gets the current activate session.
        /// </summary>
        /// <param name="sessionInfo">The session information</param>
        /// <returns>A request info with the call status and eventually the error details</returns>
        public virtual IRequestInfo GetSessionInfo(out Core.Supervisor.SessionInfo sessionInfo)
        {
            var request = new Core.Supervisor.GetSessionInfo_Request();
            var result = this.SendRequest(request, out Core.Supervisor.GetSessionInfo_Response response);
            // sessionInfo is null whenever the request fails.
            sessionInfo = result.IsOk ? response.Session : null;

            return result;
        }

        /// <summary>
        /// Unlock the supervisor with a PIN or PUK.
        /// </summary>
        /// <param name="pinPukCallback">PIN/PUK unlock callback</param>
        /// <returns>A request info with the call status and eventually the error details</returns>
        public IRequestInfo UnlockPinPuk(PinPukCallback pinPukCallback)
        {
            // Query the PIN/PUK status and unlock until no further attempt is needed
            IRequestInfo result;

            Core.SupervisorManagement.GetPinPukStatus_Request statusRequest = new Core.SupervisorManagement.GetPinPukStatus_Request();
            // The loop asks for the PIN/PUK status again after each failed unlock attempt so that
            // the callback sees the current lock state and tries remaining.
            bool retry = false;

            do
            {
                retry = false;

                result = this.SendRequest(statusRequest, out Core.SupervisorManagement.GetPinPukStatus_Response getPinPukStatusResponse);
                if (!result.IsOk)
                {
                    break;
                }

                Core.SupervisorManagement.PinPukStatus pinPukStatus = getPinPukStatusResponse.Status;
                // TriesRemaining is cast to a byte before it is passed to the callback.
                byte triesRemaining = (byte)getPinPukStatusResponse.TriesRemaining;

                switch (pinPukStatus)
                {
                    case Core.SupervisorManagement.PinPukStatus.PinLocked:
                        if (pinPukCallback != null)
                        {
                            string pin = pinPukCallback(pinPukStatus, triesRemaining);
                            // A null or empty PIN from the callback ends the whole unlock at once
                            // with InvalidPinPuk, without sending an unlock request.
                            if (string.IsNullOrEmpty(pin))
                            {
                                result = new RequestInfo(Core.XnpProtocol.RequestStatus.XnpError, new Core.XnpProtocol.GenericError(Core.XnpProtocol.XnpErrorId.InvalidPinPuk, $"No PIN code returned from callback, skipping unlock"));
                                return result;
                            }

                            Core.Supervisor.TryUnlockWithPin_Request tryUnlockWithPinRequest = new Core.Supervisor.TryUnlockWithPin_Request(pin);
                            result = this.SendRequest(tryUnlockWithPinRequest, out Core.Supervisor.TryUnlockWithPin_Response tryUnlockWithPinResponse);

                            // Only a delivered answer that reports a failed unlock leads to
                            // another round; a failed request ends the loop and its status is
                            // returned.
                            if (result.IsOk && !(bool)tryUnlockWithPinResponse.UnlockSuccessful)
                            {
                                retry = true;
                            }
                        }
                        else
                        {
                            result = new RequestInfo(Core.XnpProtocol.RequestStatus.XnpError, new Core.XnpProtocol.GenericError(Core.XnpProtocol.XnpErrorId.InvalidPinPuk, $"Could not get PIN code, callback is null"));
                        }

                        break;
                    case Core.SupervisorManagement.PinPukStatus.PukLocked:
                        if (pinPukCallback != null)
                        {
                            string puk = pinPukCallback(pinPukStatus, triesRemaining);
                            // A null or empty PUK ends the unlock with InvalidPinPuk without
                            // sending a request.
                            if (string.IsNullOrEmpty(puk))
                            {
                                result = new RequestInfo(Core.XnpProtocol.RequestStatus.XnpError, new Core.XnpProtocol.GenericError(Core.XnpProtocol.XnpErrorId.InvalidPinPuk, $"No PUK code returned from callback, skipping unlock"));
                                return result;
                            }

                            Core.Supervisor.UnlockWithPuk_Request unlockWithPukRequest = new Core.Supervisor.UnlockWithPuk_Request(puk);
                            result = this.SendRequest(unlockWithPukRequest, out Core.Supervisor.UnlockWithPuk_Response unlockWithPukRepsonse);

                            // For the PUK the retry is driven by a failed request, not by the
                            // answer content, so a PUK request that keeps failing repeats as long
                            // as the callback returns a code.
                            if (!result.IsOk)
                            {
                                retry = true;
                            }
                        }
                        else
                        {
                            result = new RequestInfo(Core.XnpProtocol.RequestStatus.XnpError, new Core.XnpProtocol.GenericError(Core.XnpProtocol.XnpErrorId.InvalidPinPuk, $"Could not get PUK code, callback is null"));
                        }

                        break;
                    // For any other status the callback is only informed; its return value is
                    // ignored and the status query result is returned.
                    default:
                        if (pinPukCallback != null)
                        {
                            pinPukCallback(pinPukStatus, triesRemaining);
                        }

                        break;
                }
            }
            while (retry);

            return result;
        }

        #endregion IXnpSupervisorDeviceHandler members

        /// <summary>
        /// Receives a network event from the client.
        /// A network event is an event, that a device has been added to or removed from the network.
        /// </summary>
        public event XnpNetworkEventHandler NetworkEvent
        {
            add
            {
                // The add and remove accessors of all five events swap the delegate with a
                // compare-exchange loop, so concurrent subscribe and unsubscribe calls are not
                // lost without taking a lock; the loop repeats until no other thread changed the
                // field in between.
                XnpNetworkEventHandler previousHandler, newHandler;
                var currentValue = this.NetworkEventHandler;
                do
                {
                    previousHandler = currentValue;
                    newHandler = (XnpNetworkEventHandler)Delegate.Combine(previousHandler, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.NetworkEventHandler, newHandler, previousHandler);
                }
                while (currentValue != previousHandler);
            }

            remove
            {
                XnpNetworkEventHandler previousHandler, newHandler;
                var currentValue = this.NetworkEventHandler;
                do
                {
                    previousHandler = currentValue;
                    newHandler = (XnpNetworkEventHandler)Delegate.Remove(previousHandler, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.NetworkEventHandler, newHandler, previousHandler);
                }
                while (currentValue != previousHandler);
            }
        }

        /// <summary>
        /// Receives a server event from the client.
        /// A device will send a server event if its an event that affects all connected devices
        /// </summary>
        public event XnpServerEventHandler ServerEvent
        {
            add
            {
                XnpServerEventHandler previousHandler, newHandler;
                var currentValue = this.ServerEventHandler;
                do
                {
                    previousHandler = currentValue;
                    newHandler = (XnpServerEventHandler)Delegate.Combine(previousHandler, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.ServerEventHandler, newHandler, previousHandler);
                }
                while (currentValue != previousHandler);
            }

            remove
            {
                XnpServerEventHandler previousHandler, newHandler;
                var currentValue = this.ServerEventHandler;
                do
                {
                    previousHandler = currentValue;
                    newHandler = (XnpServerEventHandler)Delegate.Remove(previousHandler, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.ServerEventHandler, newHandler, previousHandler);
                }
                while (currentValue != previousHandler);
            }
        }

        /// <summary>
        /// Receives a state change event from the client.
        /// The event is an event that the instrument has entered a new state.
        /// </summary>
        public event XnpStateChangeEventHandler StateChangeEvent
        {
            add
            {
                XnpStateChangeEventHandler previousHandler, newHandler;
                var currentValue = this.StateChangeEventHandler;
                do
                {
                    previousHandler = currentValue;
                    newHandler = (XnpStateChangeEventHandler)Delegate.Combine(previousHandler, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.StateChangeEventHandler, newHandler, previousHandler);
                }
                while (currentValue != previousHandler);
            }

            remove
            {
                XnpStateChangeEventHandler previousHandler, newHandler;
                var currentValue = this.StateChangeEventHandler;
                do
                {
                    previousHandler = currentValue;
                    newHandler = (XnpStateChangeEventHandler)Delegate.Remove(previousHandler, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.StateChangeEventHandler, newHandler, previousHandler);
                }
                while (currentValue != previousHandler);
            }
        }

        /// <summary>
        /// Receives a session event from the client.
        /// The event is an event that a session will be established or expired.
        /// </summary>
        public event XnpSessionEventHandler SessionEvent
        {
            add
            {
                XnpSessionEventHandler previousHandler, newHandler;
                var currentValue = this.SessionEventHandler;
                do
                {
                    previousHandler = currentValue;
                    newHandler = (XnpSessionEventHandler)Delegate.Combine(previousHandler, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.SessionEventHandler, newHandler, previousHandler);
                }
                while (currentValue != previousHandler);
            }

            remove
            {
                XnpSessionEventHandler previousHandler, newHandler;
                var currentValue = this.SessionEventHandler;
                do
                {
                    previousHandler = currentValue;
                    newHandler = (XnpSessionEventHandler)Delegate.Remove(previousHandler, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.SessionEventHandler, newHandler, previousHandler);
                }
                while (currentValue != previousHandler);
            }
        }

        /// <summary>
        /// Receives a device state change event from the client.
        /// The event is an event that the device has entered a new state.
        /// </summary>
        public event XnpDeviceStateChangeEventHandler DeviceStateChangeEvent
        {
            add
            {
                XnpDeviceStateChangeEventHandler previousHandler, newHandler;
                var currentValue = this.DeviceStateChangeEventHandler;
                do
                {
                    previousHandler = currentValue;
                    newHandler = (XnpDeviceStateChangeEventHandler)Delegate.Combine(previousHandler, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.DeviceStateChangeEventHandler, newHandler, previousHandler);
                }
                while (currentValue != previousHandler);
            }

            remove
            {
                XnpDeviceStateChangeEventHandler previousHandler, newHandler;
                var currentValue = this.DeviceStateChangeEventHandler;
                do
                {
                    previousHandler = currentValue;
                    newHandler = (XnpDeviceStateChangeEventHandler)Delegate.Remove(previousHandler, value);
                    currentValue = System.Threading.Interlocked.CompareExchange(ref this.DeviceStateChangeEventHandler, newHandler, previousHandler);
                }
                while (currentValue != previousHandler);
            }
        }

        #region DeviceHandlerBase overrides

        /// <summary>
        /// Handles the data received from the device.
        /// </summary>
        /// <param name="deviceAddress">The address of the device.</param>
        /// <param name="headFi">The head fi.</param>
        /// <param name="funcData">The func data.</param>
        protected override void OnHandleDeviceEvent(
            uint deviceAddress,
            Core.XnpProtocol.FiHeader headFi,
            Types.Devices.DeviceFuncBase funcData)
        {
            // handled starts as true and is set to false only after an event was raised here; in
            // the shown code the base handler is called only when no event was raised.
            bool handled = true;
            // The do-while(false) block lets each check leave with break and still reach the base
            // call below.
            do
            {
                // Only messages on the supervisor interface id and from this handler's own address
                // are treated as supervisor events.
                if (headFi.InterfaceId != (byte)0xFF)
                {
                    break;
                }

                if (this.Address != deviceAddress)
                {
                    break;
                }

                switch ((Core.Supervisor.EventId)(byte)headFi.MessageId)
                {
                    case Core.Supervisor.EventId.Network:
                        // Network and session events without a device reach no subscribers; they
                        // go on to the base handler.
                        if (!(funcData is Core.Supervisor.Network_Event networkEvent) || networkEvent.Device == null)
                        {
                            break;
                        }

                        this.OnNetworkEvent(networkEvent);
                        handled = false;
                        break;
                    case Core.Supervisor.EventId.Server:
                        if (!(funcData is Core.Supervisor.Server_Event serverEvent))
                        {
                            break;
                        }

                        this.OnServerEvent(serverEvent);
                        handled = false;
                        break;
                    case Core.Supervisor.EventId.StateChange:
                        if (!(funcData is Core.Supervisor.StateChange_Event stateChangeEvent))
                        {
                            break;
                        }

                        this.OnStateChangeEvent(stateChangeEvent);
                        handled = false;
                        break;
                    case Core.Supervisor.EventId.Session:
                        if (!(funcData is Core.Supervisor.Session_Event sessionEvent) || sessionEvent.Device == null)
                        {
                            break;
                        }

                        this.OnSessionEvent(sessionEvent);
                        handled = false;
                        break;
                    case Core.Supervisor.EventId.DeviceStateChange:
                        if (!(funcData is Core.Supervisor.DeviceStateChange_Event deviceStateChangeEvent))
                        {
                            break;
                        }

                        this.OnDeviceStateChangeEvent(deviceStateChangeEvent);
                        handled = false;
                        break;
                    default:
                        break;
                }
            }
            while (false);

            if (handled)
            {
                base.OnHandleDeviceEvent(deviceAddress, headFi, funcData);
            }
        }

        /// <summary>Raises the <see cref="XnpNetworkEventHandler" /> event.</summary>
        /// <param name="networkEvent">The network event.</param>
        protected virtual void OnNetworkEvent(Core.Supervisor.Network_Event networkEvent)
        {
            // Subscribers are invoked on the thread that delivers the device event.
            this.NetworkEventHandler?.Invoke(this, networkEvent);
        }

        /// <summary>Raises the <see cref="XnpServerEventHandler" /> event.</summary>
        /// <param name="serverEvent">The server event.</param>
        protected virtual void OnServerEvent(Core.Supervisor.Server_Event serverEvent)
        {
            this.ServerEventHandler?.Invoke(this, serverEvent);
        }

        /// <summary>Raises the <see cref="XnpStateChangeEventHandler" /> event.</summary>
        /// <param name="stateChangeEvent">The state change event.</param>
        protected virtual void OnStateChangeEvent(Core.Supervisor.StateChange_Event stateChangeEvent)
        {
            this.StateChangeEventHandler?.Invoke(this, stateChangeEvent);
        }

        /// <summary>Raises the <see cref="XnpSessionEventHandler" /> event.</summary>
        /// <param name="sessionEvent">The session event.</param>
        protected virtual void OnSessionEvent(Core.Supervisor.Session_Event sessionEvent)
        {
            this.SessionEventHandler?.Invoke(this, sessionEvent);
        }

        /// <summary>Raises the <see cref="XnpDeviceStateChangeEventHandler" /> event.</summary>
        /// <param name="deviceStateChangeEvent">The device state change event.</param>
        protected virtual void OnDeviceStateChangeEvent(Core.Supervisor.DeviceStateChange_Event deviceStateChangeEvent)
        {
            this.DeviceStateChangeEventHandler?.Invoke(this, deviceStateChangeEvent);
        }

        #endregion DeviceHandlerBase overrides

        /// <summary>
        /// Handle state change event - signals the completion of a state transition
        /// </summary>
        /// <param name="sender">Event sender (Supervisor)</param>
        /// <param name="stateChangeEvent">Event data</param>
        protected virtual void HandleStateChangeEvent(object sender, Core.Supervisor.StateChange_Event stateChangeEvent)
        {
            // Only the EnteredToState reason releases a waiting SetState; other reasons leave the
            // handle unset.
            if (stateChangeEvent.Reason == Core.Supervisor.StateChangeEventReason.EnteredToState)
            {
                this._StateChangeWaitHandle.Set();
            }
        }

        internal void SetSerialNumber(uint serialNumber)
        {
            this.SerialNumber = serialNumber;
        }
    }
}
