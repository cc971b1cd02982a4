/*
 * Holds instrument identity and storage state read from JSON. Both version fields go through this
 * namespace's VersionConverter, not Newtonsoft's, because members of the enclosing namespace are
 * found before using directives. That converter strips a leading character such as v before
 * parsing. The storage file system is mapped by enum name, and presence and read-only state come
 * as plain booleans.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JsonConverter = Newtonsoft.Json.JsonConverter;
using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class HardwareInfo
    {
        /// <summary>
        /// A value such as v2.1.0 arrives here as Version 2.1.0.
        /// </summary>
        [JsonProperty("firmwareVersion")]
        [JsonConverter(typeof(VersionConverter))]
        public Version FirmwareVersion { get; set; }
        
        [JsonProperty("packageVersion")]
        [JsonConverter(typeof(VersionConverter))]
        public Version PackageVersion { get; set; }

        [JsonProperty("instrumentName")]
        public string InstrumentName { get; set; }

        [JsonProperty("instrumentSerialNumber")]
        public string InstrumentSerialNumber { get; set; }
    }

    internal class HardwareStorageInfo
    {
        [JsonProperty("availableSize")]
        public long AvailableSize { get; set; }

        [JsonProperty("totalSize")]
        public long TotalSize { get; set; }

        /// <summary>
        /// The property is named Filesystem, but the JSON key is fileSystem.
        /// </summary>
        [JsonProperty("fileSystem")]
        [JsonConverter(typeof(StringEnumConverter))]
        public FileSystem Filesystem { get; set; }

        [JsonProperty("isPresent")]
        public bool IsPresent { get; set; }

        [JsonProperty("isReadOnly")]
        public bool IsReadOnly { get; set; }
    }
}
