/*
 * Connects a client to an instrument through the supervisor handler, subscribes to instrument
 * status notifications, and keeps track of one session per client. Every non-obsolete Connect path
 * goes through the four-argument Connect, which stores the access level, connects the link and,
 * unless the level is Trace, creates a default session. The optional wanted-state overload then
 * asks the supervisor to change state. The sessionId and sessionCreated fields are shared by the
 * session methods and OnReconnect. After OnConnect succeeds, OnReconnect resumes the stored
 * session when one was created or joined and not abandoned.
 */
using System;
using System.Net;
 
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Core.CommonTypes;
using Brimeto.Core.Supervisor;

using RequestData = Brimeto.Types.Devices.IRequestData;

namespace Brimeto.Xnp.Wrapper
{
    internal class XnpClientHandler : XnpClientHandlerBase, IXnpClient, IXnpClientBase, IDisposable
    {
        /// <summary>
        /// Guards Dispose so base cleanup runs at most once, even when both an explicit Dispose and
        /// the finalizer reach it.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Set only when CreateSession or JoinSession succeeds. AbandonSession clears it whatever
        /// the reply, and OnReconnect reads it to decide whether to resume.
        /// </summary>
        private bool sessionCreated = false; // session created or joined but not abandoned
        /// <summary>
        /// Stays 0 until a create or join succeeds. AbandonSession does not reset it, so a later
        /// ResumeSession still sends the last stored id.
        /// </summary>
        private uint sessionId = 0;

        #region Constructor

        public XnpClientHandler(string clientName)
            : base(clientName)
        {
        }

       
        #endregion

        #region Destructor

        /// <summary>
        /// Destructor is used by the garbage collector to release the remaining memory if the object has not
        /// called the Dispose() method. This method must be private, because only the garbage collector is allowed to call this method.
        /// </summary>
        ~XnpClientHandler()
        {
            // Passes false because the finalizer runs outside an explicit Dispose call.
            Dispose(false);
        }

        #endregion

        #region IXnpClient Members

        /// <summary>
        /// Reflects the base AccessLevel, which the four-argument Connect sets first and changes to
        /// Locked when connecting fails.
        /// </summary>
        public virtual InstrumentAccessLevel InstrumentAccessLevel { get { return AccessLevel; } }

        public virtual uint SessionId
        {
            get { return sessionId; }
            // Private, so only successful CreateSession or JoinSession calls change the id.
            private set { sessionId = value; }
        }

        [Obsolete("Create a XnpTcpLinkInfo object and pass to Connect(XnpLinkInfo linkInfo). Method is deprecated, please use connect methods with PinPukCallback instead.")]
        public virtual IRequestInfo Connect(IPEndPoint localEndpoint, IPEndPoint remoteEndpoint)
        {
            // Wraps the endpoints in a TCP link info and passes null as the second argument of the
            // two-argument Connect.
            return Connect(new XnpTcpLinkInfo(localEndpoint, remoteEndpoint), null);
        }

        protected override IRequestInfo OnConnect()
        {
            // Checks for cancellation before any subscription request goes out.
            ThrowIfCanceled();

            // The Connect command is sent automatically
            IRequestInfo requestInfo = null;
            {
            	Subscribe_Request dtmRequest;
            	Subscribe_Response dtmResponse = null;
            	
                // First subscribe to OWire bus state (SupervisorStatusType = 1) so we can read XnpBusManager.BusState.
                dtmRequest = new Subscribe_Request(SubscriptionCommand.Set, (byte)1, (byte)0, (ushort)0, 0);
                // Each subscription is sent only if the previous one succeeded, so the returned
                // info is either the first failure or the last success. If the status type 1
                // subscription fails, types 5 and 6 are never requested and that failure is
                // returned.
                if ((requestInfo = SupervisorHandler.SendRequest(dtmRequest, out dtmResponse)).IsOk)
                {
                    // Then subscribe to OWire parameter errors (SupervisorStatusType = 5) so we can get notified if an
                    // OWire paramter could not be set.
                    dtmRequest = new Subscribe_Request(SubscriptionCommand.Set, (byte)5, (byte)0, (ushort)0, 0);
                    requestInfo = SupervisorHandler.SendRequest(dtmRequest, out dtmResponse);
                }

                // Checks for cancellation again between the type 5 and type 6 subscriptions.
                ThrowIfCanceled();

                if (requestInfo.IsOk)
                {
                    // Then subscribe to supervisor error events (SupervisorStatusType = 6), so we can get notified if an
                    // error occures within the instrument.
                    dtmRequest = new Subscribe_Request(SubscriptionCommand.Set, (byte)6, (byte)0, (ushort)0, 0);
                    requestInfo = SupervisorHandler.SendRequest(dtmRequest, out dtmResponse);
                }
            }
            
            return requestInfo;
        }

        [Obsolete("Method is deprecated, please use connect methods with PinPukCallback instead.")]
        public virtual IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, uint key)
        {
            return Connect(linkInfo, accessLevel, key, (PinPukCallback)null);
        }

