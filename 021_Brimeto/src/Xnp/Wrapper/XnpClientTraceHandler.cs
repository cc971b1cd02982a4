/*
 * Sets up two independent traces for one XNP client: a UTF-8 text trace fed by callbacks
 * registered on a native link, and a binary traffic trace that records requests, responses and
 * events. Callers set file names, append flags and optional external trace callbacks first, then
 * call InitClientTrace with a link handle and InitClientTrafficTrace. The traffic writer must be
 * open before the Handle methods record anything. A file named wrapper.trace in the working
 * directory supplies default file names, based on the client name, when none was set. A nonzero
 * m_linkHandle marks a live native registration. The writer fields decide whether each trace is
 * on.
 */
using System;
using System.IO;
using System.Text;

using Brimeto.Core.CommonTypes;
using Brimeto.Core.Supervisor;
using Brimeto.Core.XnpProtocol;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Xnp.XnpClient.Interop;

namespace Brimeto.Xnp.Wrapper
{
    internal class XnpClientTraceHandler
    {
        /// <summary>
        /// An empty name means no text trace file is opened, though native callbacks may still be
        /// registered to forward to the external callbacks.
        /// </summary>
        private string m_clientTraceFileName = string.Empty;
        private string m_clientTrafficTraceFileName = string.Empty;
        private readonly IXnpClientBase m_localClient;

        /// <summary>
        /// Zero means no callbacks are registered on the native side. It is set only after
        /// registration succeeds and reset only after unregistration succeeds.
        /// </summary>
        private nint m_linkHandle;

        /// <summary>
        /// Receives every raw buffer passed to the Handle methods, whether or not the traffic file
        /// is open.
        /// </summary>
        private XnpTrafficCallback m_trafficCallback;
        private BinaryWriter m_trafficTraceWriter;

        private bool m_appendClientTraffic;
        private bool m_appendClientTrace;

        private StreamWriter m_traceWriter;
        /// <summary>
        /// External trace callbacks supplied by the caller; both must be set before anything is
        /// forwarded to them.
        /// </summary>
        private XnpClientApi.XnpClientIsTraceActiveCallback m_xnpIsTraceActiveCallback;
        private XnpClientApi.XnpClientTraceEventCallback m_xnpTraceEventCallback;
        /// <summary>
        /// These readonly delegates live as long as this object, so the native side never calls
        /// through a function pointer whose delegate has been collected.
        /// </summary>
        private readonly XnpClientApi.XnpClientIsTraceActiveCallback m_xnpIsTraceActiveCallbackHandler;
        private readonly XnpClientApi.XnpClientTraceEventCallback m_xnpTraceEventCallbackHandler;

        public XnpClientTraceHandler(IXnpClientBase xnpClient)
        {
            // Bound once here so that the same delegate instances back every pointer handed to the
            // native API.
            m_xnpIsTraceActiveCallbackHandler = this.IsTraceActiveCallback;
            m_xnpTraceEventCallbackHandler = this.TraceEventCallback;

            m_localClient = xnpClient;
            m_linkHandle = (System.IntPtr)0;
        }

        public string ClientTrafficTraceFile
        {
            get
            {
                return m_clientTrafficTraceFileName;
            }
            set
            {
                // With the first call the traffic trace stream is undefined...
                if (this.IsTrafficTraceEnabled() && (m_clientTrafficTraceFileName != value))
                {
                    DisableClientTrafficTrace();
                }

                m_clientTrafficTraceFileName = value;
            }
        }

        public bool AppendClientTrafficTrace
        {
            get
            {
                return m_appendClientTraffic;
            }
            set
            {
                m_appendClientTraffic = value;
            }
        }

        public string ClientTraceFile
        {
            get
            {
                return m_clientTraceFileName;
            }
            set
            {
                // With the first call the trace stream is undefined...
                if (this.IsClientTraceEnabled() && (m_clientTraceFileName != value))
                {
                    DisableClientTrace();
                }

                m_clientTraceFileName = value;
            }
        }

        public bool AppendClientTrace
        {
            get
            {
                return m_appendClientTrace;
            }
            set
            {
                m_appendClientTrace = value;                
            }
        }

