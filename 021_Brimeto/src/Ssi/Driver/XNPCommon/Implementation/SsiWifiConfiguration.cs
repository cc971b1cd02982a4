/*
 * Adapts an instrument's Wi-Fi capabilities to the generic Wi-Fi configuration API. It reports
 * which parameters can be set, builds parameter objects whose allowed values depend on capability
 * checks, and reads or writes settings through the instrument. Only the channel is listed as
 * settable, and only with MainWifiApSetChannel. SetWifiSettings writes nothing but the channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Core;
using Brimeto.Core.CoreCommon;
using Brimeto.Core.WirelessNetworking;
using Brimeto.Ssi.DriverCommon.Interfaces.WifiConfiguration;
using Brimeto.Ssi.Interfaces.WifiConfiguration;
using EncryptionType = Brimeto.Ssi.Interfaces.WifiConfiguration.EncryptionType;

namespace Brimeto.Ssi.Driver.XNPCommon.Implementation
{
    internal class SsiWifiConfiguration : SsiWifiConfigurationBase
    {
        private readonly SallnicusInstrument _instrument;

        public SsiWifiConfiguration(SallnicusInstrument instrument)
        {
            _instrument = instrument;
        }

        /// <summary>
        /// With the capability missing this yields an empty sequence, not null.
        /// </summary>
        public override IEnumerable<WifiParameterType> ListSupportedWifiParameterTypes()
        {
            if (_instrument.Supports(CapabilityId.MainWifiApSetChannel))
            {
                yield return WifiParameterType.Channel;
            }
        }

        public override IWifiParameter CreateWifiParameter(WifiParameterType parameterType)
        {
            if (WifiParameterType.SSID == parameterType)
            {
                return new WifiParameterSSID(string.Empty);
            }
            if (WifiParameterType.Encryption == parameterType)
            {
                var encryptions = new List<EncryptionType>();
                // Allowed encryptions are added per capability in the order NotSpecified, Wpa,
                // Wpa2, and the first one added becomes the default. With no capability the list
                // is empty and the default is EncryptionType's default value.
                if (_instrument.Supports(CapabilityId.MainWiFi))
                {
                    encryptions.Add(EncryptionType.NotSpecified);
                }
                if (_instrument.Supports(CapabilityId.MainWifiAp)) encryptions.Add(EncryptionType.Wpa);
                if (_instrument.Supports(CapabilityId.MainWifiApWpa2)) encryptions.Add(EncryptionType.Wpa2);
                return new WifiParameterEncryption(encryptions, encryptions.FirstOrDefault(), string.Empty);
            }
            if (WifiParameterType.Channel == parameterType)
            {
                var list = new List<int>();
                var initial = _instrument.GetChannelRange();
                // Allowed channels come from the instrument's current range; Channel2 is the
                // initial selection whatever that range holds.
                initial.Channels.ToList().ForEach(x => list.Add(x));
                return new WifiParameterChannel(ChannelHelper.Map(list), Channel.Channel2);
            }
            throw new NotSupportedException("The given parameter type is not supported");
        }

        public override void SetWifiSettings(WifiSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            if (_instrument.Supports(CapabilityId.MainWifiApSetChannel))
            {
                // SingleOrDefault throws if the settings hold more than one channel parameter;
                // with none, the current server channel is written back.
                var channel = (settings.Parameters.OfType<IWifiParameterChannel>()).SingleOrDefault();
                var initial = _instrument.GetChannelRange();
                var ch = (channel == null) ? (ushort)initial.ServerChannel : ChannelHelper.Map(channel.Channel);
                // Frequency and channel list are passed back as just read, so only the server
                // channel changes.
                _instrument.SetChannelRange(ch, initial.Frequency, initial.Channels.Select(c => (int)c));
            }
        }

        public override WifiSettings GetWifiSettings()
        {
            var settings = new WifiSettings();

            string ssid, passphrase;
            _instrument.GetNetworkInfo(out ssid, out passphrase);
            settings.Parameters.Add(new WifiParameterSSID(ssid));

            var encryption = CreateWifiParameter<IWifiParameterEncryption>(WifiParameterType.Encryption);
            encryption.Encryption = EncryptionType.NotSpecified;
            encryption.Key = string.Empty;

            if (_instrument.Supports(CapabilityId.MainWifiAp))
            {
                encryption.Encryption = EncryptionType.Wpa;
                encryption.Key = passphrase;

            }
            // With both capabilities this later check wins and Wpa2 is reported; with neither,
            // NotSpecified and an empty key remain.
            if (_instrument.Supports(CapabilityId.MainWifiApWpa2))
            {
                encryption.Encryption = EncryptionType.Wpa2;
                encryption.Key = passphrase;
            }
            settings.Parameters.Add(encryption);

            var channelRangeResponse = _instrument.GetChannelRange();
            var channel = CreateWifiParameter<IWifiParameterChannel>(WifiParameterType.Channel);
            // Replaces the initial Channel2 with the instrument's actual server channel.
            channel.Channel = ChannelHelper.Map(channelRangeResponse.ServerChannel);
            settings.Parameters.Add(channel);

            return settings;
        }
    }
}
