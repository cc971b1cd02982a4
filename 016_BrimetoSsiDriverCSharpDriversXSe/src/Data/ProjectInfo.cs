/*
 * Describes a project: the inherited id, its name, its UUID and a nextProjectScanID counter.
 * ProjectInfoSingle adds no members.
 */
using System;
using Newtonsoft.Json;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class ProjectInfoSingle : ProjectInfo
    {
    }

    internal class ProjectInfo : Info
    {
        [JsonProperty("projectName")]
        public string ProjectName { get; set; }

        [JsonProperty("nextProjectScanID")]
        public int NextProjectScanID { get; set; }

        [JsonProperty("projectUUID")]
        public Guid ProjectUUID { get; set; }

    }
}