        /// <summary>
        /// Always starts by tearing down any previous registration and file. Exceptions are caught,
        /// the trace is disabled again and a message goes to the console, so failures do not reach
        /// the caller.
        /// </summary>
        public void InitClientTrace(System.IntPtr linkHandle)
        {
            DisableClientTrace();

            if (string.IsNullOrEmpty(m_clientTraceFileName))
            {
                if (File.Exists("wrapper.trace"))
                {
                    AppendClientTrace = true;
                    // DisableClientTrace has already run, so the setter's own disable is a no-op
                    // here.
                    ClientTraceFile = string.Format("XnpClientTrace_{0}.txt", m_localClient.Name);
                }
            }

            // No trace output is required !?...
            if (string.IsNullOrEmpty(m_clientTraceFileName)
                && ((this.m_xnpTraceEventCallback == null)
                    || (this.m_xnpIsTraceActiveCallback == null)))
            {
                return;
            }
               
            // Set trace callbacks...
            try
            {
                if (!string.IsNullOrEmpty(m_clientTraceFileName))
                {
                    m_traceWriter = new StreamWriter(m_clientTraceFileName, AppendClientTrace, Encoding.UTF8);
                }

                // The failure is written to the trace file while it is still open, then rethrown
                // so the outer handler closes everything.
                try
                {
                    this.SetClientTraceCallbacks(linkHandle);
                }
                catch (Exception ex)
                {
                    this.LogToTraceFile("XnpClientTraceHandler: SetClientTraceCallbacks failed, " + ex.Message);
                    throw;
                }

                this.LogToTraceFile("XnpClientTraceHandler: Client trace enabled.");
            }
            catch (Exception ex)
            {
                this.DisableClientTrace();

                Console.WriteLine("XnpClientTraceHandler: InitClientTrace failed, " + ex.Message);               
            }
        }

        /// <summary>
        /// Unregisters first, then writes a closing line and closes the file. A failed
        /// unregistration is logged but the file is still closed. In that case m_linkHandle stays
        /// set.
        /// </summary>
        public void DisableClientTrace()
        {
            try
            {
                this.ClearClientTraceCallbacks();
            }
            catch (Exception ex)
            {
                this.LogToTraceFile("XnpClientTraceHandler: ClearClientTraceCallbacks failed, " + ex.Message);
            }

            if (m_traceWriter != null)
            {
                this.LogToTraceFile("XnpClientTraceHandler: Client trace disabled.");
                m_traceWriter.Close();
                m_traceWriter = null;
            }
        }

        public void InitClientTrafficTrace()
        {
            // With no name and no marker file, any open traffic file is closed and nothing is
            // started.
            if (string.IsNullOrEmpty(m_clientTrafficTraceFileName))
            {
                if (File.Exists("wrapper.trace"))
                {
                    AppendClientTrafficTrace = true;
                    ClientTrafficTraceFile = string.Format("XnpClientTraffic_{0}.trace", m_localClient.Name);
                }
                else
                {
                    DisableClientTrafficTrace();
                    return;
                }
            }

            // Traffic trace is already running...
            if (this.IsTrafficTraceEnabled())
            {
                return;
            }

            try
            {
                // The append flag chooses between adding to an existing file and truncating it.
                m_trafficTraceWriter = new BinaryWriter(new FileStream(m_clientTrafficTraceFileName, AppendClientTrafficTrace ? FileMode.Append : FileMode.Create, FileAccess.Write));
            }
            catch (Exception ex)
            {
                DisableClientTrafficTrace();

                Console.WriteLine("XnpClientTraceHandler: InitClientTrafficTrace failed, " + ex.Message);               
            }
        }

        public void DisableClientTrafficTrace()
        {
            if (m_trafficTraceWriter != null)
            {
                m_trafficTraceWriter.Close();
                m_trafficTraceWriter = null;
            }
        }

        public void SetTrafficCallback(XnpTrafficCallback xnpTrafficCallback)
        {
            m_trafficCallback = xnpTrafficCallback;
        }

        public void SetIsTraceActiveCallback(XnpClientApi.XnpClientIsTraceActiveCallback xnpClientIsTraceActiveCallback)
        {
            this.m_xnpIsTraceActiveCallback = xnpClientIsTraceActiveCallback;
        }

        public void SetTraceEventCallback(XnpClientApi.XnpClientTraceEventCallback xnpClientTraceEventCallback)
        {
            this.m_xnpTraceEventCallback = xnpClientTraceEventCallback;
        }

