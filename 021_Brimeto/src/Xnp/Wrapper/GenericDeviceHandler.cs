using System.Linq;



namespace Brimeto.Xnp.Wrapper
{
    using Brimeto.Core.XnpProtocol;
    using Brimeto.Types.Devices;
    using Brimeto.Types;

    using Brimeto.Xnp.XnpClient.Interop;
    using Brimeto.Ssi.DataCollection;
    using Brimeto.Types.XnpProtocol.Supervisor;

    /// <summary>
    /// FiClient Device-Specific Handler/Parser. This is the device interface as seen by the
    /// FiClient device enumeration. The implementation here is intentionally *generic*; it
    /// understands and can identify Packet-type FI messages and does the required framing and
    /// fragmentation/continuation handling. 
    /// 
    /// The particularized devices that need to do something more than process Packet-type
    /// messages need to derive from this class.
    /// </summary>
    internal class GenericDeviceHandler
        : DeviceHandlerBase
    {
        /// <summary>
        /// Generic constructor. The base class constructor already defines the feature that the
        /// XNP Device API will support for this device.
        /// </summary>
        public GenericDeviceHandler()
        {
        } // ctor
    }

}
