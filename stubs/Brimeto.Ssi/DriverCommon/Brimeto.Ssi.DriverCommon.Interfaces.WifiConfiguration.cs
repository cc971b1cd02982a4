// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.WifiConfiguration:
// the Wi-Fi feature base and the parameters, each holding a value out of the driver's supported ones.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.WifiConfiguration;

namespace Brimeto.Ssi.DriverCommon.Interfaces.WifiConfiguration
{
    public abstract class SsiWifiConfigurationBase : ISsiWifiConfiguration
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceType.WifiConfiguration; }
        }

        public abstract IEnumerable<WifiParameterType> ListSupportedWifiParameterTypes();

        public abstract IWifiParameter CreateWifiParameter(WifiParameterType parameterType);

        /// <summary>The parameter of the given type, as the parameter interface of that type.</summary>
        public T CreateWifiParameter<T>(WifiParameterType parameterType) where T : IWifiParameter
        {
            return (T)CreateWifiParameter(parameterType);
        }

        public abstract WifiSettings GetWifiSettings();

        public abstract void SetWifiSettings(WifiSettings settings);

        /// <summary>The value when the driver supports it; otherwise an ArgumentOutOfRangeException.</summary>
        internal static T Supported<T>(IEnumerable<T> supported, T value)
        {
            if (!supported.Contains(value))
                throw new ArgumentOutOfRangeException(nameof(value), value, "Not supported by the instrument.");
            return value;
        }
    }

    public class WifiParameterChannel : IWifiParameterChannel
    {
        private Channel channel;

        public WifiParameterChannel(IEnumerable<Channel> supportedChannels, Channel channel)
        {
            SupportedChannels = supportedChannels.ToList();
            Channel = channel;
        }

        public WifiParameterType Type => WifiParameterType.Channel;

        public IEnumerable<Channel> SupportedChannels { get; private set; }

        public Channel Channel
        {
            get { return channel; }
            set { channel = SsiWifiConfigurationBase.Supported(SupportedChannels, value); }
        }
    }

    public class WifiParameterEncryption : IWifiParameterEncryption
    {
        private EncryptionType encryption;

        public WifiParameterEncryption(IEnumerable<EncryptionType> supportedEncryptions, EncryptionType encryption, string key)
        {
            SupportedEncryptions = supportedEncryptions.ToList();
            Encryption = encryption;
            Key = key;
        }

        public WifiParameterType Type => WifiParameterType.Encryption;

        public IEnumerable<EncryptionType> SupportedEncryptions { get; private set; }

        public EncryptionType Encryption
        {
            get { return encryption; }
            set { encryption = SsiWifiConfigurationBase.Supported(SupportedEncryptions, value); }
        }

        public string Key { get; set; }
    }

    public class WifiParameterRestrictions : IWifiParameterRestrictions
    {
        private CountryCode countryCode;

        public WifiParameterRestrictions(IEnumerable<CountryCode> supportedCountryCodes, CountryCode countryCode, bool indoorOnly, bool useDfs60s)
        {
            SupportedCountryCodes = supportedCountryCodes.ToList();
            CountryCode = countryCode;
            IndoorOnly = indoorOnly;
            UseDFS60s = useDfs60s;
        }

        public WifiParameterType Type => WifiParameterType.Restrictions;

        public IEnumerable<CountryCode> SupportedCountryCodes { get; private set; }

        public CountryCode CountryCode
        {
            get { return countryCode; }
            set { countryCode = SsiWifiConfigurationBase.Supported(SupportedCountryCodes, value); }
        }

        public bool IndoorOnly { get; set; }

        public bool UseDFS60s { get; set; }
    }

    public class WifiParameterSSID : IWifiParameterSSID
    {
        public WifiParameterSSID(string ssid)
        {
            SSID = ssid;
        }

        public WifiParameterType Type => WifiParameterType.SSID;

        public string SSID { get; set; }
    }
}