        /// <summary>
        /// The raw request buffer goes only to the traffic callback. The traced payload is rebuilt
        /// by serializing the request object. The device address is cast to ushort, so 0x10005 is
        /// stored as 5 while the name still shows "Device [?:65541]".
        /// </summary>
        public void HandleRequestSend(uint deviceAddress, FiHeader fiHeader, DeviceFuncBase request, int requestBufferLength, byte[] requestBuffer)
        {
            TrafficLogClient trafficLog = null;

            if(this.m_trafficCallback != null)
            {
                this.m_trafficCallback(requestBufferLength, requestBuffer);
            }

            if (this.IsTrafficTraceEnabled())
            {
                DeviceInfo deviceInfo = new DeviceInfo()
                {
                    Address = (TU16)(ushort)deviceAddress,
                    Name = (TStringA)("Device [?:" + deviceAddress + "]")
                };

                ClientInfo clientInfo = new ClientInfo()
                {
                    Address = (TU16)m_localClient.Address,
                    Name = (TStringA)m_localClient.Name
                };

                using (MemoryStream requestDataStream = new MemoryStream())
                {
                    using (BinaryWriter writer = new BinaryWriter(requestDataStream))
                    {
                        request.ToBinaryStream(writer);
                        // TrafficLogClient takes client info first, marking the record as
                        // client-to-device. The XNP header is left at its defaults.
                        trafficLog = new TrafficLogClient(clientInfo, deviceInfo, new XnpHeader(), fiHeader, new TBlob(requestDataStream.ToArray()));
                    }

                    this.LogToTrafficTraceLog(trafficLog);
                }
            }
        }

        /// <summary>
        /// Unlike the other handlers, the FI header and payload here come from the raw buffer
        /// itself. The header is parsed from the start, and the bytes up to responseBufferLength
        /// that follow it become the payload.
        /// </summary>
        public void HandleResponseReceive(uint deviceAddress, int responseBufferLength, byte[] responseBuffer)
        {
            TrafficLogDevice trafficLog = null;

            if (this.m_trafficCallback != null)
            {
                this.m_trafficCallback(responseBufferLength, responseBuffer);
            }

            if (this.IsTrafficTraceEnabled())
            {
                DeviceInfo deviceInfo = new DeviceInfo()
                {
                    Address = (TU16)(ushort)deviceAddress,
                    Name = (TStringA)("Device [?:" + deviceAddress + "]")
                };

                ClientInfo clientInfo = new ClientInfo()
                {
                    Address = (TU16)m_localClient.Address,
                    Name = (TStringA)m_localClient.Name
                };

                FiHeader responseFiHeader = new FiHeader();

                using (MemoryStream dataStream = new MemoryStream(responseBuffer))
                {
                    using (BinaryReader reader = new BinaryReader(dataStream))
                    {
                        responseFiHeader.ParseBinaryStream(reader, (1));

                        // Example: with responseBufferLength 20 and the header parse leaving the
                        // stream at 8, 12 bytes starting at offset 8 are copied.
                        long responseDataLength = responseBufferLength - dataStream.Position;
                        byte[] responseData = new byte[responseDataLength];
                        Array.Copy(responseBuffer, dataStream.Position, responseData, 0, responseDataLength);

                        // TrafficLogDevice takes device info first, marking the record as
                        // device-to-client.
                        trafficLog = new TrafficLogDevice(deviceInfo, clientInfo, new XnpHeader(), responseFiHeader, new TBlob(responseData));
                    }

                    this.LogToTrafficTraceLog(trafficLog);
                }
            }
        }

        /// <summary>
        /// Same flow as HandleRequestSend, but the event is recorded in the device-to-client
        /// direction.
        /// </summary>
        public void HandleServerEventReceive(uint deviceAddress, FiHeader fiHeader, DeviceFuncBase funcData, int eventBufferLength, byte[] eventBuffer)
        {
            TrafficLogDevice trafficLog = null;

            if (this.m_trafficCallback != null)
            {
                this.m_trafficCallback(eventBufferLength, eventBuffer);
            }

            if (this.IsTrafficTraceEnabled())
            {
                DeviceInfo deviceInfo = new DeviceInfo()
                {
                    Address = (TU16)(ushort)deviceAddress,
                    Name = (TStringA)("Device [?:" + deviceAddress + "]")
                };

                ClientInfo clientInfo = new ClientInfo()
                {
                    Address = (TU16)m_localClient.Address,
                    Name = (TStringA)m_localClient.Name
                };

                using (MemoryStream responseDataStream = new MemoryStream())
                {
                    using (BinaryWriter writer = new BinaryWriter(responseDataStream))
                    {
                        funcData.ToBinaryStream(writer);
                        trafficLog = new TrafficLogDevice(deviceInfo, clientInfo, new XnpHeader(), fiHeader, new TBlob(responseDataStream.ToArray()));
                    }

                    this.LogToTrafficTraceLog(trafficLog);
                }
            }
        }

