/*
 * Holds two light modes, the leveling guide and the status lights, each as a Status value sent by
 * name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class StatusLights
    {
        /// <summary>
        /// The property is named LevelGuideMode, but the JSON key is levelingGuideMode.
        /// </summary>
        [JsonProperty("levelingGuideMode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public Status LevelGuideMode { get; set; }

        [JsonProperty("statusLightsMode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public Status StatusLightsMode { get; set; }
    }
}
