/*
 * Holds process-wide connection defaults in public static members. The endpoint and
 * session-timeout fields are writable, so a change made anywhere affects every reader.
 */
using System;
using System.Linq;
using System.Net;

namespace Brimeto.Xnp.Wrapper
{
    using Types.Devices;

    internal static class XnpConnection
    {
        /// <summary>
        /// These marked members repeat the values in XnpTcpLinkInfo, which are port 0 locally and
        /// 5555 remotely.
        /// </summary>
        [Obsolete("Use values from Brimeto.Xnp.Wrapper.XnpTcpLinkInfo instead")]
        public const int DefaultLocalPortNumber = 0;

        [Obsolete("Use values from Brimeto.Xnp.Wrapper.XnpTcpLinkInfo instead")]
        public const int DefaultRemotePortNumber = 5555;

        /// <summary>
        /// A static field initializer can refer to the const port above it.
        /// </summary>
        [Obsolete("Use values from Brimeto.Xnp.Wrapper.XnpTcpLinkInfo instead")]
        public static IPEndPoint DefaultLocalIPEndpoint = new IPEndPoint(IPAddress.Loopback, DefaultLocalPortNumber);

        [Obsolete("Use values from Brimeto.Xnp.Wrapper.XnpTcpLinkInfo instead")]
        public static IPEndPoint DefaultRemoteIPEndpoint = new IPEndPoint(IPAddress.Loopback, DefaultRemotePortNumber);

        /// <summary>
        /// The default maximum number of seconds the XnpClient attempts to connect to a device
        /// </summary>
        public static uint DefaultSessionTimeoutSec = 30;


    }
}