        /// <summary>
        /// A client-originated event is recorded like a request, in the client-to-device direction.
        /// </summary>
        public void HandleClientEventSend(uint deviceAddress, FiHeader fiHeader, DeviceFuncBase funcData, int eventBufferLength, byte[] eventBuffer)
        {
            TrafficLogClient trafficLog = null;

            if (this.m_trafficCallback != null)
            {
                this.m_trafficCallback(eventBufferLength, eventBuffer);
            }

            if (this.IsTrafficTraceEnabled())
            {
                DeviceInfo deviceInfo = new DeviceInfo()
                {
                    Address = (TU16)(ushort)deviceAddress,
                    Name = (TStringA)("Device [?:" + deviceAddress + "]")
                };

                ClientInfo clientInfo = new ClientInfo()
                {
                    Address = (TU16)m_localClient.Address,
                    Name = (TStringA)m_localClient.Name
                };

                using (MemoryStream responseDataStream = new MemoryStream())
                {
                    using (BinaryWriter writer = new BinaryWriter(responseDataStream))
                    {
                        funcData.ToBinaryStream(writer);
                        trafficLog = new TrafficLogClient(clientInfo, deviceInfo, new XnpHeader(), fiHeader, new TBlob(responseDataStream.ToArray()));
                    }

                    this.LogToTrafficTraceLog(trafficLog);
                }
            }
        }

        /// <summary>
        /// Values that are neither TrafficLogClient nor TrafficLogDevice are silently dropped. Each
        /// record is serialized, wrapped in a Trace_Event tagged with the value's Type_Id, and
        /// flushed right away.
        /// </summary>
        public void LogToTrafficTraceLog(DeviceValueType trafficLogData)
        {
            if (!this.IsTrafficTraceEnabled())
                return;

            // Don't even try, if there nothing in parameter!...
            if ((trafficLogData as TrafficLogClient == null) && (trafficLogData as TrafficLogDevice == null))
                return;

            DateTime nowInUTC = DateTime.Now;

            // FILETIME counts 100-nanosecond ticks and is split into 32-bit halves. For example
            // 0x01D0000012345678 gives a low word of 0x12345678 and a high word of 0x01D00000.
            long filetimeUinUTC = nowInUTC.ToFileTimeUtc();
            TSyncTime time = new TSyncTime((TU32)(uint)(filetimeUinUTC & 0xFFFFFFFFL), (TU32)(uint)(filetimeUinUTC >> 32));
            try
            {
                using (MemoryStream buffer = new MemoryStream())
                {
                    using (BinaryWriter writer = new BinaryWriter(buffer))
                    {
                        trafficLogData.ToBinaryStream(writer);
                    }

                    Trace_Event traceLog = new Trace_Event(new TraceHeader() { Timestamp = time, DataTypeId = (TU16)trafficLogData.Type_Id }, new TBlob(buffer.ToArray()));
                    traceLog.ToBinaryStream(m_trafficTraceWriter);
                    m_trafficTraceWriter.Flush();
                }
            }
            catch (Exception ex)
            {
                // Clearing the name goes through the setter, which closes the writer. Later
                // records are skipped until InitClientTrafficTrace opens a file again.
                ClientTrafficTraceFile = string.Empty;

                Console.WriteLine("LogToTrafficTraceLog: Caught exception, " + ex.Message);
            }
        }

        /// <summary>
        /// Does nothing when no text file is open. Each line is prefixed with a UTC timestamp and
        /// flushed at once.
        /// </summary>
        public void LogToTraceFile(string message)
        {
            if (this.m_traceWriter != null)
            {
                this.m_traceWriter.WriteLine("[{0}] {1}", DateTime.UtcNow.ToString("yy-MM-dd HH:mm:ss.fff"), message);
                this.m_traceWriter.Flush();
            }
        }

#region XNP Core Trace Callbacks...
        /// <summary>
        /// Asked by the native side whether to deliver events for a mask and channel. While the
        /// client trace is on, every event is accepted. Otherwise the external predicate decides.
        /// </summary>
        private bool IsTraceActiveCallback(uint traceMask, ushort channel)
        {
            if (this.IsClientTraceEnabled())
            {
                return true;
            }

            if ((this.m_xnpTraceEventCallback != null) && (this.m_xnpIsTraceActiveCallback != null))
            {
                return this.m_xnpIsTraceActiveCallback(traceMask, channel);
            }

            return false;
        }

