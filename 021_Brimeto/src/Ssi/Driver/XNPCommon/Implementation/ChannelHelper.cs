using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.WifiConfiguration;

namespace Brimeto.Ssi.Driver.XNPCommon.Implementation
{
    /// <summary>
    /// Converts between the instrument's Wi-Fi channel numbers and the SDK's channel values
    /// (ChannelN for channel N; 0 is the automatic choice).
    /// </summary>
    internal static class ChannelHelper
    {
        public static Channel Map(ushort channelNumber)
        {
            Channel channel;
            return Enum.TryParse("Channel" + channelNumber, out channel) ? channel : Channel.Auto;
        }

        public static ushort Map(Channel channel)
        {
            string name = channel.ToString();
            return name.StartsWith("Channel", StringComparison.Ordinal) ? ushort.Parse(name.Substring(7)) : (ushort)0;
        }

        public static IEnumerable<Channel> Map(IEnumerable<int> channelNumbers)
        {
            return channelNumbers.Select(n => Map((ushort)n)).Distinct().ToList();
        }
    }
}
