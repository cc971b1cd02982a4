using System;
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Device
{
    /// <summary>
    /// Wi-Fi access point as seen in a scan. Use it as the input to WifiConnect.
    /// </summary>
    [Code(Developers.Joshua)]
    public interface IWifiApDesc
    {
        //
        // 摘要:
        //     The ssid of the network, in quotes. E.g. "GoogleGuest".
        String Ssid { get; }
        //
        // 摘要:
        //     The bssid of the network. E.g. "00:11:22:33:44:55". This is used to identify
        //     the exact bssid, to withstand pineapple attacks.
        String BSsid { get; }
        //
        // 摘要:
        //     The rssi value of the network. This is used to identify the exact bssid, to
        //     withstand pineapple attacks.
        int Level { get; }
        //
        // 摘要:
        //     Describes the authentication, key management, and encryption schemes supported
        //     by the access point.
        String Capabilities { get; }
    }
}
