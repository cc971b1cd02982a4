/*
 * Groups receiver and correction settings for RTK and RTX work. RtkRtxPoco names the receiver and
 * picks the link and correction source. It holds one settings object per link (radio, network,
 * Bluetooth or RTX) plus a base configuration. The radio settings split into an internal and an
 * external radio. DevicePoco separately records how a device connects and its MAC address.
 */
namespace App.Services.Poco
{
    using System.Collections.Generic;

    using Brimeto.Ems.Definition;

    using Brimeto.Ems.Bsi.Communication;
    using Brimeto.Ems.Bsi.Sensors;

    public class DevicePoco : NamePoco
    {
        public InstrumentConnectionType connectionType { get; set; }

        public string MacAddress { get; set; }
    }

    public class RtkRtxPoco : NamePoco
    {
        public string ReceiverName { get; set; }

        public string ReceiverSerialNumber { get; set; }

        public LinkParameterType LinkParameterType { get; set; }

        public CorrectionDataSourceType CorrectionDataSourceType { get; set; }

        public RTKRadioPoco RtkRadio { get; set; }

        public RtkNetworkPoco RtkNetwork { get; set; }

        public RtkBluetoothPoco RtkBluetooth { get; set; }

        public RtxPoco RtxPoco { get; set; }

        public BaseConfig baseConfig { get; set; }
    }

    public class RTKRadioPoco
    {
        public InternalRadioPoco InternalRadio { get; set; }
        public ExternalRadioPoco ExternalRadio { get; set; }
    }

    public class InternalRadioPoco
    {
        public string BroadcastFormat { get; set; }

        public RadioChannel RadioChannel { get; set; }
    }

    /// <summary>
    /// Serial-line settings for an external radio: port number, baud rate, character size, parity
    /// and stop bits.
    /// </summary>
    public class ExternalRadioPoco
    {
        public string BroadcastFormat { get; set; }

        public int port { get; set; }

        public BaudRate rate { get; set; }

        public CharSize bits { get; set; }

        public Parity parity { get; set; }

        public StopBits stopbits { get; set; }
    }

    /// <summary>
    /// Network correction settings: server address, port and login, the mount points offered and
    /// the one chosen, and the mobile data APN, PIN and GPRS login.
    /// </summary>
    public class RtkNetworkPoco
    {
        public string Ip { get; set; }

        public int Port { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The list of available mount point names; SelectedMountPoint holds the one in use.
        /// </summary>
        public List<string> MountPoint { get; set; }


        public string SelectedMountPoint { get; set; }

        public string BroadcastFormat { get; set; }

        public string Apn { get; set; }

        public string Pin { get; set; }

        public string GprsUser { get; set; }

        public string GprsPassword { get; set; }
    }
}
