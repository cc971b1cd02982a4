/*
 * Listens for UDP datagrams on a fixed local port and passes each payload to a MessageReceived
 * callback. The communicator is handed to the program through a CommunicatorProxy bridge. Connect
 * binds the socket and starts a background read loop. Disconnect raises the exit flag, closes the
 * socket to unblock the pending receive, and then waits for the task. Both report success as a
 * bool and swallow exceptions, and each assignment to ConnectionState raises
 * ConnectionStateChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverProxy.Common.Bridge.Connection;

namespace CaptureParameters
{
    internal class UdpCommunicatorBridge : CommunicatorProxy
    {
        /// <summary>
        /// The port is fixed here, before Connect binds to it.
        /// </summary>
        internal UdpCommunicatorBridge(int port) : base( new UdpCommunicator() { Port = port } )
        {
        }
    }

    internal class UdpCommunicator : ICommunicator
    {
        #region Properties

        public EventHandler<MessageReceivedArgs> MessageReceived { get; set; }

        private EventHandler<ConnectionStateChangedEventArgs> _connectionStateChanged;
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged
        {
            add
            {
                EventHandler<ConnectionStateChangedEventArgs> prev, current;
                current = _connectionStateChanged;
                // Lock-free subscribe: combine with the handler list just read, and publish only
                // if no other thread changed the field in between; otherwise retry with the newer
                // list.
                do
                {
                    prev = current;
                    current = System.Threading.Interlocked.CompareExchange(ref _connectionStateChanged, (EventHandler<ConnectionStateChangedEventArgs>)Delegate.Combine(prev, value), prev);
                } while ((object)prev != (object)current);
            }
            remove
            {
                EventHandler<ConnectionStateChangedEventArgs> prev, current;
                current = _connectionStateChanged;
                do
                {
                    prev = current;
                    current = System.Threading.Interlocked.CompareExchange(ref _connectionStateChanged, (EventHandler<ConnectionStateChangedEventArgs>)Delegate.Remove(prev, value), prev);
                } while ((object)prev != (object)current);
            }
        }

        private ConnectionState _connectionState;
        public ConnectionState ConnectionState
        {
            get { return _connectionState; }
            private set
            {
                _connectionState = value;
                // Raised with a null sensor on every assignment, even when the value is unchanged.
                _connectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs((ISensor)null, value));
            }
        }

        private int _port;
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// Starts true so the loop does not run before Connect clears it. It is volatile so the
        /// read task sees the value Disconnect sets.
        /// </summary>
        private volatile bool _exit = true;

        #endregion


        #region Constructor

        public UdpCommunicator()
        {
        }

        #endregion


        #region Methods


        public bool Connect()
        {
            try
            {
                this._socket = new UdpClient(Port);

                // Must be cleared before the task starts, or the loop would exit immediately.
                _exit = false;

                this._readTask = Task.Factory.StartNew(ReadingThreadEntry);

                if( this._readTask != null)
                {
                    ConnectionState = ConnectionState.Connected;
                    return true;
                }
            }
            catch(Exception) { }

            return false;
        }

        public bool CancelConnect()
        {
            this.Disconnect();
            return true;
        }

        public bool Disconnect()
        {
            bool disconnected = false;

            try
            {
                _exit = true;
                // Closing the socket makes the blocked Receive throw, which ends the read task;
                // without this, Wait would block until another datagram arrived.
                this._socket.Close();

                try
                {
                    // The task ends through that exception, so Wait rethrows it and it is ignored
                    // here.
                    this._readTask.Wait();
                }
                catch(Exception) { }

                this._readTask = null;

                this._socket = null;

                disconnected = true;
            }
            catch(Exception)
            {
                // Reached, for example, when Disconnect runs before Connect while _socket is still
                // null; the state then stays unchanged.
                return false;
            }

            ConnectionState = ConnectionState.Disconnected;

            return disconnected;
        }

        private void ReadingThreadEntry()
        {

            IPEndPoint listenerPoint = new IPEndPoint(IPAddress.Any, Port);

            while (!_exit)
            {
                // Receive blocks and overwrites listenerPoint with the sender of each datagram.
                var message = this._socket.Receive(ref listenerPoint);

                if (this.MessageReceived != null)
                {
                    try
                    {
                        // Handler exceptions are ignored so that one failing callback cannot stop
                        // the read loop.
                        this.MessageReceived.Invoke(this, new MessageReceivedArgs(message, message.Length));
                    }
                    catch(Exception) { }
                }
            }
        }

        public void PushMessage(byte[] message)
        {
            // Sending before Connect or after Disconnect does nothing.
            if (this._socket == null)
                return;

            try
            {
                this._socket.Send(message, message.Length);
            }
            catch(Exception) { }
        }

        #endregion


        #region Member Variables

        private UdpClient _socket;
        private System.Threading.Tasks.Task 	                    _readTask;

        #endregion
    }
}
