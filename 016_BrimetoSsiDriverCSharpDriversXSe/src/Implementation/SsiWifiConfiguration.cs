/*
 * Translates between the instrument's raw WiFi values and the driver's typed WiFi parameters. The
 * constructor asks the instrument once whether it supports interface restrictions. That flag then
 * decides whether Restrictions parameters and the band-limited automatic channels are offered.
 * GetWifiSettings reads the instrument's values through GetParameters and maps the channel number,
 * security mode and region string to enums. SetWifiSettings reads the same values, overwrites
 * those covered by the supplied parameters, and writes the whole set back in one call. The paired
 * mappers (MapChannel/MapChannelNumber, MapEncryption/MapSecurityMode and the two MapRegion
 * overloads) convert each value one way each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon.Interfaces.WifiConfiguration;
using Brimeto.Ssi.Interfaces.WifiConfiguration;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    /// <summary>
    /// Instrument WiFi settings response.
    /// </summary>
    internal class SsiWifiConfiguration : SsiWifiConfigurationBase
    {
        private readonly XSeriesSensorImpl _sensor;
        /// <summary>
        /// True when the instrument does not report WiFi interface restriction support. It is set
        /// once in the constructor, which needs a working instrument, and is never refreshed.
        /// </summary>
        private readonly bool _oldFirmware;

        public SsiWifiConfiguration(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
            _oldFirmware = !_sensor.Instrument.CheckWifiInterfaceRestriction();
        }

        /// <summary>
        /// List supported parameters.
        /// </summary>
        /// <returns>List of supported WiFi parameters.</returns>
        public override IEnumerable<WifiParameterType> ListSupportedWifiParameterTypes()
        {
            yield return WifiParameterType.Channel;
            // Restrictions is offered only when the instrument reported restriction support.
            // Channel is always offered.
            if (!_oldFirmware)
                yield return WifiParameterType.Restrictions;

        }

        /// <summary>
        /// Creates an empmty WiFi parameter for a specific type.
        /// </summary>
        /// <param name="parameterType">Parameter type.</param>
        /// <returns>Returns a empty parameter.</returns>
        public override IWifiParameter CreateWifiParameter(WifiParameterType parameterType)
        {
            // Any type not yielded by ListSupportedWifiParameterTypes is rejected here with
            // NotSupportedException, before the type-specific branches run.
            if (!ListSupportedWifiParameterTypes().Contains(parameterType))
                throw new NotSupportedException($"Wifi parameter type {parameterType} is not supported.");


            // A new Channel parameter lists every channel this firmware allows and starts at
            // channel 1.
            if (parameterType == WifiParameterType.Channel)
                return new WifiParameterChannel(ListSupportedChannels(), Channel.Channel1);
            if (parameterType == WifiParameterType.Encryption)
                return new WifiParameterEncryption(ListSupportedEncryptionTypes(), EncryptionType.None, string.Empty);
            // The default region is the first supported one, CountryCode.Any, with both
            // restriction flags off.
            if (parameterType == WifiParameterType.Restrictions)
                return new WifiParameterRestrictions(ListSupportedRegions(), 
                    ListSupportedRegions().FirstOrDefault(),false,false);
            if (parameterType == WifiParameterType.SSID)
                return new WifiParameterSSID(string.Empty);

            throw new NotSupportedException($"Wifi parameter type {parameterType} is not supported.");
        }

        private static IEnumerable<EncryptionType> ListSupportedEncryptionTypes()
        {
            yield return EncryptionType.None;
            yield return EncryptionType.WPA2PSK;
        }

        private IEnumerable<Channel> ListSupportedChannels()
        {
            yield return Channel.Auto;
            // AutoBG and AutoA map in MapChannel to channel 0 limited to one band. They are listed
            // only for instruments not flagged as old firmware.
            if (!_oldFirmware)
            {
                yield return Channel.AutoBG; //Auto 2.4Ghz
                yield return Channel.AutoA; //Auto 5Ghz
            }
            // The fixed channels here are exactly the numbers MapChannelNumber recognizes: 2.4 GHz
            // channels 1 to 11, and 5 GHz channels 36 to 48 and 149 to 165.
            yield return Channel.Channel1;
            yield return Channel.Channel2;
            yield return Channel.Channel3;
            yield return Channel.Channel4;
            yield return Channel.Channel5;
            yield return Channel.Channel6;
            yield return Channel.Channel7;
            yield return Channel.Channel8;
            yield return Channel.Channel9;
            yield return Channel.Channel10;
            yield return Channel.Channel11;

            yield return Channel.Channel36;
            yield return Channel.Channel40;
            yield return Channel.Channel44;
            yield return Channel.Channel48;
            yield return Channel.Channel149;
            yield return Channel.Channel153;
            yield return Channel.Channel157;
            yield return Channel.Channel161;
            yield return Channel.Channel165;
        }

        /// <summary>
        /// Sets WiFi setting.
        /// </summary>
        public override void SetWifiSettings(WifiSettings settings)
        {
            if (settings == null) throw new ArgumentNullException();
            // The connection is checked before anything is read from or written to the instrument.
            _sensor.CheckConnection();
            string sSID;
            int channel;
            int reserved;
            string key;
            SecurityMode securityMode;
            string regionCode;
            WifiBand wifiBand;
            bool indoorOnly;
            bool useDFS60S;
            // The current values are read first, so any setting not covered by a supplied
            // parameter is written back unchanged.
            _sensor.Instrument.GetWifiInfo(out sSID, out channel, out reserved, out key, out securityMode, out regionCode, out wifiBand, 
                out indoorOnly, out useDFS60S);

            // Parameters are applied in order, so if two share a type the later one wins. A
            // parameter whose Type does not match the interface it implements fails its pattern
            // check and is skipped.
            foreach (IWifiParameter wifiParameter in settings.Parameters)
            {
                if (wifiParameter.Type == WifiParameterType.Channel)
                {
                    if (wifiParameter is IWifiParameterChannel wifiParameterChannel)
                    {
                        // The channel also fixes the band and replaces the band read from the
                        // instrument. For example, Channel6 gives 6 with only_2_4_GHz, and AutoA
                        // gives 0 with only_5_GHz.
                        channel = MapChannel(wifiParameterChannel.Channel, out wifiBand);
                    }
                }

                if (wifiParameter.Type == WifiParameterType.Encryption)
                {
                    if (wifiParameter is IWifiParameterEncryption wifiParameterEncryption)
                    {
                        securityMode = MapEncryption(wifiParameterEncryption.Encryption);
                        // The key is taken as given, with no check against the chosen encryption
                        // type.
                        key = wifiParameterEncryption.Key;
                    }
                }

                if (wifiParameter.Type == WifiParameterType.SSID)
                {
                    if (wifiParameter is IWifiParameterSSID wifiParameterSSID)
                    {
                        sSID = wifiParameterSSID.SSID;
                    }
                }

                if (wifiParameter.Type == WifiParameterType.Restrictions)
                {
                    if (wifiParameter is IWifiParameterRestrictions wifiRestrictionParam)
                    {
                        indoorOnly = wifiRestrictionParam.IndoorOnly;
                        useDFS60S = wifiRestrictionParam.UseDFS60s;
                        // The enum is converted to the instrument's string form, and Any becomes
                        // an empty string.
                        regionCode = MapRegion(wifiRestrictionParam.CountryCode);
                    }
                }
            }

            // All values, changed or not, are sent in a single call.
            _sensor.Instrument.SetWifiInfo(sSID, channel, key, securityMode, regionCode, wifiBand, indoorOnly, 
                useDFS60S);
        }

        /// <summary>
        /// Only None and WPA2PSK map. Any other EncryptionType throws ArgumentOutOfRangeException,
        /// which SetWifiSettings lets propagate before anything is written.
        /// </summary>
        private SecurityMode MapEncryption(EncryptionType encryption)
        {
            switch (encryption)
            {
                case EncryptionType.None:
                    return SecurityMode.open;
                case EncryptionType.WPA2PSK:
                    return SecurityMode.wpa2_psk;
                default:
                    throw new ArgumentOutOfRangeException(nameof(encryption), encryption, null);
            }
        }

        /// <summary>
        /// Turns a Channel enum into the instrument's channel number and band. The automatic
        /// choices give 0 with the band set in their case. Fixed channels get their band from the
        /// number after the switch. A Channel value not listed leaves 0 and both, the same as Auto.
        /// </summary>
        private int MapChannel(Channel channel, out WifiBand wifiBand)
        {
            int result = 0;
            wifiBand = WifiBand.both;

            switch (channel)
            {
                case Channel.Auto:
                    result = 0;
                    wifiBand = WifiBand.both;
                    break;
                case Channel.AutoBG:
                    result = 0;
                    wifiBand = WifiBand.only_2_4_GHz;
                    break;
                case Channel.AutoA:
                    result = 0;
                    wifiBand = WifiBand.only_5_GHz;
                    break;
                case Channel.Channel1:
                    result = 1;
                    break;
                case Channel.Channel2:
                    result = 2;
                    break;
                case Channel.Channel3:
                    result = 3;
                    break;
                case Channel.Channel4:
                    result = 4;
                    break;
                case Channel.Channel5:
                    result = 5;
                    break;
                case Channel.Channel6:
                    result = 6;
                    break;
                case Channel.Channel7:
                    result = 7;
                    break;
                case Channel.Channel8:
                    result = 8;
                    break;
                case Channel.Channel9:
                    result = 9;
                    break;
                case Channel.Channel10:
                    result = 10;
                    break;
                case Channel.Channel11:
                    result = 11;
                    break;
                case Channel.Channel36:
                    result = 36;
                    break;
                case Channel.Channel40:
                    result = 40;
                    break;
                case Channel.Channel44:
                    result = 44;
                    break;
                case Channel.Channel48:
                    result = 48;
                    break;
                case Channel.Channel52:
                    result = 52;
                    break;
                case Channel.Channel56:
                    result = 56;
                    break;
                case Channel.Channel60:
                    result = 60;
                    break;
                case Channel.Channel64:
                    result = 64;
                    break;
                case Channel.Channel100:
                    result = 100;
                    break;
                case Channel.Channel104:
                    result = 104;
                    break;
                case Channel.Channel108:
                    result = 108;
                    break;
                case Channel.Channel112:
                    result = 112;
                    break;
                case Channel.Channel116:
                    result = 116;
                    break;
                case Channel.Channel120:
                    result = 120;
                    break;
                case Channel.Channel124:
                    result = 124;
                    break;
                case Channel.Channel128:
                    result = 128;
                    break;
                case Channel.Channel132:
                    result = 132;
                    break;
                case Channel.Channel136:
                    result = 136;
                    break;
                case Channel.Channel140:
                    result = 140;
                    break;
                case Channel.Channel149:
                    result = 149;
                    break;
                case Channel.Channel153:
                    result = 153;
                    break;
                case Channel.Channel157:
                    result = 157;
                    break;
                case Channel.Channel161:
                    result = 161;
                    break;
                case Channel.Channel165:
                    result = 165;
                    break;
            }

            // Numbers 1 to 11 are 2.4 GHz and anything above 12 is 5 GHz, so 36 gives only_5_GHz.
            // A result of 0 keeps the band the automatic case chose.
            if (result > 0 && result < 12) wifiBand = WifiBand.only_2_4_GHz;
            else if (result > 12) wifiBand = WifiBand.only_5_GHz;

            return result;
        }

        /// <summary>
        /// Returns the WiFi settings of the instrument.
        /// </summary>
        /// <returns>WiFi settings.</returns>
        public override WifiSettings GetWifiSettings()
        {
            // CheckConnection runs before the settings object is built from the instrument's
            // values.
            _sensor.CheckConnection();
            return new WifiSettings(GetParameters());
        }

        private IEnumerable<IWifiParameter> GetParameters()
        {
            // Because this method is an iterator, this read happens when the returned sequence is
            // first enumerated, and again on each new enumeration.
            _sensor.Instrument.GetWifiInfo(out string sSID, out int channel, out int reserved, out string key, out SecurityMode securityMode,
                out string regionCode, out WifiBand wifiBand, out bool indoorOnly, out bool useDFS60S);

            // The channel number and band are turned back into an enum here. Channel 0 becomes
            // Auto, AutoBG or AutoA depending on the band.
            yield return new WifiParameterChannel(ListSupportedChannels(), MapChannelNumber(channel, wifiBand));
            // The stored key is passed through unchanged with the mapped encryption type.
            yield return new WifiParameterEncryption(ListSupportedEncryptionTypes(), MapSecurityMode(securityMode), key);
            yield return new WifiParameterSSID(sSID);
            // Restrictions appears only when the instrument reported restriction support, matching
            // ListSupportedWifiParameterTypes.
            if (!_oldFirmware)
                yield return new WifiParameterRestrictions(ListSupportedRegions(), MapRegion(regionCode), indoorOnly,
                    useDFS60S);
        }

        private IEnumerable<CountryCode> ListSupportedRegions()
        {
            // Any comes first, so CreateWifiParameter uses it as the default region. It stands for
            // an empty region string on the instrument.
            yield return CountryCode.Any;
            yield return CountryCode.AE;
            yield return CountryCode.AT;
            yield return CountryCode.AU;
            yield return CountryCode.BE;
            yield return CountryCode.BG;
            yield return CountryCode.BR;
            yield return CountryCode.CA;
            yield return CountryCode.CH;
            yield return CountryCode.CN;
            yield return CountryCode.CY;
            yield return CountryCode.CZ;
            yield return CountryCode.DE;
            yield return CountryCode.DK;
            yield return CountryCode.EE;
            yield return CountryCode.ES;
            yield return CountryCode.FI;
            yield return CountryCode.FR;
            yield return CountryCode.GB;
            yield return CountryCode.GR;
            yield return CountryCode.HR;
            yield return CountryCode.HU;
            yield return CountryCode.IE;
            yield return CountryCode.IN;
            yield return CountryCode.IT;
            yield return CountryCode.JP;
            yield return CountryCode.KR;
            yield return CountryCode.LT;
            yield return CountryCode.LU;
            yield return CountryCode.LV;
            yield return CountryCode.MT;
            yield return CountryCode.MX;
            yield return CountryCode.NL;
            yield return CountryCode.NO;
            yield return CountryCode.NZ;
            yield return CountryCode.PL;
            yield return CountryCode.PT;
            yield return CountryCode.QA;
            yield return CountryCode.RO;
            yield return CountryCode.RU;
            yield return CountryCode.SA;
            yield return CountryCode.SE;
            yield return CountryCode.SI;
            yield return CountryCode.SK;
            yield return CountryCode.US;
            yield return CountryCode.ZA;
        }

        private CountryCode MapRegion(string countryCode)
        {
            // Null or empty maps to Any, the reverse of what MapRegion(CountryCode) writes for
            // Any.
            if (string.IsNullOrEmpty(countryCode))
                return CountryCode.Any;

            // Upper-casing lets a lowercase code such as "de" parse as CountryCode.DE. A string
            // that names no member makes Enum.Parse throw ArgumentException.
            return (CountryCode) Enum.Parse(typeof(CountryCode), countryCode.ToUpper());
        }

        private string MapRegion(CountryCode countryCode)
        {
            // Any is written as an empty string so it reads back as Any through MapRegion(string).
            // Every other code is written as its enum name.
            if (countryCode == CountryCode.Any)
                return "";

            return countryCode.ToString();
        }

        /// <summary>
        /// Reverses MapChannel. Channel 0 becomes an automatic channel chosen by the band, and each
        /// listed number becomes its enum value.
        /// </summary>
        private Channel MapChannelNumber(int channel, WifiBand wifiBand)
        {
            switch (channel)
            {
                case 0:
                    switch (wifiBand)
                    {
                        case WifiBand.both:
                            return Channel.Auto;
                        case WifiBand.only_2_4_GHz:
                            return Channel.AutoBG;
                        case WifiBand.only_5_GHz:
                            return Channel.AutoA;
                        // Channel 0 with a band value not listed here reads back as plain Auto.
                        default:
                            return Channel.Auto;
                    }
                case 1:
                    return Channel.Channel1;
                case 2:
                    return Channel.Channel2;
                case 3:
                    return Channel.Channel3;
                case 4:
                    return Channel.Channel4;
                case 5:
                    return Channel.Channel5;
                case 6:
                    return Channel.Channel6;
                case 7:
                    return Channel.Channel7;
                case 8:
                    return Channel.Channel8;
                case 9:
                    return Channel.Channel9;
                case 10:
                    return Channel.Channel10;
                case 11:
                    return Channel.Channel11;
                case 36:
                    return Channel.Channel36;
                case 40:
                    return Channel.Channel40;
                case 44:
                    return Channel.Channel44;
                case 48:
                    return Channel.Channel48;
                case 149:
                    return Channel.Channel149;
                case 153:
                    return Channel.Channel153;
                case 157:
                    return Channel.Channel157;
                case 161:
                    return Channel.Channel161;
                case 165:
                    return Channel.Channel165;
                // Any other number reads back as Channel1. For example, 52 becomes Channel1.
                default:
                    return Channel.Channel1;
            }
        }

        /// <summary>
        /// Unknown security modes read back as None, while MapEncryption throws on an encryption
        /// type it does not know.
        /// </summary>
        private EncryptionType MapSecurityMode(SecurityMode securityMode)
        {
            switch (securityMode)
            {
                case SecurityMode.open:
                    return EncryptionType.None;
                case SecurityMode.wpa2_psk:
                    return EncryptionType.WPA2PSK;
                default:
                    return EncryptionType.None;
            }
        }
    }
}
