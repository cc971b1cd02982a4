// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.WifiConfiguration: the
// Wi-Fi access point an instrument offers (channel, encryption, name and regional restrictions).
// Written from the callers in this repository.
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ssi.Interfaces.WifiConfiguration
{
    public enum WifiParameterType
    {
        Channel,
        Encryption,
        Restrictions,
        SSID
    }

    public enum Channel
    {
        Auto, AutoBG, AutoA, Channel1, Channel2, Channel3, Channel4, Channel5,
        Channel6, Channel7, Channel8, Channel9, Channel10, Channel11, Channel36, Channel40,
        Channel44, Channel48, Channel52, Channel56, Channel60, Channel64, Channel100, Channel104,
        Channel108, Channel112, Channel116, Channel120, Channel124, Channel128, Channel132, Channel136,
        Channel140, Channel149, Channel153, Channel157, Channel161, Channel165
    }

    public enum CountryCode
    {
        Any, AE, AT, AU, BE, BG, BR, CA, CH, CN, CY, CZ,
        DE, DK, EE, ES, FI, FR, GB, GR, HR, HU, IE, IN,
        IT, JP, KR, LT, LU, LV, MT, MX, NL, NO, NZ, PL,
        PT, QA, RO, RU, SA, SE, SI, SK, US, ZA
    }

    public enum EncryptionType
    {
        None,
        WPA2PSK,
        NotSpecified,
        Wpa,
        Wpa2
    }

    public interface IWifiParameter
    {
        WifiParameterType Type { get; }
    }

    public interface IWifiParameterChannel : IWifiParameter
    {
        Channel Channel { get; set; }
    }

    public interface IWifiParameterEncryption : IWifiParameter
    {
        EncryptionType Encryption { get; set; }

        string Key { get; set; }
    }

    public interface IWifiParameterRestrictions : IWifiParameter
    {
        CountryCode CountryCode { get; set; }

        bool IndoorOnly { get; set; }

        bool UseDFS60s { get; set; }
    }

    public interface IWifiParameterSSID : IWifiParameter
    {
        string SSID { get; set; }
    }

    /// <summary>The Wi-Fi parameters read from or written to the instrument.</summary>
    public class WifiSettings
    {
        public WifiSettings()
            : this(Enumerable.Empty<IWifiParameter>())
        {
        }

        public WifiSettings(IEnumerable<IWifiParameter> parameters)
        {
            Parameters = parameters.ToList();
        }

        public IList<IWifiParameter> Parameters { get; private set; }
    }

    public interface ISsiWifiConfiguration : ISsiInterface
    {
        IEnumerable<WifiParameterType> ListSupportedWifiParameterTypes();

        IWifiParameter CreateWifiParameter(WifiParameterType parameterType);

        WifiSettings GetWifiSettings();

        void SetWifiSettings(WifiSettings settings);
    }
}
