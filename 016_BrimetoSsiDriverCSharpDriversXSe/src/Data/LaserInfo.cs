/*
 * Maps the laserEnabled JSON flag to a boolean.
 */
using Newtonsoft.Json;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class LaserInfo
    {
        [JsonProperty("laserEnabled")]
        public bool LaserEnabled { get; set; }
    }
}
