/*
 * Wraps a storage request in an envelope with id, state and type. Here state and type stay plain
 * strings, and only RequestType goes through StringEnumConverter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class StorageRequestInfo
    {
        /// <summary>
        /// Holds the request itself; its only field is the enum-typed requestType.
        /// </summary>
        [JsonProperty("storageRequest")]
        public StorageRequest StorageRequest { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }

    internal class StorageRequest
    {
        [JsonProperty("requestType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public StorageRequestType RequestType { get; set; }
    }
}
