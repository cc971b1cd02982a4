/*
 * Holds the creationTime sent with a calibration report request; the report itself reuses the
 * Diagnostic shape unchanged.
 */
using Newtonsoft.Json;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class CalibrationReportRequest
    {
        [JsonProperty("creationTime")]
        public System.DateTime CreationTime { get; set; }
    }

    internal class CalibrationReport : Diagnostic
    {
    }
}
