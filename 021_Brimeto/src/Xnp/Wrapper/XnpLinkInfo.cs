/*
 * Serves as the abstract base for link descriptions. Each subclass supplies a type name, a
 * description and a timeout, and turns its own settings into connect, create and switch calls
 * through the client interop layer.
 */
using System;
using System.Linq;

namespace Brimeto.Xnp.Wrapper
{
    using Brimeto.Xnp.XnpClient.Interop;

    internal abstract class XnpLinkInfo
    {
        #region Properties

        private string _sLinkType;
        public string LinkType
        {
            get { return _sLinkType; }
            private set { _sLinkType = value; }
        }

        /// <summary>
        /// This offset starts at 0, and only subclasses can change it. The Cirronet link sets 5 and
        /// the TCP link leaves it at 0.
        /// </summary>
        private ushort _sConnectTimeoutOffset;
        public ushort TimeoutOffset
        {
            get { return _sConnectTimeoutOffset; }
            protected set { _sConnectTimeoutOffset = value; }
        }

        public abstract string Description { get; }

        public abstract uint ConnectionTimeoutMs { get; }

        #endregion // Properties


        /// <summary>
        /// Because this is private, every subclass has to call the string constructor, so LinkType
        /// is always assigned.
        /// </summary>
        private XnpLinkInfo()
        {
            // this constructor prevents anyone from constructing this type without specifying the link type
            // i.e. use base(string linkType) to construct this object
        }

        protected XnpLinkInfo(string linkType)            
        {
            LinkType = linkType;
        }

        /// <summary>
        /// Each subclass returns the interop call's int result without interpreting it. linkHandle
        /// and clientAddress come back through ref.
        /// </summary>
        public abstract int ConnectLink(uint connectTimeout, XnpClientApi.XnpEventCallback eventCallback, XnpClientApi.XnpConnectCallback connectCallback, ref IntPtr linkHandle, ref uint clientAddress, uint pingTimeout);
        public abstract int CreateLink(XnpClientApi.XnpEventCallback eventCallback, XnpClientApi.XnpConnectCallback connectCallback, ref IntPtr linkHandle, uint pingTimeout);
        public abstract int SwitchTo(IntPtr linkHandle, uint connectTimeout, uint pingTimeout);
    }
}
