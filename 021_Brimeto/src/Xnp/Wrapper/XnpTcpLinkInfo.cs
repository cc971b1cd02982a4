/*
 * Describes a TCP link defined by a local and a remote IP endpoint. ConnectLink, CreateLink and
 * SwitchTo read only RemoteEndpoint. They pass its address text and its port, formatted with the
 * invariant culture, to the matching TCP calls in XnpClientApi. Description uses the same remote
 * endpoint. The static defaults point both endpoints at loopback.
 */
using System;

namespace Brimeto.Xnp.Wrapper
{
    using Brimeto.Xnp.XnpClient.Interop;
    using System.Net;
    using System.Globalization;

    internal class XnpTcpLinkInfo : XnpLinkInfo
    {
        /// <summary>
        /// Port 0 on an IPEndPoint leaves the local port open.
        /// </summary>
        public const int DefaultLocalPortNumber = 0;
        public const int DefaultRemotePortNumber = 5555;
         
        /// <summary>
        /// These are writable static fields that hold mutable IPEndPoint objects, so every user
        /// shares them.
        /// </summary>
        public static IPEndPoint DefaultLocalIPEndpoint = new IPEndPoint(IPAddress.Loopback, DefaultLocalPortNumber);
        public static IPEndPoint DefaultRemoteIPEndpoint = new IPEndPoint(IPAddress.Loopback, DefaultRemotePortNumber);
        #region Properties

        private IPEndPoint _IPLocalEndpoint;
        public IPEndPoint LocalEndpoint
        {
            get { return _IPLocalEndpoint; }
            private set { _IPLocalEndpoint = value; }
        }

        private IPEndPoint _IPRemoteEndpoint;
        public IPEndPoint RemoteEndpoint
        {
            get { return _IPRemoteEndpoint; }
            private set { _IPRemoteEndpoint = value; }
        }
        
        #endregion // Properties

        public override string Description
        {
            get { return string.Format("{0} to {1}:{2}", this.LinkType, this.RemoteEndpoint.Address.ToString(), this.RemoteEndpoint.Port); }
        }

        public override uint ConnectionTimeoutMs
        {
            // TCP links get 10 seconds, and the serial Cirronet link gets 30.
            get { return 10000; }
        }

        /// <summary>
        /// Neither endpoint is checked for null, so a null remote endpoint only fails later, when
        /// Description or a link call dereferences it.
        /// </summary>
        public XnpTcpLinkInfo(IPEndPoint localEndpoint, IPEndPoint remoteEndpoint) : base("TcpLink")
        {            
            this.LocalEndpoint = localEndpoint;
            this.RemoteEndpoint = remoteEndpoint;
        }

        public override int ConnectLink(uint connectTimeout, XnpClientApi.XnpEventCallback eventCallback, XnpClientApi.XnpConnectCallback connectCallback, ref IntPtr linkHandle, ref uint clientAddress, uint pingTimeout)
        {
            // The port is sent as text. InvariantCulture makes port 5555 always format as "5555",
            // whatever the current culture is.
            return XnpClientApi.CallXnpConnectLink(this.RemoteEndpoint.Address.ToString(), this.RemoteEndpoint.Port.ToString(CultureInfo.InvariantCulture), connectTimeout, eventCallback, connectCallback, ref linkHandle, ref clientAddress, pingTimeout);
        }

        public override int CreateLink(XnpClientApi.XnpEventCallback eventCallback, XnpClientApi.XnpConnectCallback connectCallback, ref IntPtr linkHandle, uint pingTimeout)
        {
            // Takes no connect timeout or client address. The new handle is returned through ref
            // linkHandle.
            return XnpClientApi.CallXnpCreateLinkTcp(this.RemoteEndpoint.Address.ToString(), this.RemoteEndpoint.Port.ToString(CultureInfo.InvariantCulture), eventCallback, connectCallback, ref linkHandle, pingTimeout);
        }

        public override int SwitchTo(IntPtr linkHandle, uint connectTimeout, uint pingTimeout)
        {
            // Moves an existing link handle to this remote address and port, using the caller's
            // timeouts.
            return XnpClientApi.CallSwitchLinkToTcp(linkHandle, this.RemoteEndpoint.Address.ToString(), this.RemoteEndpoint.Port.ToString(CultureInfo.InvariantCulture), connectTimeout, pingTimeout);
        }
    }
}
