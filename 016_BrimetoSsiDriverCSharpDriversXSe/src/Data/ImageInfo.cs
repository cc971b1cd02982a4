/*
 * Describes one captured image by id, colour mode and file, with a flag telling whether the file
 * has been downloaded.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class ImageInfo
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("colorMode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ColorMode ColorMode { get; set; }

        [JsonProperty("downloaded")]
        public bool Downloaded { get; set; }

        [JsonProperty("file")]
        public string File { get; set; }

        /// <summary>
        /// Unsigned 64-bit, so it cannot hold a negative size.
        /// </summary>
        [JsonProperty("fileSize")]
        public ulong FileSize { get; set; }
    }
}
