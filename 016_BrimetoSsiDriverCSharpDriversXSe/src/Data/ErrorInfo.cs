/*
 * Pairs an error description with its ErrorType. StringEnumConverter reads and writes the type as
 * the enum member's name, not its number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class ErrorInfo
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ErrorType Type { get; set; }
    }
}
