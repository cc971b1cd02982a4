/*
 * Runs a byte-stream connection over a client from a connection factory. Subclasses set
 * ConnectionClient and then call the base Connect, which opens the client and starts a background
 * listener that raises MessageReceived for each chunk read. PushMessage writes outgoing bytes, and
 * Disconnect releases the client and clears it. The connected flag, the cancel flag and the
 * current listener task are shared between the caller's thread and the listener. Together they
 * decide whether a failure is reported as a drop through ConnectionState or ignored.
 */
namespace Brimeto.Ems.Bsl.Sensors.Tpsdk {
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using Brimeto.Ems.Bsi.Communication;
    using Brimeto.Ems.Bsi.Util;
    using Brimeto.Ems.Cross;
    using Brimeto.Ssi;
    using Brimeto.Ssi.Connection;

    [Code(Developers.Cyclone)]
    internal class ConnectionCommunicator : ICommunicator, IDisposable {
        protected Bsi.Communication.ConnectionType ConnectionType { get; private set; }

        protected IConnectionClientFactory ConnectionFactory { get; private set; }

        protected IConnectionClient ConnectionClient { get; set; }

        protected string Parameters { get; private set; }

        bool _is_connected;
        bool _listener_thread_canceled;
        Task _listener_task;

        public EventHandler<MessageReceivedArgs> MessageReceived { get; set; }

        ConnectionState _connection_state = ConnectionState.Disconnected;
        public ConnectionState ConnectionState {
            get {
                return _connection_state;
            }

            protected set {
                _connection_state = value;
                // The event is raised on every assignment, even when the value is unchanged, and
                // on whichever thread assigns it, including the listener.
                ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(null, value));
            }
        }
        
        public ConnectionCommunicator(Bsi.Communication.ConnectionType connection_type) : base() {
            ConnectionType = connection_type;
            ConnectionFactory = PlatBase.GetDenpendency<IConnectionClientFactory>();
            _is_connected = false;
        }

        /// <summary>
        /// Requires ConnectionClient to be set first. Without it, the method returns false and
        /// changes nothing.
        /// </summary>
        public virtual bool Connect() {
            if (ConnectionClient == null) {
                return false;
            }

            // Setting the cancel flag before the client is reset keeps the running listener from
            // reporting that reset as a dropped connection.
            _listener_thread_canceled = true;
            ConnectionClient.Disconnect();
            if (!ConnectionClient.Connect()) {
                // On failure the cancel flag stays set and no listener runs.
                return false;
            }

            _is_connected = true;

            // Only the most recently started listener keeps running.
            var listener = new Task(() => { ListenerTask(); });
            _listener_task = listener;
            _listener_thread_canceled = false;
            listener.Start(TaskScheduler.Default);
            return true;
        }
        
        public virtual bool CancelConnect() {
            return Disconnect();
        }

        /// <summary>
        /// Clears the connected flag and the client but leaves ConnectionState unchanged, so no
        /// ConnectionStateChanged is raised. Returns true when there was no client or its
        /// Disconnect succeeded, and false when it threw. The client is dropped in both cases.
        /// </summary>
        public virtual bool Disconnect() {
            _is_connected = false;

            if (ConnectionClient == null) {
                return true;
            }

            bool disconnected = false;

            _listener_thread_canceled = true;
            
            try {
                ConnectionClient.Disconnect();
                disconnected = true;
            } catch (Exception ex) {
                Log.Logger<ConnectionCommunicator>(this).Error("ConnectionCommunicator Disconnect: {0}", ex.Message);
            }

            ConnectionClient = null;

            return disconnected;
        }
        
        /// <summary>
        /// Does nothing while not connected. A write or flush failure is reported as Disconnected
        /// unless Connect or Disconnect has set the cancel flag.
        /// </summary>
        public virtual void PushMessage(byte[] message) {
            try {
                if (!_is_connected || ConnectionClient == null || ConnectionClient.Stream == null) {
                    return;
                }

                ConnectionClient.Stream.Write(message, 0, message.Length);
                ConnectionClient.Stream.Flush();
            } catch (IOException) {
                if (!_listener_thread_canceled) {
                    ConnectionState = ConnectionState.Disconnected;
                }
            } catch (Exception) {
                if (!_listener_thread_canceled) {
                    ConnectionState = ConnectionState.Disconnected;
                }
            }
        }

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public void Dispose() {
            Disconnect();
        }

        bool IsListenerCanceled() {
            var current = _listener_task;
            // The listener counts as canceled when the flag is set, when no task is stored, or
            // when it is not the task most recently stored by Connect. An older listener therefore
            // exits at its next check.
            return _listener_thread_canceled || current == null || Task.CurrentId != current.Id;
        }

        void ListenerTask() {
            // The same array is passed on every read, together with the count of valid bytes.
            var bytes = new byte[1024];

            while (!IsListenerCanceled()) {
                try {
                    if (!_is_connected || ConnectionClient == null || ConnectionClient.Stream == null) {
                        break;
                    }

                    var read = ConnectionClient.Stream.Read(bytes, 0, 1024);
                    // A read of zero bytes means the stream has ended, and it is reported as a
                    // drop.
                    if (read <= 0) {
                        if (!IsListenerCanceled()) {
                            ConnectionState = ConnectionState.Disconnected;
                        }

                        break;
                    }

                    try {
                        // Subscriber exceptions are swallowed so a failing handler cannot stop the
                        // listener.
                        MessageReceived?.Invoke(this, new MessageReceivedArgs(bytes, read));
                    } catch (Exception) {
                    }
                } catch (IOException) {
                    // An IOException reports a drop and ends the loop, as does any other
                    // exception.
                    if (!IsListenerCanceled()) {
                        ConnectionState = ConnectionState.Disconnected;
                    }

                    break;
                } catch (Exception) {
                    if (!IsListenerCanceled()) {
                        ConnectionState = ConnectionState.Disconnected;
                    }

                    break;
                }
            }
        }
    }
}
