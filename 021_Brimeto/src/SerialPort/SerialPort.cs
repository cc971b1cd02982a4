/*
 * Connects a native serial library's callbacks to managed serial ports, each identified by the
 * handle the native side passes in. InitNative hands seven static delegates to the native side
 * once. The native side then calls OpenPort, which builds a SerialPort, opens the device, gives
 * the native side its two unmanaged buffers, and records the port in a handle-keyed table. The
 * other callbacks look the port up in that table under a lock, forward to an instance method, and
 * return -1 for an unknown handle. Each open port runs a background loop that tracks modem-line
 * events and pushes received bytes into a ReadStream. Read drains that stream into the shared read
 * buffer, and Write sends what the native side has placed in the write buffer.
 */
namespace Brimeto.SerialPort
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    internal partial class SerialPort
    {
        /// <summary>
        /// Each delegate type mirrors one native callback signature, and Cdecl must match how the
        /// native library calls the function pointers.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int serial_open(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string device, int buffer_size);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int serial_close(IntPtr handle);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int serial_setParameter(IntPtr handle, int baudrate);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int serial_setDTR(IntPtr handle, int on);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int serial_read(IntPtr handle, int length, int timeout);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int serial_write(IntPtr handle, int length);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int serial_getCDS(IntPtr handle);

        /// <summary>
        /// Registers the seven callbacks in one call, and the native side keeps their function
        /// pointers for later calls.
        /// </summary>
        [DllImport("XnpClient", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SerialPort_InitCallback(
            serial_open serial_open,
            serial_close serial_close,
            serial_setParameter serial_setParameter,
            serial_setDTR serial_setDTR,
            serial_read serial_read,
            serial_write serial_write,
            serial_getCDS serial_getCDS);
        /// <summary>
        /// The buffer registered here is the one Read fills, so the native side reads received
        /// bytes from it after ReadPort returns.
        /// </summary>
        [DllImport("XnpClient", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SerialPort_SetReadBuffer(IntPtr handle, IntPtr buffer, int buffer_length);
        /// <summary>
        /// The native side writes outgoing bytes into this buffer before calling WritePort with
        /// their count.
        /// </summary>
        [DllImport("XnpClient", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SerialPort_SetWriteBuffer(IntPtr handle, IntPtr buffer, int buffer_length);
        [DllImport("XnpClient", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SerialPort_OnSerialEvent(IntPtr handle, int serial_event);

        private const string native_lib_name = "XnpClient";

        /// <summary>
        /// Maps each native handle to a GCHandle for its SerialPort, which keeps the port reachable
        /// so its finalizer cannot free buffers the native side still points to; every access is
        /// under lock(ports).
        /// </summary>
        private static Dictionary<IntPtr, GCHandle> ports = new Dictionary<IntPtr, GCHandle>();

        private static bool native_initialized = false;
        /// <summary>
        /// The delegates are held in static fields so they live as long as the process, because a
        /// collected delegate would leave the native side with a dangling function pointer.
        /// </summary>
        private static serial_open fn_serial_open = new serial_open(OpenPort);
        private static serial_close fn_serial_close = new serial_close(ClosePort);
        private static serial_setParameter fn_serial_setParameter = new serial_setParameter(SetSerialParameter);
        private static serial_setDTR fn_serial_setDTR = new serial_setDTR(SerialDTR);
        private static serial_read fn_serial_read = new serial_read(ReadPort);
        private static serial_write fn_serial_write = new serial_write(WritePort);
        private static serial_getCDS fn_serial_getCDS = new serial_getCDS(GetCDS);

        public static void InitNative()
        {
            // A second call returns at once, so the callbacks are registered a single time.
            if (native_initialized)
            {
                return;
            }

            SerialPort_InitCallback(fn_serial_open, fn_serial_close, fn_serial_setParameter, fn_serial_setDTR, fn_serial_read, fn_serial_write, fn_serial_getCDS);

            native_initialized = true;
        }

        /// <summary>
        /// Reopening a handle that is already registered first closes the old port, frees its
        /// GCHandle and removes its entry, so each handle maps to at most one port; the result is
        /// Open's, 0 or -1.
        /// </summary>
        private static int OpenPort(IntPtr handle, string device, int buffer_size)
        {
            GCHandle gch;
            lock (ports)
            {
                if (ports.ContainsKey(handle))
                {
                    gch = ports[handle];
                    SerialPort old_port = gch.Target as SerialPort;
                    if (old_port != null)
                    {
                        old_port.Close();
                    }
                    gch.Free();
                    ports.Remove(handle);
                }
            }

            // The constructor allocates both unmanaged buffers before Open can fail; a port that
            // fails to open is never registered, and its finalizer releases them.
            SerialPort port = new SerialPort(buffer_size, handle);
            int result = port.Open(device);
            if (result == 0)
            {
                SerialPort_SetReadBuffer(handle, port.read_buffer, port.buffer_size);
                SerialPort_SetWriteBuffer(handle, port.write_buffer, port.buffer_size);
                // Registration happens under the lock and only after a successful open, so a
                // failed open leaves no entry and the native side gets no buffers.
                lock (ports)
                {
                    ports.Add(handle, GCHandle.Alloc(port));
                }
            }

            return result;
        }

        /// <summary>
        /// A failed Close returns its code and leaves the entry in place, so the handle stays
        /// usable; success frees the GCHandle so the port and its buffers can be collected, and an
        /// unknown handle gives -1.
        /// </summary>
        private static int ClosePort(IntPtr handle)
        {
            GCHandle gch;
            lock (ports)
            {
                if (ports.ContainsKey(handle))
                {
                    gch = ports[handle];
                    SerialPort port = gch.Target as SerialPort;
                    int result = port.Close();

                    if (result != 0)
                    {
                        return result;
                    }

                    gch.Free();
                    ports.Remove(handle);
                    return 0;
                }
            }

            return -1;
        }

        private static int SetSerialParameter(IntPtr handle, int baudrate)
        {
            SerialPort port = null;

            GCHandle gch;
            // Only the GCHandle is fetched under the lock, and the port call runs after it is
            // released, so a slow call does not block other handles; the same pattern repeats in
            // the callbacks below.
            lock (ports)
            {
                if (ports.ContainsKey(handle))
                {
                    gch = ports[handle];
                }
                else return -1;
            }

            port = gch.Target as SerialPort;
            if (port != null)
            {
                return port.SetSerialParameter(baudrate);
            }

            return -1;
        }

        private static int SerialDTR(IntPtr handle, int on)
        {
            SerialPort port = null;

            GCHandle gch;
            lock (ports)
            {
                if (ports.ContainsKey(handle))
                {
                    gch = ports[handle];
                }
                else return -1;
            }

            port = gch.Target as SerialPort;
            if (port != null)
            {
                return port.SerialDTR(on);
            }

            return -1;
        }

        private static int ReadPort(IntPtr handle, int length, int timeout)
        {
            SerialPort port = null;

            GCHandle gch;
            lock (ports)
            {
                if (ports.ContainsKey(handle))
                {
                    gch = ports[handle];
                }
                else return -1;
            }

            port = gch.Target as SerialPort;
            if (port != null)
            {
                return port.Read(length, timeout);
            }

            return -1;
        }

        private static int WritePort(IntPtr handle, int length)
        {
            SerialPort port = null;

            GCHandle gch;
            lock (ports)
            {
                if (ports.ContainsKey(handle))
                {
                    gch = ports[handle];
                }
                else return -1;
            }

            port = gch.Target as SerialPort;
            if (port != null)
            {
                return port.Write(length);
            }

            return -1;
        }

        private static int GetCDS(IntPtr handle)
        {
            SerialPort port = null;

            GCHandle gch;
            lock (ports)
            {
                if (ports.ContainsKey(handle))
                {
                    gch = ports[handle];
                }
                else return -1;
            }

            port = gch.Target as SerialPort;
            if (port != null)
            {
                return port.GetCDS();
            }

            return -1;
        }

        /// <summary>
        /// -1 means not open; every instance method checks it, and EventLoop keeps running only
        /// while it holds another value.
        /// </summary>
        private int serial_handle = -1;
        private readonly int buffer_size;
        private readonly IntPtr read_buffer;
        private readonly IntPtr write_buffer;
        private readonly IntPtr native_handle;

        /// <summary>
        /// Scratch array that EventLoop reads device bytes into before pushing them to read_stream.
        /// </summary>
        private byte[] buffer;
        private ReadStream read_stream;

        /// <summary>
        /// Signalled when EventLoop exits.
        /// </summary>
        private ManualResetEvent event_loop_end = null;

        /// <summary>
        /// Holds the latest status of whichever modem line EventLoop latched first, and GetCDS
        /// returns it.
        /// </summary>
        private int event_changed;

        /// <summary>
        /// Both unmanaged buffers are buffer_size bytes, which is the limit that Read and the
        /// native side must respect.
        /// </summary>
        private SerialPort(int buffer_size, IntPtr native_handle)
        {
            this.buffer_size = buffer_size;
            this.native_handle = native_handle;
            this.read_buffer = Marshal.AllocHGlobal(buffer_size);
            this.write_buffer = Marshal.AllocHGlobal(buffer_size);
        }

        // open opens the serial target.
        private int Open(string device)
        {
            serial_handle = TcuSerialPinvoke.tcu_serial_open();

            if (serial_handle == -1)
            {
                return -1;
            }

            buffer = new byte[buffer_size];
            // The stream is created with ten times the transfer size, for example 5120 for a
            // buffer_size of 512.
            read_stream = new ReadStream(buffer_size * 10);

            event_loop_end = new ManualResetEvent(false);
            // The loop starts only after buffer and read_stream exist, because it uses both from
            // its first pass.
            Task.Run(this.EventLoop);

            return 0;
        }

        // SetSerialParameter sets the serial baud rate.
        private int SetSerialParameter(int baudrate)
        {
            if (serial_handle == -1)
            {
                return -1;
            }

            // The frame format is fixed at 8 data bits, 1 stop bit and no parity, so only the baud
            // rate varies; read_stream is reset after each change.
            TcuSerialPinvoke.tcu_serial_set_parameters(serial_handle, baudrate, 8, 1, 'N');

            read_stream.Reset();

            return 0;
        }

        // SerialDTR ons or offs the DTR of the serial.
        private int SerialDTR(int on)
        {
            if (serial_handle != -1)
            {
                TcuSerialPinvoke.tcu_serial_set_dtr(serial_handle, on);
                return 0;
            }

            return -1;
        }

        /// <summary>
        /// Formats the first length bytes as uppercase hex with no separators, for example {0x0A,
        /// 0xFF} becomes "0AFF", and a length of zero or less gives an empty string.
        /// </summary>
        private static string readableByteArray(byte[] ba, int length)
        {
            if (length <= 0)
                return string.Empty;

            StringBuilder _dsp = new StringBuilder(ba.Length * 2);
            for (int i = 0; i < length; i++)
            {
                _dsp.AppendFormat("{0:X2}", ba[i]);
            }

            return _dsp.ToString();
        }

        // Read reads data from serial.
        private int Read(int length, int timeout)
        {
            // Clamped because the result is copied into read_buffer, which holds buffer_size
            // bytes; with a 1024-byte buffer, a request for 4096 returns at most 1024.
            if (length > buffer_size)
            {
                length = buffer_size;
            }

            if (serial_handle == -1)
            {
                return -1;
            }

            byte[] data = new byte[length];
            int result = this.read_stream.Read(data, length, timeout);
            // Only a positive count is copied, so a timeout or error result reaches the native
            // side without touching read_buffer.
            if (result > 0)
            {
                Marshal.Copy(data, 0, this.read_buffer, result);
            }

            return result;
        }

        // Write writes data from write_buffer to serial.
        private int Write(int length)
        {
            // Copies length bytes out of write_buffer and returns the count tcu_serial_write
            // reports; a closed port or any exception gives -1.
            try
            {
                if (serial_handle != -1)
                {
                    byte[] result = new byte[length];
                    Marshal.Copy(this.write_buffer, result, 0, length);
                    length = TcuSerialPinvoke.tcu_serial_write(serial_handle, result, length);
                }
                else
                {
                    length = -1;
                }
            }
            catch (Exception)
            {
                length = -1;
            }

            return length;
        }

        // GetCDS returns the value of CDS, or -1.
        private int GetCDS()
        {
            // Stays 0 until EventLoop records a DCD or RING change.
            if (serial_handle != -1)
            {
                return this.event_changed;
            }

            return -1;
        }

        /// <summary>
        /// Runs only after ClosePort frees the GCHandle, or for a port that never registered, so
        /// the native side no longer holds these buffers.
        /// </summary>
        ~SerialPort()
        {
            Marshal.FreeHGlobal(read_buffer);
            Marshal.FreeHGlobal(write_buffer);
        }

        /// <summary>
        /// Each pass polls event counts and line status, then reads for up to 100 with
        /// tcu_serial_read, and that read timeout paces the loop.
        /// </summary>
        private void EventLoop()
        {
            int[] event_count = new int[4];
            int[] last_event_count = new int[4];
            int[] tcu_serial_modem_status = new int[4];
            // Latches the first line that changes, 0 for DCD and 1 for RING, and only that line
            // then updates event_changed; if RING changes first, later DCD changes are only
            // logged.
            int which_event = -1;

            while (serial_handle != -1)
            {
                int result = TcuSerialPinvoke.tcu_serial_get_event_count(serial_handle, event_count);
                if (result == 0)
                {
                    result = TcuSerialPinvoke.tcu_serial_get_event_stat(serial_handle, tcu_serial_modem_status);
                }
                // Counts and status are compared only when both native calls returned 0.
                if (result == 0)
                {
                    if (event_count[0] != last_event_count[0])
                    {
                        Android.Util.Log.Debug("SerialPort Event DCD: ", tcu_serial_modem_status[0].ToString());
                        if (which_event == -1)
                        {
                            which_event = 0;
                        }
                        if (which_event == 0)
                        {
                            event_changed = tcu_serial_modem_status[0];
                        }
                    }

                    if (event_count[1] != last_event_count[1])
                    {
                        Android.Util.Log.Debug("SerialPort Event RING: ", tcu_serial_modem_status[1].ToString());
                        if (which_event == -1)
                        {
                            which_event = 1;
                        }
                        if (which_event == 1)
                        {
                            this.event_changed = tcu_serial_modem_status[1];
                        }
                    }
                    if (event_count[2] != last_event_count[2])
                    {
                        Android.Util.Log.Debug("SerialPort Event DSR: ", tcu_serial_modem_status[2].ToString());
                    }

                    if (event_count[3] != last_event_count[3])
                    {
                        Android.Util.Log.Debug("SerialPort Event CTS: ", tcu_serial_modem_status[3].ToString());
                    }
                    // Saving the counts means the next pass reports only changes that happen after
                    // this one.
                    last_event_count[0] = event_count[0];
                    last_event_count[1] = event_count[1];
                    last_event_count[2] = event_count[2];
                    last_event_count[3] = event_count[3];
                }
                // An exception from the read ends the loop, and event_loop_end is then set.
                try
                {
                    int read_count = TcuSerialPinvoke.tcu_serial_read(serial_handle, buffer, buffer_size, 100);
                    if (read_count > 0)
                    {
                        read_stream.Push(buffer, read_count);
                    }
                }
                catch
                {
                    break;
                }
            }

            event_loop_end.Set();
        }
    }
}