        [Obsolete("Method is deprecated, please use connect methods with AccessLevelCallback instead.")]
        public virtual IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, uint key, PinPukCallback pinPukCallback)
        {
            // Adapts a fixed key to the callback form: the lambda ignores the level and seed and
            // always returns the same key.
            AccessLevelCallback accessLevelCallback = ((level, seed) => key);

            return Connect(linkInfo, accessLevel, accessLevelCallback, pinPukCallback);
        }

        public virtual IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, AccessLevelCallback accessLevelCallback, PinPukCallback pinPukCallback)
        {
            this.AccessLevel = accessLevel;
            IRequestInfo requestInfo = null;
            // A failed link connect skips session creation and leaves its own failure as the
            // result.
            if ((requestInfo = Connect(linkInfo, accessLevelCallback, pinPukCallback)).IsOk)
            {
                // At Trace level no session is created, and the connect result is returned as it
                // is.
                if (AccessLevel != InstrumentAccessLevel.Trace)
                {
                    // The session result replaces the connect result. If creating the session
                    // fails, the caller sees a failure even though the link is up, and AccessLevel
                    // is not reset to Locked.
                    requestInfo = CreateSession("XnpWrapper default session");
                }
            }
            else
            {
                // Drops to Locked so InstrumentAccessLevel does not report the requested level
                // after a failed connect.
                AccessLevel = InstrumentAccessLevel.Locked;
            }

            return requestInfo;
        }

        [Obsolete("Method is deprecated, please use connect methods with PinPukCallback instead.")]
        public virtual IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, uint key, StateId wantedState)
        {
            return Connect(linkInfo, accessLevel, key, wantedState, null);
        }

        [Obsolete("Method is deprecated, please use connect methods with AccessLevelCallback instead.")]
        public virtual IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, uint key, StateId wantedState, PinPukCallback pinPukCallback)
        {
            AccessLevelCallback accessLevelCallback = ((level, seed) => key);

            return Connect(linkInfo, accessLevel, accessLevelCallback, wantedState, pinPukCallback);
        }
        
        public virtual IRequestInfo Connect(XnpLinkInfo linkInfo, InstrumentAccessLevel accessLevel, AccessLevelCallback accessLevelCallback, StateId wantedState, PinPukCallback pinPukCallback)
        {
            IRequestInfo requestInfo = null;
            if ((requestInfo = Connect(linkInfo, accessLevel, accessLevelCallback, pinPukCallback)).IsOk)
            {
                // The state change is requested only after connect and any session creation
                // succeed, and its result becomes the return value.
                requestInfo = SupervisorHandler.SetState(wantedState);
            }

            return requestInfo;
        }
		 
        /// <param name="sessionDescription">The session description.</param>
        public virtual IRequestInfo CreateSession(string sessionDescription)
        {
            // Uses the connection's default timeout in seconds.
            return CreateSession(sessionDescription, XnpConnection.DefaultSessionTimeoutSec);
        }
		
        /// <param name="sessionDescription">The session description.</param>
        /// <param name="sessionTimeout">The session timeout [s].</param>
        public virtual IRequestInfo CreateSession(string sessionDescription, uint sessionTimeout)
        {
            Brimeto.Core.Supervisor.CreateSession_Request request = new Brimeto.Core.Supervisor.CreateSession_Request(sessionDescription, sessionTimeout);
            Brimeto.Core.Supervisor.CreateSession_Response response = null;
            IRequestInfo requestInfo = null;
            if ((requestInfo = SupervisorHandler.SendRequest(request, out response)).IsOk)
            {
                // The supervisor assigns the id, so it is read from the response and only on
                // success.
                SessionId = response.SessionId;
                sessionCreated = true;
            }

            return requestInfo;
        }

        public virtual IRequestInfo ResumeSession()
        {
            // Resumes whatever id is stored, even after AbandonSession. sessionCreated is left
            // unchanged.
            ResumeSession_Request request = new ResumeSession_Request(sessionId);
            ResumeSession_Response response = null;
            IRequestInfo requestInfo = SupervisorHandler.SendRequest(request, out response);

            return requestInfo;
        }

        /// <param name="sessionId">The session id.</param>
        public virtual IRequestInfo JoinSession(uint sessionId)
        {
            return JoinSession(sessionId, XnpConnection.DefaultSessionTimeoutSec);
        }

        /// <param name="sessionId">The session id.</param>
        /// <param name="sessionTimeout">The session timeout [s].</param>
        public virtual IRequestInfo JoinSession(uint sessionId, uint sessionTimeout)
        {
            JoinSession_Request request = new JoinSession_Request(sessionId, sessionTimeout);
            JoinSession_Response response = null;
            IRequestInfo requestInfo = null;
            if ((requestInfo = SupervisorHandler.SendRequest(request, out response)).IsOk)
            {
                // The response is not read. The id passed in is stored once the join succeeds.
                SessionId = sessionId;
                sessionCreated = true;
            }

            return requestInfo;
        }

        /// <param name="sessionId">The session id.</param>
        public virtual IRequestInfo AbandonSession(uint sessionId)
        {
            AbandonSession_Request request = new AbandonSession_Request(sessionId);
            AbandonSession_Response response = null;
            IRequestInfo requestInfo = null;
            requestInfo = SupervisorHandler.SendRequest(request, out response);
            // Cleared even when the request fails, and the id argument need not match the stored
            // sessionId. After this, reconnects no longer resume a session.
            sessionCreated = false;

            return requestInfo;
        }

        /// <summary>
        /// releases recources used by the instance.
        /// </summary>
        /// <param name="disposing">true, if xnp is disposing...</param>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Set before base disposal so a repeated call returns without disposing twice.
                disposed = true;

                base.Dispose(disposing);
            }
        }

        #endregion

        #region XnpClientHandlerBase Members

        protected override IRequestInfo OnReconnect()
        {
            IRequestInfo requestInfo = null;
            // The && short-circuits: ResumeSession runs only when the subscriptions succeed and a
            // session is active. A failed subscription is returned at once, and without a session
            // the OnConnect result is returned.
            if ((requestInfo = OnConnect()).IsOk &&
                sessionCreated)
            {
                requestInfo = ResumeSession();
            }

            return requestInfo;
        }

        #endregion
    }
}
