/*
 * Carries the creationTime of a diagnostic request as JSON.
 */
using Newtonsoft.Json;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class DiagnosticRequest
    {
        [JsonProperty("creationTime")]
        public System.DateTime CreationTime { get; set; }
    }
}
