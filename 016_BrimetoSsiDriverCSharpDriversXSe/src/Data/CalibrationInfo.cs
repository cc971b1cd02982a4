/*
 * Maps the JSON isRequired flag onto a boolean for calibration payloads.
 */
using Newtonsoft.Json;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class CalibrationInfo
    {
        [JsonProperty("isRequired")]
        public bool IsRequired { get; set; }
    }
}
