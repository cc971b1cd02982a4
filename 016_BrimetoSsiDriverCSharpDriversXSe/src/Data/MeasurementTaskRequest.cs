/*
 * Describes a measurement task: its id, the pointing to measure, and its state and task type, both
 * written as enum names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class MeasurementTaskRequest
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Reuses PointingInfo, so the request also carries a laserEnabled flag.
        /// </summary>
        [JsonProperty("measurementRequest")]
        public PointingInfo MeasurementRequest { get; set; }

        [JsonProperty("state")]
        [JsonConverter(typeof(StringEnumConverter))]
        public InternalState State { get; set; }

        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public TaskType Type { get; set; }
    }
}
