/*
 * Tracks a running scan task on top of TaskInfo: its output file, its percentage and the
 * configuration it was started with.
 */
using Newtonsoft.Json;
using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class ScanTaskInfo : TaskInfo
    {
        [JsonProperty("file")]
        public string File { get; set; }

        [JsonProperty("percentage")]
        public double Percentage { get; set; }

        [JsonProperty("scanRequest")]
        public ScanConfigurationInfo ScanRequest { get; set; }

        public override bool Equals(object obj)
        {
            var objScanTask = obj as ScanTaskInfo;
            // Requires the same File by ordinal comparison and a Percentage difference below
            // Double.Epsilon, which only exactly equal finite values meet, then defers to
            // TaskInfo. ScanRequest is not compared.
            return objScanTask != null &&
                   (String.Compare(File, objScanTask.File, StringComparison.Ordinal) == 0 &&
                    Math.Abs(Percentage - objScanTask.Percentage) < Double.Epsilon) && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Only TaskInfo's hash is used, so File and Percentage do not affect it.
            return base.GetHashCode();
        }
    }
}