        /// <summary>
        /// Runs on calls from the native side. Decoding errors are caught and printed so that they
        /// never leave this callback.
        /// </summary>
        private void TraceEventCallback(uint traceMask, ushort channel, int traceEventLength, byte[] traceEventBuffer)
        {
            if (this.IsClientTraceEnabled())
            {
                // Manage always the server log messages!...
                try
                {
                    Trace_Event trace_Event = new Trace_Event();
                    trace_Event.ParseBinaryStream(new BinaryReader(new MemoryStream(traceEventBuffer)), (1));

                    // Handles server log messages!...
                    if (trace_Event.TraceHeader.DataTypeId == (TU16)(ushort)21)
                    {
                        // Take the message as TStringA
                        TStringA logMessage = new TStringA();

                        logMessage.ParseBinaryStream(new BinaryReader(new MemoryStream(trace_Event.TraceData.Data)), (1));

                        this.LogToTraceFile((string)logMessage);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("TraceEventCallback called, Caught exception: {0}", ex.Message);
                }
            }

            // The external predicate is checked again, because this callback may have been reached
            // only because the file trace accepted everything.
            if ((this.m_xnpTraceEventCallback != null) && (this.m_xnpIsTraceActiveCallback != null) && this.m_xnpIsTraceActiveCallback(traceMask, channel))
            {
                this.m_xnpTraceEventCallback(traceMask, channel, traceEventLength, traceEventBuffer);
            }
        }

        /// <summary>
        /// Any earlier registration is removed first. m_linkHandle is stored only after the native
        /// call returns 0, so a failed call leaves the trace reported as disabled.
        /// </summary>
        private void SetClientTraceCallbacks(nint linkHandle)
        {
            if (m_linkHandle != (System.IntPtr)0)
            {
                ClearClientTraceCallbacks();
            }

            nint xnpIsTraceActiveCallbackPointer = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(this.m_xnpIsTraceActiveCallbackHandler);
            nint xnpTraceEventCallbackPointer = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(this.m_xnpTraceEventCallbackHandler);           

            int res = XnpClientApi.SetClientTraceCallbacks(linkHandle, xnpIsTraceActiveCallbackPointer, xnpTraceEventCallbackPointer);
            if (res != 0)
                throw new Exception(string.Format("XnpClientApi.SetClientTraceCallbacks call failed: {0}", XnpClientApi.ParseXnpClientResult(res)));

            m_linkHandle = linkHandle;
        }

        /// <summary>
        /// Unregisters by passing null function pointers. It returns at once when nothing is
        /// registered, and throws on a nonzero result without resetting m_linkHandle.
        /// </summary>
        private void ClearClientTraceCallbacks()
        {
            if (m_linkHandle == (System.IntPtr)0)
            {
                return;
            }

            nint xnpIsTraceActiveCallbackPointer = (System.IntPtr)0;
            nint xnpTraceEventCallbackPointer = (System.IntPtr)0;

            int res = XnpClientApi.SetClientTraceCallbacks(m_linkHandle, xnpIsTraceActiveCallbackPointer, xnpTraceEventCallbackPointer);
            if (res != 0)
                throw new Exception(string.Format("XnpClientApi.SetClientTraceCallbacks call failed: {0}", XnpClientApi.ParseXnpClientResult(res)));

            m_linkHandle = (System.IntPtr)0;
        }
#endregion

#region Private utility methods...
        /// <summary>
        /// Requires a live native registration, plus either an open text file or both external
        /// callbacks.
        /// </summary>
        private bool IsClientTraceEnabled()
        {
            if (this.m_linkHandle == (System.IntPtr)0)
                return false; // Trace should be initialized and enabled...

            // m_traceWriter != null means that traces are logged to a file...
            if (m_traceWriter != null)
                return true;

            // Both callbacks set means that traces are logged using the shared low level message handler...
            if ((this.m_xnpTraceEventCallback != null) && (this.m_xnpIsTraceActiveCallback != null))
                return true;

            return false;
        }

        /// <summary>
        /// The traffic trace has no native registration, so an open writer alone decides whether it
        /// is on.
        /// </summary>
        private bool IsTrafficTraceEnabled()
        {
            return (this.m_trafficTraceWriter != null);
        }
#endregion

    }
}
