/*
 * Immutable record of one scanned Wi-Fi access point. ToString omits Capabilities and formats
 * Level with the invariant culture.
 */
using System.Globalization;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Cross;


namespace Brimeto.Ems.Bsl.Device
{
    [Code(Developers.Drameto)]
    internal class WifiApDesc : IWifiApDesc
    {
        public WifiApDesc(string ssid,
            string bssid,
            int level,
            string capabilities)
        {
            Ssid = ssid;
            BSsid = bssid;
            Level = level;
            Capabilities = capabilities;
        }

        public string Ssid { get; private set; }
        public string BSsid { get; private set; }
        public int Level { get; private set; }
        public string Capabilities { get; private set; }

        public override string ToString()
        {
            // For example, Ssid "Lab", Bssid "b" and Level -55 give "Ssid = Lab, Bssid = b, Level
            // = -55".
            return "Ssid = " + Ssid + ", Bssid = " + BSsid + ", Level = " + Level.ToString (CultureInfo.InvariantCulture);
        }
    }
}
