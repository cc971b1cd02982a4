/*
 * Carries one measurement as a Newtonsoft.Json data object; each property is bound to the JSON key
 * named in its JsonProperty attribute, so renaming a property leaves the JSON text unchanged.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// The measurement info class
    /// </summary>
    class MeasurementInfo
    {
        [JsonProperty("HA")]
        public double HA { get; set; }

        [JsonProperty("VA")]
        public double VA { get; set; }

        /// <summary>
        /// A missing key leaves the default 0.
        /// </summary>
        [JsonProperty("distance")]
        public double Distance { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("leveling")]
        public LevelingInfo Leveling { get; set; }

        [JsonProperty("luminance")]
        public int Luminance { get; set; }
    }

}
