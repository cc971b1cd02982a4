/*
 * Defines the scan-related JSON payloads. ScanModeInfo carries only the mode.
 * ScanConfigurationInfo extends it with calibration, leveling, colour and exposure settings and
 * the target project, and ScanTaskInfo embeds it as scanRequest. Info supplies the shared id;
 * ScanInfo adds the scan mode, the image and the tzf file, each given both by id and as a nested
 * object. ScanModesInfo reports point count, scan time and spacing for one mode. Every enum field
 * goes through StringEnumConverter, so it travels as a member name.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class ScanModeInfo
    {
        [JsonProperty("scanMode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ScanMode ScanMode { get; set; }
    }

    /// <summary>
    /// Inherits scanMode, so a configuration serialises the mode along with its own keys.
    /// </summary>
    internal class ScanConfigurationInfo : ScanModeInfo
    {
        [JsonProperty("autoAngularCalibration")]
        public bool AutoAngularCalibration { get; set; }

        [JsonProperty("autoDistanceCalibration")]
        public bool AutoDistanceCalibration { get; set; }

        [JsonProperty("autoLeveling")]
        public bool AutoLeveling { get; set; }

        [JsonProperty("colorAutoExpositionMode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ColorAutoExpoMode ColorAutoExpositionMode { get; set; }

        [JsonProperty("colorMode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ColorMode ColorMode { get; set; }

        [JsonProperty("colorNbPosition")]
        public int ColorNbPosition { get; set; }

        [JsonProperty("exposureTime")]
        public int ExposureTime { get; set; }

        /// <summary>
        /// Uses the same three project keys as ProjectInfo: projectName, projectUUID and
        /// nextProjectScanID.
        /// </summary>
        [JsonProperty("nextProjectScanID")]
        public int NextProjectScanID { get; set; }

        [JsonProperty("projectName")]
        public string ProjectName { get; set; }

        [JsonProperty("projectUUID")]
        public Guid ProjectUUID { get; set; }

        [JsonProperty("whiteBalanceMode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public WhiteBalanceMode WhiteBalanceMode { get; set; }

        [JsonProperty("levelingMethod")]
        [JsonConverter(typeof(StringEnumConverter))]
        public LevelingMethod LevelingMethod { get; set; }
    }

    /// <summary>
    /// ProjectScanInfo adds nothing to ScanInfo.
    /// </summary>
    internal class ProjectScanInfo : ScanInfo
    {
    }

    internal class Info
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }

    internal class ScanInfo : Info
    {
        [JsonProperty("imageId")]
        public int ImageId { get; set; }

        [JsonProperty("scanMode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ScanMode ScanMode { get; set; }

        /// <summary>
        /// tzf and tzfId are read independently, so nothing here keeps the nested Id and TzfId in
        /// agreement.
        /// </summary>
        [JsonProperty("tzf")]
        public TzfInfo Tzf { get; set; }

        /// <summary>
        /// Same file fields as ImageInfo, without colorMode.
        /// </summary>
        public class TzfInfo
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            [JsonProperty("downloaded")]
            public bool Downloaded { get; set; }

            [JsonProperty("file")]
            public string File { get; set; }

            [JsonProperty("fileSize")]
            public ulong FileSize { get; set; }
        }

        /// <summary>
        /// The same independence holds for image and imageId.
        /// </summary>
        [JsonProperty("tzfId")]
        public int TzfId { get; set; }

        [JsonProperty("image")]
        public ImageInfo ImageInfo { get; set; }
    }

    internal class ScanModesInfo
    {
        /// <summary>
        /// A long, so point counts above int.MaxValue fit.
        /// </summary>
        [JsonProperty("nbPoints")]
        public long NbPoints { get; set; }

        [JsonProperty("scanMode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ScanMode ScanMode { get; set; }

        [JsonProperty("scanTime")]
        public long ScanTime { get; set; }

        [JsonProperty("spacing")]
        public double Spacing { get; set; }
    }
}
