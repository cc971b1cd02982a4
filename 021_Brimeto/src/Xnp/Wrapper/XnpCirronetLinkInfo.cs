/*
 * Describes a link to a device over a serial COM port, using a network number, a lockout key and a
 * carrier-detect method. The constructor checks the number and key against the documented bounds
 * and stores everything in read-only properties. ConnectLink, CreateLink and SwitchTo pass these
 * stored values to the matching Cirronet calls in XnpClientApi. They convert CarrierDetectMethod
 * to the interop enum by its numeric value and return the interop call's int result unchanged.
 */
using System;

namespace Brimeto.Xnp.Wrapper
{
    using Brimeto.Xnp.XnpClient.Interop;

    internal class XnpCirronetLinkInfo : XnpLinkInfo
    {
        // documented acceptable values for the NetworkNumber and LockoutKey properties
        public const sbyte NetworkNumberMin = 0;
        /// <summary>
        /// Network numbers from 0 to 63 inclusive are accepted. The constructor rejects 64 and any
        /// negative value.
        /// </summary>
        public const sbyte NetworkNumberMax = 63;
        public const byte LockoutKeyMin = 0;
        /// <summary>
        /// These bounds cover the whole byte range.
        /// </summary>
        public const byte LockoutKeyMax = 255;
                
        #region Properties

        private string _strComPortName;
        public string ComPortName
        {
            get { return _strComPortName; }
            private set { _strComPortName = value; }
        }

        private sbyte _sbNetworkNumber;
        public sbyte NetworkNumber
        {
            get { return _sbNetworkNumber; }
            private set { _sbNetworkNumber = value; }
        }
        
        private byte _ucLockoutKey;
        public byte LockoutKey
        {
            get { return _ucLockoutKey; }
            private set { _ucLockoutKey = value; }
        }

        private CarrierDetect _carrierDetectMethod;
        public CarrierDetect CarrierDetectMethod
        {
            get { return _carrierDetectMethod; }
            private set { _carrierDetectMethod = value; }
        }

        #endregion                      

        /// <summary>
        /// ConnectLink, CreateLink and SwitchTo cast this enum to
        /// XnpClientCirronetCarrierDetectMethod by number, so 0 and 1 have to keep their meaning on
        /// the interop side.
        /// </summary>
        internal enum CarrierDetect
        {
            DCD = 0,
            RING = 1
        }

        public override string Description
        {
            get { return string.Format("{0} to {1}", this.LinkType, this.ComPortName); }
        }

        /// <summary>
        /// This is 30 seconds, three times the 10000 ms used by the TCP link.
        /// </summary>
        public override uint ConnectionTimeoutMs
        {
            get { return 30000; }
        }

        /// <summary>
        /// Callers that still use this overload get RING as the carrier-detect method.
        /// </summary>
        [Obsolete("Specify which Carrier detect method should be used as the fourth parameter")]
        public XnpCirronetLinkInfo(string comPortName, sbyte networkNumber, byte lockoutKey) : this(comPortName, networkNumber, lockoutKey, CarrierDetect.RING)
        {

        }

        public XnpCirronetLinkInfo(string comPortName, sbyte networkNumber, byte lockoutKey, CarrierDetect carrierDetectMethod) : base("CirronetLink")
        {            
            // A value such as -1 or 64 throws ArgumentOutOfRangeException before any property is
            // set, so no half-built object is created.
            if (networkNumber < NetworkNumberMin || NetworkNumberMax < networkNumber)
            {
                    throw new ArgumentOutOfRangeException("networkNumber");
            }

            if (lockoutKey < LockoutKeyMin || LockoutKeyMax < lockoutKey)
            {
                    throw new ArgumentOutOfRangeException("lockoutKey");
            }

            // The port name is not checked. A null name gets through and shows up as an empty part
            // in Description, for example "CirronetLink to ".
            this.ComPortName = comPortName;
            this.NetworkNumber = networkNumber;
            this.LockoutKey = lockoutKey;
            this.CarrierDetectMethod = carrierDetectMethod;
            // TimeoutOffset starts at 0 in the base class, and the Cirronet link raises it to 5.
            this.TimeoutOffset = 5;
        }

        /// <summary>
        /// Passes the stored port, network number, key and carrier-detect method, together with the
        /// caller's timeouts and callbacks, to the native connect call. linkHandle and
        /// clientAddress are filled in through ref.
        /// </summary>
        public override int ConnectLink(uint connectTimeout, XnpClientApi.XnpEventCallback eventCallback, XnpClientApi.XnpConnectCallback connectCallback, ref IntPtr linkHandle, ref uint clientAddress, uint pingTimeout)
        {
            XnpClientCirronetCarrierDetectMethod carrierDetect = (XnpClientCirronetCarrierDetectMethod)this.CarrierDetectMethod;
            return XnpClientApi.CallXnpConnectLinkCirronet(this.ComPortName, this.NetworkNumber, this.LockoutKey, connectTimeout, eventCallback, connectCallback, ref linkHandle, ref clientAddress, pingTimeout, carrierDetect);
        }

        public override int CreateLink(XnpClientApi.XnpEventCallback eventCallback, XnpClientApi.XnpConnectCallback connectCallback, ref IntPtr linkHandle, uint pingTimeout)
        {
            XnpClientCirronetCarrierDetectMethod carrierDetect = (XnpClientCirronetCarrierDetectMethod)this.CarrierDetectMethod;
            // Unlike ConnectLink, this call takes no connect timeout or client address. It only
            // creates the link and returns its handle through ref.
            return XnpClientApi.CallXnpCreateLinkCirronet(this.ComPortName, this.NetworkNumber, this.LockoutKey, eventCallback, connectCallback, ref linkHandle, pingTimeout, carrierDetect);
        }

        public override int SwitchTo(IntPtr linkHandle, uint connectTimeout, uint pingTimeout)
        {
            XnpClientCirronetCarrierDetectMethod carrierDetect = (XnpClientCirronetCarrierDetectMethod)this.CarrierDetectMethod;
            // Moves an existing link handle over to this serial configuration, using the same
            // stored settings as ConnectLink.
            return XnpClientApi.CallSwitchLinkToCirronet(linkHandle, this.ComPortName, this.NetworkNumber, this.LockoutKey, connectTimeout, pingTimeout, carrierDetect);
        }
        
    }
}
