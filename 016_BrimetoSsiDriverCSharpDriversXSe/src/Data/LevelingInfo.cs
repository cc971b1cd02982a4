/*
 * Reports the leveling state: trunnion and sighting as doubles, plus leveling and compensator
 * statuses read and written by enum name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class LevelingInfo
    {
        [JsonProperty("trunnion")]
        public double Trunnion { get; set; }

        [JsonProperty("sighting")]
        public double Sighting { get; set; }

        [JsonProperty("levelingStatus")]
        [JsonConverter(typeof(StringEnumConverter))]
        public LevelingStatus LevelingStatus { get; set; }

        /// <summary>
        /// Uses the shared Status enum, which StatusLights also uses.
        /// </summary>
        [JsonProperty("compensatorStatus")]
        [JsonConverter(typeof(StringEnumConverter))]
        public Status CompensatorStatus { get; set; }
    }
}
