/*
 * Holds wireless network settings exchanged as JSON through Newtonsoft.Json, with security mode
 * and band written as enum names.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// The WIFI info class
    /// </summary>
    class WifiInfo
    {
        [JsonProperty("SSID")]
        public string SSID { get; set; }

        [JsonProperty("channel")]
        public int Channel { get; set; }

        [JsonProperty("currentChannel")]
        public int CurrentChannel { get; set; }

        [JsonProperty("indoorOnly")]
        public bool IndoorOnly { get; set; }

        [JsonProperty("useDFS60s")]
        public bool UseDFS60s { get; set; }

        [JsonProperty("key")]
        public String Key { get; set; }

        [JsonProperty("regionCode")]
        public String RegionCode { get; set; }

        /// <summary>
        /// Not nullable, so a missing key leaves unknown (0).
        /// </summary>
        [JsonProperty("securityMode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public SecurityMode SecurityMode { get; set; }

        /// <summary>
        /// Nullable, so a missing or null band stays null instead of becoming unknwon; with default
        /// serializer settings a null band is still written as a null value.
        /// </summary>
        [JsonProperty("wifiBand")]
        [JsonConverter(typeof(StringEnumConverter))]
        public WifiBand? WifiBand { get; set; }
    }

}
