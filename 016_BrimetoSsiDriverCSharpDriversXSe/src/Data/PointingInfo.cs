/*
 * Holds the HA and VA doubles and a laserEnabled flag. StatusInfo and MeasurementTaskRequest both
 * embed this type.
 */
using Newtonsoft.Json;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class PointingInfo
    {
         [JsonProperty("HA")]
         public double HA { get; set; }

         [JsonProperty("VA")]
         public double VA { get; set; }

         [JsonProperty("laserEnabled")]
         public bool LaserEnabled { get; set; }
    }
}
