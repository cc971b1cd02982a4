/*
 * Reads a log count and up to three log names, keyed by the JSON names 0, 1 and 2. Entries under
 * any other index are not mapped to a property.
 */
using Newtonsoft.Json;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class LogsInfo
    {
        [JsonProperty("nbLogs")]
        public int Count { get; set; }

        [JsonProperty("0")]
        public string Log0Name { get; set; }

        [JsonProperty("1")]
        public string Log1Name { get; set; }

        [JsonProperty("2")]
        public string Log2Name { get; set; }
    }
}
