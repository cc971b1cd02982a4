namespace Brimeto.Xnp.XnpClient.Interop
{
  using System;
  using System.Runtime.InteropServices;
  using System.Text;
 
    /// <summary>
    /// Container for the xnpclient API.
    /// </summary>
    internal partial class XnpClientApi
    {
        /// <summary>
        /// Default TCP client ping timeout.
        /// </summary>
        public const int DefaultTcpClientPing = 9000;

        /// <summary>
        /// Contains the XnpClient library shared library name.
        /// </summary>
        public const string LibName = "XnpClient";

        /// <summary>
        /// Callback called when checking if trace is active for a trace mask and channel.
        /// </summary>
        /// <param name="traceMask">The trace mask.</param>
        /// <param name="channel">The trace channel.</param>
        /// <returns>True if trace is active, otherwise false.</returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate bool XnpClientIsTraceActiveCallback(uint traceMask, ushort channel);

        /// <summary>
        /// Callback called when trace events are available.
        /// </summary>
        /// <param name="traceMask">The trace mask.</param>
        /// <param name="channel">The trace channel.</param>
        /// <param name="traceEventLength">The length of the trace event in bytes.</param>
        /// <param name="traceEventBuffer">The buffer containing the trace event.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void XnpClientTraceEventCallback(
            uint traceMask,
            ushort channel,
            int traceEventLength,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] traceEventBuffer);

        /// <summary>
        /// Callback called when the connection state of the link changes.
        /// </summary>
        /// <param name="clientAddress">The address of the client.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void XnpConnectCallback(uint clientAddress);

        /// <summary>
        /// Callback called when an event is delivered.
        /// </summary>
        /// <param name="deviceAddress">The device address.</param>
        /// <param name="length">The length of the event in bytes.</param>
        /// <param name="buffer">The buffer containing the event.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void XnpEventCallback(
            uint deviceAddress,
            int length,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] buffer);

        /// <summary>
        /// Callback called when a buffer has been received and just before it is processed.
        /// </summary>
        /// <param name="receivedLength">The length of the received buffer.</param>
        /// <param name="receivedBuffer">The received buffer.</param>
        /// <param name="modifiedLength">The length of the modified buffer.</param>
        /// <param name="modifiedBuffer">The modified buffer.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void XnpRawReceiveCallback(
            int receivedLength,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] byte[] receivedBuffer,
            out int modifiedLength,
            out byte[] modifiedBuffer);

        /// <summary>
        /// Callback called just before a buffer is sent on the link.
        /// </summary>
        /// <param name="sendLength">The length of the buffer to send.</param>
        /// <param name="sendBuffer">The buffer to send.</param>
        /// <param name="modifiedLength">The length of the modified buffer.</param>
        /// <param name="modifiedBuffer">The modified buffer.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void XnpRawSendCallback(
            int sendLength,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] byte[] sendBuffer,
            out int modifiedLength,
            out byte[] modifiedBuffer);
 
        /// <summary>
        /// Open and setup up a communication channel to server generated from a tcp/ip connection.
        /// This API also activates the connection.
        /// </summary>
        /// <param name="ipAddress">The ip address to connect to.</param>
        /// <param name="ipPort">The port number to use when connecting. Default primary port is 9173</param>
        /// <param name="timeout">The timeout specified in milliseconds used for the connection.</param>
        /// <param name="eventCallback">The event callback.</param>
        /// <param name="connectCallback">The disconnect callback.</param>
        /// <param name="linkHandle">The handled for the link.</param>
        /// <param name="clientAddress">The address of the client.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpConnectLink(
            [In, MarshalAs(UnmanagedType.LPStr)] string ipAddress,
            [In, MarshalAs(UnmanagedType.LPStr)] string ipPort,
            uint timeout,
            IntPtr eventCallback,
            IntPtr connectCallback,
            ref IntPtr linkHandle,
            ref uint clientAddress);

        /// <summary>
        /// Open and setup up a communication channel to server generated from a tcp/ip connection.
        /// This API also activates the connection.
        /// </summary>
        /// <param name="ipAddress">The ip address to connect to.</param>
        /// <param name="ipPort">The port number to use when connecting. Default primary port is 9173</param>
        /// <param name="timeout">The timeout specified in milliseconds used for the connection.</param>
        /// <param name="eventCallback">The event callback.</param>
        /// <param name="connectCallback">The disconnect callback.</param>
        /// <param name="linkHandle">The handled for the link.</param>
        /// <param name="clientAddress">The address of the client.</param>
        /// <param name="tcpPingTimeout">Send TCP\IP Ping keep-alive.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpConnectLinkEx(
            [In, MarshalAs(UnmanagedType.LPStr)] string ipAddress,
            [In, MarshalAs(UnmanagedType.LPStr)] string ipPort,
            uint timeout,
            IntPtr eventCallback,
            IntPtr connectCallback,
            ref IntPtr linkHandle,
            ref uint clientAddress,
            uint tcpPingTimeout);

        /// <summary>
        /// Open and setup up a communication channel to Cirronet.
        /// This API also activates the connection.
        /// </summary>
        /// <param name="comPortName">The name of the COM port. The name does not contain the "\\.\" prefix.</param>
        /// <param name="networkNumber">The network number. -1 for automatic networking (network sniffing), 0 for stand alone and 1, 2 and 3 for radio network 1, 2 and 3.</param>
        /// <param name="lockoutKey">The lockout key should be in the range 1-255. 0 is default and will not lockout anybody.</param>
        /// <param name="timeout">The timeout specified in milliseconds used for the connection.</param>
        /// <param name="eventCallback">The event callback.</param>
        /// <param name="connectCallback">The disconnect callback.</param>
        /// <param name="linkHandle">The handled for the link.</param>
        /// <param name="clientAddress">The address of the client.</param>
        /// <param name="pingTimeout">The ping timeout.</param>
        /// <param name="carrierDetectMethod">The carrier detect method.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpConnectLinkCirronet(
            [In, MarshalAs(UnmanagedType.LPWStr)] string comPortName,
            sbyte networkNumber,
            byte lockoutKey,
            uint timeout,
            IntPtr eventCallback,
            IntPtr connectCallback,
            ref IntPtr linkHandle,
            ref UInt32 clientAddress,
            uint pingTimeout,
            XnpClientCirronetCarrierDetectMethod carrierDetectMethod);

        /// <summary>
        /// Close the channel to the server specified in ipAddress and ipPort.
        /// </summary>
        /// <param name="linkHandle">The link handle used when closing the session.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpDisconnectLink(IntPtr linkHandle);

        /// <summary>
        /// Setup a new device connection.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="deviceAddress">The device address.</param>
        /// <param name="eventCallback">The callback to call when events are deliver.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpSetupConnection(
            IntPtr linkHandle,
            uint deviceAddress,
            IntPtr eventCallback);

        /// <summary>
        /// Delete an established device connection.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="deviceAddress">The device address.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpDeleteConnection(
            IntPtr linkHandle,
            uint deviceAddress);

        /// <summary>
        /// Sends a request to a device.
        /// </summary>
        /// <param name="linkHandle">The handle to the Link, obtained by calling XnpConnectivity.XnpConnectLink.</param>
        /// <param name="deviceAddress">The physical address of the device.</param>
        /// <param name="requestLength">The request length, specified in bytes.</param>
        /// <param name="requestBuffer">The request buffer containing the data to send to the device.</param>
        /// <param name="responseLength">The length of the buffer use for storing the response to the request.</param>
        /// <param name="responseBuffer">The response buffer containing the response to the request</param>
        /// <param name="useXnpCounter">Set the value to 1 to use the link counter. This parameter is for internal test purposes ONLY.  Normal use is to set this to 0.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpSendRequest(
            IntPtr linkHandle,
            UInt32 deviceAddress,
            int requestLength,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] requestBuffer,
            out Int32 responseLength,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] responseBuffer,
            Int32 useXnpCounter);

        /// <summary>
        /// Sends an event. The name event may be thought about as a subscription to something that the device is able to tell about if. This could be movements, changes in variables heights. The event is sent to the device itself but the net command CmdXupdate will also send the event out to any sender subscribed to it.
        /// </summary>
        /// <param name="linkHandle">The handle to the Link, obtained by calling connectivity.XnpConnectLink.</param>
        /// <param name="deviceAddress">The physical address of the device.</param>
        /// <param name="eventLength">The length of the event, specified in bytes.</param>
        /// <param name="eventBuffer">The buffer containing the event itself including type, header and dataset.</param>
        /// <param name="useXnpCounter">Use internally in XNP to control the counters</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpSendEvent(
            IntPtr linkHandle,
            UInt32 deviceAddress,
            int eventLength,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] eventBuffer,
            Int32 useXnpCounter);

        /// <summary>
        /// Sets raw callback parameters.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="rawReceiveCallback">The called when a buffer has been received and just before it is processed.</param>
        /// <param name="rawSendCallback">The called just before a buffer is send on the link.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetRawCallbacks(
            IntPtr linkHandle,
            IntPtr rawReceiveCallback,
            IntPtr rawSendCallback);

        /// <summary>
        /// Sets raw callback parameters.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="isTraceActiveCallback">The callback called when checking if trace is active for channel and mask.</param>
        /// <param name="traceEventCallback">The callback called when trace events are available</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetClientTraceCallbacks(
            IntPtr linkHandle,
            IntPtr isTraceActiveCallback,
            IntPtr traceEventCallback);

        /// <summary>
        /// Open a communication channel to Cirronet. A new network will be generated if no Cirronet
        /// in the area shares the same network number. After the XnpCreateLink call the device
        /// can response to requests. The link will be activated. To connect to the device a
        /// call to XnpSetupConnection() should be made afterwards.
        /// </summary>
        /// <param name="comPortName">The name of the COM port. The name does not contain the "\\.\" prefix.</param>
        /// <param name="networkNumber">The network number. -1 for automatic networking (network sniffing), 0 for stand alone and 1, 2 and 3 for radio network 1, 2 and 3.</param>
        /// <param name="lockoutKey">The lockout key should be in the range 1-255. 0 is default and will not lockout anybody.</param>
        /// <param name="eventCallback">The event callback.</param>
        /// <param name="connectCallback">The disconnect callback.</param>
        /// <param name="linkHandle">The handled for the link.</param>
        /// <param name="pingTimeout">The ping timeout.</param>
        /// <param name="carrierDetectMethod">The carrier detect method.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpCreateLinkCirronet(
            [In, MarshalAs(UnmanagedType.LPWStr)] string comPortName,
            sbyte networkNumber,
            byte lockoutKey,
            IntPtr eventCallback,
            IntPtr connectCallback,
            ref IntPtr linkHandle,
            uint pingTimeout,
            XnpClientCirronetCarrierDetectMethod carrierDetectMethod);

        /// <summary>
        /// Open a communication channel to the Data Collector. After the XnpCreateLinkTcp call
        /// the device can respond to requests. The link will be activated. To connect to the
        /// device a call to XnpSetupConnection() should be made afterwards.
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="ipPort">The IP port.</param>
        /// <param name="eventCallback">The event callback.</param>
        /// <param name="connectCallback">The connect callback.</param>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="pingTimeout">The TCP\\IP client ping timeout in milliseconds. Set to 0 to disable the ping mechanism</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpCreateLinkTcp(
            [In, MarshalAs(UnmanagedType.LPStr)] string ipAddress,
            [In, MarshalAs(UnmanagedType.LPStr)] string ipPort,
            IntPtr eventCallback,
            IntPtr connectCallback,
            ref IntPtr linkHandle,
            uint pingTimeout);

        /// <summary>
        /// Switch communication channel to Cirronet. The call to XnpSwitchLinkToCirronet closes the
        /// current active communication channel and initializes a new communication channel
        /// to use Cirronet radio communication. A new call to XnpSwitchLinkToCirronet will block
        /// the current communication channel. After the call to XnpSwitchLinkToCirronet device
        /// events can be send.
        /// NOTE: During execution, it is still possible to form requests and receive responses
        /// and events. The execution may not be stopped.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="comPortName">The name of the COM port. The name does not contain the "\\.\" prefix.</param>
        /// <param name="networkNumber">The network number. -1 for automatic networking (network sniffing), 0 for stand alone and 1, 2 and 3 for radio network 1, 2 and 3.</param>
        /// <param name="lockoutKey">The lockout key should be in the range 1-255. 0 is default and will not lockout anybody.</param>
        /// <param name="connectTimeout">The connect timeout.</param>
        /// <param name="pingTimeout">The ping timeout.</param>
        /// <param name="carrierDetectMethod">The carrier detect method.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SwitchLinkToCirronet(
            IntPtr linkHandle,
            [In, MarshalAs(UnmanagedType.LPWStr)] string comPortName,
            sbyte networkNumber,
            byte lockoutKey,
            uint connectTimeout,
            uint pingTimeout,
            XnpClientCirronetCarrierDetectMethod carrierDetectMethod);

        /// <summary>
        /// Switch communication channel to TCP\\IP. The call to XnpSwitchLinkToTcp closes the
        /// current active communication channel and initializes a new communication channel
        /// to use TCP\\IP socket communication. A new call to XnpSwitchLinkToTcp will block
        /// the current communication channel. After the call to XnpSwitchLinkToIP device
        /// events can be send.
        /// NOTE: During execution, it is still possible to form requests and receive responses
        /// and events. The execution may not be stopped.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="ipPort">The IP port.</param>
        /// <param name="connectTimeout">The connect timeout in milliseconds.</param>
        /// <param name="pingTimeout">The ping timeout.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SwitchLinkToTcp(
            IntPtr linkHandle,
            [In, MarshalAs(UnmanagedType.LPStr)] string ipAddress,
             [In, MarshalAs(UnmanagedType.LPStr)] string ipPort,
            uint connectTimeout,
            uint pingTimeout);

        /// <summary>
        /// Activate an already established communication link.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="clientAddress">An address given by addressing request.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpActivateLink(
            IntPtr linkHandle,
            uint timeout,
            ref uint clientAddress);

        /// <summary>
        /// Getter for the server driver protocol info.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="protocolTag">The protocol tag.</param>
        /// <param name="protocolTagSize">The size.</param>
        /// <param name="protocolVersion">The version.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XnpGetServerProtocolInfo(
            IntPtr linkHandle,
            [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder protocolTag,
            ref int protocolTagSize,
            out ushort protocolVersion);

        /// <summary>
        /// Open and setup up a communication channel to server generated from a tcp/ip connection.
        /// This API also activates the connection.
        /// </summary>
        /// <param name="ipAddress">The ip address to connect to.</param>
        /// <param name="ipPort">The port number to use when connecting. Default primary port is 9173</param>
        /// <param name="timeout">The timeout specified in milliseconds used for the connection.</param>
        /// <param name="eventCallback">The event callback.</param>
        /// <param name="connectCallback">The connect callback.</param>
        /// <param name="linkHandle">The handled for the link.</param>
        /// <param name="clientAddress">The address of the client.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpConnectLink(
            string ipAddress,
            string ipPort,
            uint timeout,
            XnpClientApi.XnpEventCallback eventCallback,
            XnpClientApi.XnpConnectCallback connectCallback,
            ref IntPtr linkHandle,
            ref uint clientAddress)
        {
            // A null callback is passed to the library as a null pointer instead of being
            // marshalled.
            IntPtr zero = IntPtr.Zero;
            IntPtr eventPointer = zero;
            if (eventCallback != null)
            {
                // The function pointer does not keep the delegate alive; the caller must hold a
                // reference to the delegate for as long as the link can call it, or a callback may
                // run on a collected delegate.
                eventPointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpEventCallback>(eventCallback);
            }
            IntPtr connectPointer = zero;
            if (connectCallback != null)
            {
                // The same lifetime rule applies to the connect callback: keep the delegate
                // referenced while the link is open.
                connectPointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpConnectCallback>(connectCallback);
            }
            // Goes through the Ex entry point with DefaultTcpClientPing, 9000, so this overload
            // always turns the keep-alive ping on.
            return XnpClientApi.XnpConnectLinkEx(ipAddress, ipPort, timeout, eventPointer, connectPointer, ref linkHandle, ref clientAddress, (uint)DefaultTcpClientPing);
        }
 
        /// <summary>
        /// Open and setup up a communication channel to server generated from a tcp/ip connection.
        /// This API also activates the connection.
        /// </summary>
        /// <param name="ipAddress">The ip address to connect to.</param>
        /// <param name="ipPort">The port number to use when connecting. Default primary port is 9173</param>
        /// <param name="timeout">The timeout specified in milliseconds used for the connection.</param>
        /// <param name="eventCallback">The event callback.</param>
        /// <param name="connectCallback">The connect callback.</param>
        /// <param name="linkHandle">The handled for the link.</param>
        /// <param name="clientAddress">The address of the client.</param>
        /// <param name="tcpPingTimeout">Send TCP/IP ping keep-alive.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpConnectLink(
            string ipAddress,
            string ipPort,
            uint timeout,
            XnpClientApi.XnpEventCallback eventCallback,
            XnpClientApi.XnpConnectCallback connectCallback,
            ref IntPtr linkHandle,
            ref uint clientAddress,
            uint tcpPingTimeout)
        {
            IntPtr zero = IntPtr.Zero;
            IntPtr eventPointer = zero;
            if (eventCallback != null)
            {
                // The caller must keep this delegate referenced while the link exists, because
                // only the raw pointer is handed over.
                eventPointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpEventCallback>(eventCallback);
            }
            IntPtr connectPointer = zero;
            if (connectCallback != null)
            {
                // The caller must also keep the connect delegate referenced for the life of the
                // link.
                connectPointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpConnectCallback>(connectCallback);
            }
            // The caller's ping timeout goes through as given, with no range check here.
            return XnpClientApi.XnpConnectLinkEx(ipAddress, ipPort, timeout, eventPointer, connectPointer, ref linkHandle, ref clientAddress, tcpPingTimeout);
        }
 
        /// <summary>
        /// Open and setup up a communication channel to Cirronet.
        /// This API also activates the connection.
        /// </summary>
        /// <param name="comPortName">The name of the COM port. The name does not contain the "\\.\" prefix.</param>
        /// <param name="networkNumber">The network number. -1 for automatic networking (network sniffing), 0 for stand alone and 1, 2 and 3 for radio network 1, 2 and 3.</param>
        /// <param name="lockoutKey">The lockout key should be in the range 1-255. 0 is default and will not lockout anybody.</param>
        /// <param name="timeout">The timeout specified in milliseconds used for the connection.</param>
        /// <param name="eventCallback">The event callback.</param>
        /// <param name="connectCallback">The connect callback.</param>
        /// <param name="linkHandle">The handled for the link.</param>
        /// <param name="clientAddress">The address of the client.</param>
        /// <param name="pingTimeout">The ping timeout.</param>
        /// <param name="carrierDetectMethod">The carrier detect method.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpConnectLinkCirronet(
            string comPortName,
            sbyte networkNumber,
            byte lockoutKey,
            uint timeout,
            XnpClientApi.XnpEventCallback eventCallback,
            XnpClientApi.XnpConnectCallback connectCallback,
            ref IntPtr linkHandle,
            ref uint clientAddress,
            uint pingTimeout,
            XnpClientCirronetCarrierDetectMethod carrierDetectMethod)
        {
            IntPtr zero = IntPtr.Zero;
            IntPtr eventPointer = zero;
            if (eventCallback != null)
            {
                // The event delegate must stay referenced by the caller while the radio link is
                // open.
                eventPointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpEventCallback>(eventCallback);
            }
            IntPtr connectPointer = zero;
            if (connectCallback != null)
            {
                // The connect delegate must stay referenced by the caller while the radio link is
                // open.
                connectPointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpConnectCallback>(connectCallback);
            }
            // Adds the "\\.\" device prefix itself, so callers pass a bare port name. For example
            // "COM3" is sent as "\\.\COM3".
            return XnpClientApi.XnpConnectLinkCirronet(string.Format("\\\\.\\{0}", comPortName), networkNumber, lockoutKey, timeout, eventPointer, connectPointer, ref linkHandle, ref clientAddress, pingTimeout, carrierDetectMethod);
        }

        /// <summary>
        /// Setup a new device connection.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="deviceAddress">The device address.</param>
        /// <param name="eventCallback">The callback to call when an event is delivered.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpSetupConnection(
            IntPtr linkHandle,
            uint deviceAddress,
            XnpClientApi.XnpEventCallback eventCallback)
        {
            // Address 0 is rejected before the native call, so the library never sees it from this
            // path.
            if (deviceAddress == 0U)
            {
                throw new ArgumentOutOfRangeException("deviceAddress", "deviceAddress value of 0 is not valid");
            }

            IntPtr eventPointer = IntPtr.Zero;
            if (eventCallback != null)
            {
                // The delegate must outlive the device connection, since the library keeps only
                // this pointer.
                eventPointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpEventCallback>(eventCallback);
            }

            // Passing a null callback sends a null pointer, so no events are delivered for this
            // device from this registration.
            return XnpClientApi.XnpSetupConnection(linkHandle, deviceAddress, eventPointer);
        }

        /// <summary>
        /// Sets raw callback parameters.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="rawReceiveCallback">The called when a buffer has been received and just before it is processed.</param>
        /// <param name="rawSendCallback">The called just before a buffer is send on the link.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallSetRawCallbacks(
            IntPtr linkHandle,
            XnpClientApi.XnpRawReceiveCallback rawReceiveCallback,
            XnpClientApi. XnpRawSendCallback rawSendCallback)
        {
            IntPtr zero = IntPtr.Zero;
            IntPtr receivePointer = zero;
            if (rawReceiveCallback != null)
            {
                // The raw receive delegate must stay referenced by the caller while the link can
                // invoke it.
                receivePointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpRawReceiveCallback>(rawReceiveCallback);
            }
            IntPtr sendPointer = zero;
            if (rawSendCallback != null)
            {
                // The raw send delegate must stay referenced by the caller while the link can
                // invoke it.
                sendPointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpRawSendCallback>(rawSendCallback);
            }
            // A null delegate is passed as a null pointer for that direction.
            return XnpClientApi.SetRawCallbacks(linkHandle, receivePointer, sendPointer);
        }
 
        /// <summary>
        /// Open a communication channel to the Data Collector. After the XnpCreateLinkTcp call
        /// the device can respond to requests. The link will be activated. To connect to the
        /// device a call to XnpSetupConnection() should be made afterwards.
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="ipPort">The IP port.</param>
        /// <param name="eventCallback">The event callback.</param>
        /// <param name="connectCallback">The connect callback.</param>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="tcpPingTimeout">The ping timeout.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpCreateLinkTcp(
            string ipAddress,
            string ipPort,
            XnpClientApi.XnpEventCallback eventCallback,
            XnpClientApi.XnpConnectCallback connectCallback,
            ref IntPtr linkHandle,
            uint tcpPingTimeout)
        {
            IntPtr zero = IntPtr.Zero;
            IntPtr eventPointer = zero;
            if (eventCallback != null)
            {
                // The event delegate must stay referenced by the caller for the life of the link.
                eventPointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpEventCallback>(eventCallback);
            }
            IntPtr connectPointer = zero;
            if (connectCallback != null)
            {
                // The connect delegate must stay referenced by the caller for the life of the
                // link.
                connectPointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpConnectCallback>(connectCallback);
            }
            // Only creates the link; per the summary, XnpSetupConnection must still be called
            // before talking to a device.
            return XnpClientApi.XnpCreateLinkTcp(ipAddress, ipPort, eventPointer, connectPointer, ref linkHandle, tcpPingTimeout);
        }

        /// <summary>
        /// Sets raw callback parameters.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="isTraceActiveCallback">The callback called when checking if trace is active for channel and mask.</param>
        /// <param name="traceEventCallback">The callback called when trace events are available</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallSetClientTraceCallbacks(
            IntPtr linkHandle,
            XnpClientApi.XnpClientIsTraceActiveCallback isTraceActiveCallback,
            XnpClientApi.XnpClientTraceEventCallback traceEventCallback)
        {
            IntPtr zero = IntPtr.Zero;
            IntPtr traceActivePointer = zero;
            if (isTraceActiveCallback != null)
            {
                // The trace-active delegate must stay referenced by the caller while tracing can
                // be queried.
                traceActivePointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpClientIsTraceActiveCallback>(isTraceActiveCallback);
            }
            IntPtr traceEventPointer = zero;
            if (traceEventCallback != null)
            {
                // The trace event delegate must stay referenced by the caller while trace events
                // can arrive.
                traceEventPointer = Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpClientTraceEventCallback>(traceEventCallback);
            }
            // A null delegate is passed as a null pointer for that trace callback.
            return XnpClientApi.SetClientTraceCallbacks(linkHandle, traceActivePointer, traceEventPointer);
        }
 
        /// <summary>
        /// Delete an established device connection.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="deviceAddress">The device address.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpDeleteConnection(
            IntPtr linkHandle,
            uint deviceAddress)
        {
            // Unlike setup, no check on deviceAddress is made here; the library handles any value.
            return XnpClientApi.XnpDeleteConnection(linkHandle, deviceAddress);
        }

        /// <summary>
        /// Sends a request to a device.
        /// </summary>
        /// <param name="linkHandle">The handle to the Link, obtained by calling XnpConnectivity.XnpConnectLink.</param>
        /// <param name="deviceAddress">The device address.</param>
        /// <param name="requestLength">The request length specified in bytes.</param>
        /// <param name="requestBuffer">The request buffer containing the data to send to the device.</param>
        /// <param name="responseLength">The length of the buffer use for storing the response to the request.</param>
        /// <param name="responseBuffer">The response buffer containing the response to the request</param>
        /// <param name="useXnpCounter">Set the value to 1 to use the link counter. This parameter is for internal test purposes ONLY.  Normal use is to set this to 0.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpSendRequest(
            IntPtr linkHandle,
            uint deviceAddress,
            int requestLength,
            byte[] requestBuffer,
            out int responseLength,
            byte[] responseBuffer,
            int useXnpCounter)
        {
            // responseBuffer is allocated by the caller; responseLength is filled in by the
            // library on return.
            return XnpClientApi.XnpSendRequest(linkHandle, deviceAddress, requestLength, requestBuffer, out responseLength, responseBuffer, useXnpCounter);
        }

        /// <summary>
        /// Sends an event. The name event may be thought about as a subscription to something that the device is able to tell about if. This could be movements, changes in variables heights. The event is sent to the device itself but the net command CmdXupdate will also send the event out to any sender subscribed to it.
        /// </summary>
        /// <param name="linkHandle">The handle to the Link, obtained by calling connectivity.XnpConnectLink.</param>
        /// <param name="deviceAddress">The device address.</param>
        /// <param name="eventLength">The length of the event specified in bytes.</param>
        /// <param name="eventBuffer">The buffer containing the event itself including type, header and dataset.</param>
        /// <param name="useXnpCounter">Use internally in XNP to control the counters</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpSendEvent(
            IntPtr linkHandle,
            uint deviceAddress,
            int eventLength,
            byte[] eventBuffer,
            int useXnpCounter)
        {
            // eventLength is passed as given; it should match the number of bytes in eventBuffer.
            return XnpClientApi.XnpSendEvent(linkHandle, deviceAddress, eventLength, eventBuffer, useXnpCounter);
        }

        /// <summary>
        /// Switch communication channel to TCP/IP. The call to XnpSwitchLinkToTcp closes the
        /// current active communication channel and initializes a new communication channel
        /// to use TCP/IP socket communication. A new call to XnpSwitchLinkToTcp will block
        /// the current communication channel. After the call to XnpSwitchLinkToIP device
        /// events can be send.
        /// NOTE: During execution, it is still possible to form requests and receive responses
        /// and events. The execution may not be stopped.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="ipPort">The IP port.</param>
        /// <param name="connectTimeout">The connect timeout in milliseconds.</param>
        /// <param name="pingTimeout">The ping timeout.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallSwitchLinkToTcp(
            IntPtr linkHandle,
            string ipAddress,
            string ipPort,
            uint connectTimeout,
            uint pingTimeout)
        {
            // Passes straight through with no default ping, unlike CallXnpConnectLink.
            return XnpClientApi.SwitchLinkToTcp(linkHandle, ipAddress, ipPort, connectTimeout, pingTimeout);
        }

        /// <summary>
        /// Switch communication channel to Cirronet. The call to XnpSwitchLinkToCirronet closes the
        /// current active communication channel and initializes a new communication channel
        /// to use Cirronet radio communication. A new call to XnpSwitchLinkToCirronet will block
        /// the current communication channel. After the call to XnpSwitchLinkToCirronet device
        /// events can be send.
        /// NOTE: During execution, it is still possible to form requests and receive responses
        /// and events. The execution may not be stopped.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="comPortName">The name of the COM port. The name does not contain the "\\.\" prefix.</param>
        /// <param name="networkNumber">The network number. -1 for automatic networking (network sniffing), 0 for stand alone and 1, 2 and 3 for radio network 1, 2 and 3.</param>
        /// <param name="lockoutKey">The lockout key should be in the range 1-255. 0 is default and will not lockout anybody.</param>
        /// <param name="connectTimeout">The connect timeout.</param>
        /// <param name="pingTimeout">The ping timeout.</param>
        /// <param name="carrierDetectMethod">The carrier detect method.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallSwitchLinkToCirronet(
            IntPtr linkHandle,
            string comPortName,
            sbyte networkNumber,
            byte lockoutKey,
            uint connectTimeout,
            uint pingTimeout,
            XnpClientCirronetCarrierDetectMethod carrierDetectMethod)
        {
            // Unlike CallXnpConnectLinkCirronet, no "\\.\" prefix is added here, so the name
            // reaches the library exactly as given.
            string portName = comPortName;
            return XnpClientApi.SwitchLinkToCirronet(linkHandle, portName, networkNumber, lockoutKey, connectTimeout, pingTimeout, carrierDetectMethod);
        }

        /// <summary>
        /// Activate an already established communication link.
        /// </summary>
        /// <param name="linkHandle">The link handle.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="clientAddress">An address given by addressing request.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpActivateLink(
            IntPtr linkHandle,
            uint timeout,
            ref uint clientAddress)
        {
            // clientAddress is passed by reference so the library can write back the address it
            // assigns.
            return XnpClientApi.XnpActivateLink(linkHandle, timeout, ref clientAddress);
        }

        /// <summary>
        /// Disconnects a connected link and reallocates the handle.
        /// </summary>
        /// <param name="linkHandle">The link handle to disconnect.</param>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpDisconnectLink(IntPtr linkHandle)
        {
            // After this call the handle should not be reused for further calls.
            return XnpClientApi.XnpDisconnectLink(linkHandle);
        }

        /// <summary>
        /// Method for parsing the result code as a string and return.
        /// </summary>
        /// <param name="result">The result code.</param>
        /// <returns>A string with the result name and code. The name is "Unknown error" for unknown results.</returns>
        public static string ParseXnpClientResult(int result)
        {
            // Any int is accepted; values with no matching enum member are reported as "Unknown
            // error" by the overload below.
            return XnpClientApi.ParseXnpClientResult((XnpClientResult)result);
        }

        /// <summary>
        /// Method for parsing the result code as a string and return.
        /// </summary>
        /// <param name="result">The result code.</param>
        /// <returns>A string with the result name and code. The name is "Unknown error" for unknown results.</returns>
        public static string ParseXnpClientResult(XnpClientResult result)
        {
            string str = "Unknown error";
            // Scans all defined values instead of using Enum.IsDefined. If two members share one
            // value, the last match in the scan gives the name.
            Array values = Enum.GetValues(typeof(XnpClientResult));
            if (values != null && values.Length > 0)
            {
                foreach (XnpClientResult clientResult in values)
                {
                    if (clientResult == result)
                    {
                        str = string.Format("{0}", clientResult);
                    }
                }
            }
            // The raw value is always shown. For example, an undefined code 42 formats as
            // "XnpClientResult: Unknown error (42)".
            return string.Format("XnpClientResult: {0} ({1})", str, result);
        }
    }
}
