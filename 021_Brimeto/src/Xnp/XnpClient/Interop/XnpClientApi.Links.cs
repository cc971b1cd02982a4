namespace Brimeto.Xnp.XnpClient.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Wrappers of native calls that the link classes make through XnpClientApi.
    /// </summary>
    internal partial class XnpClientApi
    {
        /// <summary>
        /// Open a communication channel to Cirronet without connecting; see XnpCreateLinkCirronet.
        /// </summary>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpCreateLinkCirronet(
            string comPortName,
            sbyte networkNumber,
            byte lockoutKey,
            XnpClientApi.XnpEventCallback eventCallback,
            XnpClientApi.XnpConnectCallback connectCallback,
            ref IntPtr linkHandle,
            uint pingTimeout,
            XnpClientCirronetCarrierDetectMethod carrierDetectMethod)
        {
            IntPtr eventPointer = eventCallback != null ? Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpEventCallback>(eventCallback) : IntPtr.Zero;
            IntPtr connectPointer = connectCallback != null ? Marshal.GetFunctionPointerForDelegate<XnpClientApi.XnpConnectCallback>(connectCallback) : IntPtr.Zero;
            // Like CallXnpConnectLinkCirronet, the "\\.\" device prefix is added here.
            return XnpClientApi.XnpCreateLinkCirronet(string.Format("\\\\.\\{0}", comPortName), networkNumber, lockoutKey, eventPointer, connectPointer, ref linkHandle, pingTimeout, carrierDetectMethod);
        }

        /// <summary>
        /// Getter for the server driver protocol info: its tag and version.
        /// </summary>
        /// <returns>An enum defined in XnpClientResult indicating faults or success.</returns>
        public static int CallXnpGetServerProtocolInfo(IntPtr linkHandle, out string protocolTag, out ushort protocolVersion)
        {
            var tag = new StringBuilder(256);
            int tagSize = tag.Capacity;
            int result = XnpClientApi.XnpGetServerProtocolInfo(linkHandle, tag, ref tagSize, out protocolVersion);
            protocolTag = tag.ToString();
            return result;
        }
    }
}
