/*
 * Wraps Android Bluetooth sockets behind the program's connection interfaces.
 * BluetoothConnectionServer listens on a named service UUID and turns an accepted socket into a
 * client. BluetoothConnectionClient opens an outgoing socket from a description and exposes it as
 * a .NET Stream. Two value-like description types let the factories find existing objects. A
 * server built from a BluetoothServerDesc opens its listener in Start, and AcceptClient or
 * AcceptClientAsync waits for one peer and then closes that listener. A client built from a
 * BluetoothClientDesc creates its socket lazily inside Connect or ConnectAsync, while one built
 * from a live socket has its stream at once; Disconnect, Stop and disposal all end in each class's
 * ClearSocket.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Brimeto.Ems.Cross;
using Brimeto.Ems.Bsi.Communication;
using Brimeto.Ems.Bsl.Device;

using Java.Util;
using Android.Bluetooth;

namespace Brimeto.Ems.Bsl.Communication
{
    [Code(Developers.Null)]
    internal class BluetoothConnectionServer : DisposableObject, IConnectionServer
    {
        /// <summary>
        /// Set only by the description constructor; a server built around an existing socket leaves
        /// it null.
        /// </summary>
        public BluetoothServerDesc Description { get; private set; }

        /// <summary>
        /// Takes over a socket that is already listening, so AcceptClient can be called without
        /// Start; Description stays null.
        /// </summary>
        public BluetoothConnectionServer(BluetoothServerSocket socket)
        {
            if (socket == null)
            {
                throw new ArgumentNullException();
            }

            _socket = socket;
        }

        public BluetoothConnectionServer(BluetoothServerDesc desc)
        {
            Description = desc;
        }

        /// <summary>
        /// Closes any previous listener before opening a new one, so repeated calls do not leave
        /// two sockets open on this object. Any exception from the controller is swallowed, and
        /// both that case and a null socket are reported as false.
        /// </summary>
        public bool Start()
        {
            ClearSocket();

            try
            {
                _socket = BluetoothController.Instance.CreateBluetoothDeviceSocketServer(Description.Name, Description.Uuid);
            }
            catch (Exception)
            {
                _socket = null;
            }

            if (_socket == null)
            {
                return false;
            }

            return true;
        }

        public void Stop()
        {
            ClearSocket();
        }

        /// <summary>
        /// Blocks until a peer connects. After one accept the listener is closed, so each
        /// successful Start yields at most one client and Start must run again before the next
        /// accept. Any exception, including the one raised when no listener is held, becomes a null
        /// return.
        /// </summary>
        public IConnectionClient AcceptClient()
        {
            BluetoothSocket bsocket = null;

            try
            {
                bsocket = _socket.Accept();

                //Should stop listening
                ClearSocket();
            }
            catch(Exception)
            {
                bsocket = null;
            }

            if (bsocket == null)
            {
                return null;
            }

            return new BluetoothConnectionClient(bsocket);
        }

        /// <summary>
        /// The continuation returns null for a faulted, cancelled or empty accept, and it closes
        /// the listener only once a socket has actually arrived. The checks short-circuit so
        /// t.Result is read only after the task has run to completion, because reading it on a
        /// faulted task would throw.
        /// </summary>
        public Task<IConnectionClient> AcceptClientAsync()
        {
            return _socket.AcceptAsync().ContinueWith<IConnectionClient>((t) =>
            {
                if (t.IsFaulted || t.Status != TaskStatus.RanToCompletion || t.Exception != null || t.Result == null)
                {
                    return null;
                }

                //Should stop listening
                ClearSocket();

                return new BluetoothConnectionClient(t.Result);
            });
        }

        protected override void ReleaseUnmanagedResources()
        {
        }

        protected override void ReleaseManagedResources()
        {
            ClearSocket();
        }

        /// <summary>
        /// Called from Start, Stop, both accept paths and disposal. Under the lock, a second caller
        /// finds _socket already null and does nothing, so an async accept continuation and a Stop
        /// running together close the socket once.
        /// </summary>
        private void ClearSocket()
        {
            lock (_lock)
            {
                if (_socket != null)
                {
                    _socket.Close();
                    _socket.Dispose();
                    _socket = null;
                }
            }
        }

        private BluetoothServerSocket _socket;
        /// <summary>
        /// Object the server locks while it closes and nulls _socket.
        /// </summary>
        private object _lock = new object();
    }

    [Code(Developers.Null)]
    internal class BluetoothConnectionClient : DisposableObject, IConnectionClient
    {
        public BluetoothClientDesc Description { get; private set; }

        /// <summary>
        /// Wraps a socket that is already connected, such as one returned by the server's accept.
        /// Description stays null, so Connect and ConnectAsync on such a client return false at
        /// once.
        /// </summary>
        public BluetoothConnectionClient(BluetoothSocket socket)
        {
            if (socket == null)
            {
                throw new ArgumentNullException();
            }

            _socket = socket;
            _bstream = new BluetoothStream(_socket);
        }
        public BluetoothConnectionClient(BluetoothClientDesc desc)
        {
            Description = desc;
        }

        /// <summary>
        /// Null until a socket exists and reset to null by ClearSocket, so callers fetch it again
        /// after each successful Connect.
        /// </summary>
        public Stream Stream 
        {
            get
            { 
                return _bstream; 
            }
        }

        /// <summary>
        /// Creates the socket only on the first call or after ClearSocket has dropped it; an
        /// existing socket is reused and connected again. A failure during creation or connect
        /// closes and clears both socket and stream and returns false, so the next call starts from
        /// a new socket.
        /// </summary>
        public bool Connect()
        {
            if (Description == null)
            {
                return false;
            }

            if (_socket == null)
            {
                try
                {
                    _socket = BluetoothController.Instance.CreateBluetoothDeviceSocketClient(Description.Address, Description.Uuid, Description.Insecure, Description.CheckBond, Description.RFSocket);
                }
                catch (Exception)
                {
                    ClearSocket();

                    return false;
                }

                if (_socket == null)
                {
                    return false;
                }

                _bstream = new BluetoothStream(_socket);

                // A zero timeout, which the factory fills in when the pack has none, skips this
                // assignment.
                if (Description.ReadTimeout > 0)
                {
                    _bstream.ReadTimeout = Description.ReadTimeout;
                }

                if (Description.WriteTimeout > 0)
                {
                    _bstream.WriteTimeout = Description.WriteTimeout;
                }
            }

            // Reached both for a socket created just above and for one kept from an earlier call.
            try
            {
                _socket.Connect();

                return true;
            }
            catch(Java.IO.IOException)
            {
                ClearSocket();

                return false;
            }
            catch (Exception)
            {
                ClearSocket();

                return false;
            }
        }

        /// <summary>
        /// Mirrors Connect: a socket and stream are created only when none is held, and the connect
        /// itself runs as a task.
        /// </summary>
        public Task<bool> ConnectAsync()
        {
            if (Description == null)
            {
                return Task.FromResult(false);
            }

            if (_socket == null)
            {
                _socket = BluetoothController.Instance.CreateBluetoothDeviceSocketClient(Description.Address, Description.Uuid, Description.Insecure, Description.CheckBond, Description.RFSocket);

                if (_socket == null)
                {
                    return Task.FromResult(false);
                }

                _bstream = new BluetoothStream(_socket);

                if (Description.ReadTimeout > 0)
                {
                    _bstream.ReadTimeout = Description.ReadTimeout;
                }

                if (Description.WriteTimeout > 0)
                {
                    _bstream.WriteTimeout = Description.WriteTimeout;
                } 
            }

            // Any exception on the task counts as failure and clears socket and stream, so the
            // next attempt recreates them; otherwise the result is true.
            return _socket.ConnectAsync().ContinueWith((t) =>
            {
                if (t.Exception == null)
                {
                    return true;
                }

                ClearSocket();

                return false;
            });
        }

        public void Disconnect()
        {
            ClearSocket();
        }

        protected override void ReleaseUnmanagedResources() 
        {
        }

        protected override void ReleaseManagedResources() 
        {
            ClearSocket();
        }

        /// <summary>
        /// Closes the stream first, because its Close shuts the socket's input and output streams,
        /// then the socket. Both fields end null, which is what makes Connect build a new socket
        /// next time.
        /// </summary>
        private void ClearSocket() 
        {
            if (_bstream != null)
            {
                _bstream.Close();
                _bstream = null;
            }

            if (_socket != null) 
            {
                _socket.Close();
                _socket.Dispose();
                _socket = null;
            }
        }

        private BluetoothSocket _socket;
        private BluetoothStream _bstream;
    }

    /// <summary>
    /// Adapts the socket's Java input and output streams to a forward-only .NET Stream, turning
    /// Java IO errors into System.IO.IOException with the original as inner exception.
    /// </summary>
    [Code(Developers.Null)]
    internal class BluetoothStream : Stream 
    {
        internal BluetoothStream(BluetoothSocket socket) 
        {
            if (socket == null) 
            {
                throw new ArgumentNullException();
            }

            _socket = socket;
        }

        private readonly BluetoothSocket _socket;

        /// <summary>
        /// Returns the count the underlying input stream reports, which may be fewer bytes than
        /// requested.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            try 
            {
                return _socket.InputStream.Read(buffer, offset, count);
            }
            catch (Java.IO.IOException e) 
            {
                throw new IOException("Read exception", e);
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            try 
            {
                _socket.OutputStream.Write(buffer, offset, count);
            }
            catch (Java.IO.IOException e) 
            {
                throw new IOException("Write exception", e);
            }
        }

        public override bool CanRead {
            get { return _socket.InputStream.CanRead; }
        }

        public override bool CanSeek {
            get { return false; }
        }

        public override bool CanWrite {
            get { return _socket.OutputStream.CanWrite; }
        }

        public override void Flush()
        {
            _socket.InputStream.Flush();
            _socket.OutputStream.Flush();
        }

        /// <summary>
        /// Closes only the socket's two streams; the owning client closes the socket itself in
        /// ClearSocket right after calling this.
        /// </summary>
        public override void Close()
        {
            _socket.OutputStream.Close();
            _socket.InputStream.Close();            
        }

        #region Unsupported操作
        /// <summary>
        /// Length, Position and Seek report 0 and the setters do nothing; CanSeek is false, so
        /// callers that check it will not use them.
        /// </summary>
        public override long Length {
            get { return 0; }
        }

        public override long Position {
            get {
                return 0;
            }
            set {
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return 0;
        }

        public override void SetLength(long value)
        {
        }
        #endregion

    }

    [Code(Developers.Null)]
    internal class BluetoothUUid
    {
        /// <summary>
        /// Default service UUID for client and server descriptions when the parameter pack has no
        /// Uuid key.
        /// </summary>
        public const string SPP_UUID = "00001101-0000-1000-8000-00805F9B34FB";
    }

    /// <summary>
    /// Identity of a listening service; the server factory reuses an existing server whose name and
    /// UUID both match.
    /// </summary>
    [Code(Developers.Null)]
    internal class BluetoothServerDesc
    {
        public BluetoothServerDesc(string name, string uuid)
        {
            Name = name;
            Uuid = uuid;
        }

        public string Name { get; private set;}
        public string Uuid { get; private set;}

        /// <summary>
        /// Requires the exact runtime type, so a subclass instance never equals this class. Strings
        /// are compared ordinally and case-sensitively, so the same UUID written in upper and in
        /// lower case counts as different.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == this)
            {
                return true;
            }

            if (obj.GetType() != typeof(BluetoothServerDesc))
            {
                return false;
            }

            var other = obj as BluetoothServerDesc;

            return (Name.Equals(other.Name) && Uuid.Equals(other.Uuid));
        }

        /// <summary>
        /// XOR of the two string hashes; equal name and UUID always give equal hashes, which keeps
        /// it consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return (Name.GetHashCode() ^ Uuid.GetHashCode());
        }
    }

    /// <summary>
    /// All settings used to open an outgoing socket; the client factory reuses a client only when
    /// all seven values match.
    /// </summary>
    [Code(Developers.Null)]
    internal class BluetoothClientDesc
    {
        public BluetoothClientDesc(string address, string uuid, bool insecure, bool check_bond, bool rf_socket, int read_timeout = 0, int write_timeout = 0)
        {
            Address = address;
            Uuid = uuid;
            Insecure = insecure;
            CheckBond = check_bond;
            RFSocket = rf_socket;
            ReadTimeout = read_timeout;
            WriteTimeout = write_timeout;
        }

        public string Address { get; private set; }
        public string Uuid { get; private set; }
        public bool Insecure { get; private set; }
        public bool CheckBond { get; private set; }
        public bool RFSocket { get; private set; }
        public int ReadTimeout { get; private set; }
        public int WriteTimeout { get; private set; }

        /// <summary>
        /// Same exact-type rule as the server description; the timeouts take part too, so two
        /// descriptions that differ only in ReadTimeout yield two separate clients.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == this)
            {
                return true;
            }

            if (obj.GetType() != typeof(BluetoothClientDesc))
            {
                return false;
            }

            var other = obj as BluetoothClientDesc;

            return  (Address.Equals(other.Address) && 
                    Uuid.Equals(other.Uuid) &&
                    Insecure == other.Insecure &&
                    CheckBond == other.CheckBond &&
                    RFSocket == other.RFSocket &&
                    ReadTimeout == other.ReadTimeout &&
                    WriteTimeout == other.WriteTimeout);
        }

        /// <summary>
        /// Each bool contributes 1 or 0 and each int its own value, so for example a ReadTimeout of
        /// 500 XORs 500 into the combined string hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (Address.GetHashCode() ^ Uuid.GetHashCode() ^ 
                Insecure.GetHashCode() ^ CheckBond.GetHashCode() ^ RFSocket.GetHashCode() ^
                ReadTimeout.GetHashCode() ^ WriteTimeout.GetHashCode());
        }
    }
}
