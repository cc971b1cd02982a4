/*
 * Gathers one instrument status snapshot: movement since the last scan, laser pointing, battery
 * level, current task id, imuData motion, storage, active errors, Wi-Fi configuration and
 * leveling. Each nested part reuses its own payload type, so changing one of those classes changes
 * this shape too.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class StatusInfo
    {
        [JsonProperty("instrumentMovedSinceLastScan")]
        public bool InstrumentMovedSinceLastScan { get; set; }

        [JsonProperty("laserPointerState")]
        public PointingInfo LaserPointerState { get; set; }

        [JsonProperty("batteryLevel")]
        public int BatteryLevel { get; set; }

        [JsonProperty("currentTaskID")]
        public int CurrentTaskID { get; set; }

        /// <summary>
        /// PositionInfo compares by hash, so two snapshots with identical readings give equal
        /// ImuData.
        /// </summary>
        [JsonProperty("imuData")]
        public PositionInfo ImuData { get; set; }

        [JsonProperty("storage")]
        public HardwareStorageInfo StorageInfo { get; set; }

        /// <summary>
        /// Stays null when the JSON leaves out errorList.
        /// </summary>
        [JsonProperty("errorList")]
        public ErrorInfo[] ErrorList { get; set; }

        [JsonProperty("wifiConfiguration")]
        public WifiInfo WifiConfiguration { get; set; }

        [JsonProperty("leveling")]
        public LevelingInfo Leveling { get; set; }
    }
}
