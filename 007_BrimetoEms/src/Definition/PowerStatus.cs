using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// define the power source
    /// </summary>
    [Code(Developers.Jianlin)]
    public class PowerStatus
    {
        /// <summary>
        /// power source:ExtBattery/InternalBattery
        /// </summary>
        public PowerSourceType PowerSource { get; set; }

        /// <summary>
        /// Current percent of the power :0-100
        /// </summary>
        public double PowerPercent { get; set; }

        /// <summary>
        /// Charging the device or not
        /// </summary>
        public bool IsCharging { get; set; }

        /// <summary>
        /// Device state in DbTable
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Internal battery status for pro gnss receiver
        /// </summary>
        public bool IsInternalProGnss { get; set; }

        /// <summary>
        /// Default constructor of PowerStatus
        /// </summary>
        public PowerStatus()
        {
            // NaN percent together with source None marks a status that has not been read yet.
            this.PowerSource = PowerSourceType.None;
            this.PowerPercent = double.NaN;
            this.IsCharging = false;
            this.State = string.Empty;
            this.IsInternalProGnss = false;
        }

        /// <summary>
        /// Constructor of PowerStatus
        /// </summary>
        /// <param name="powerSource">power source</param>
        /// <param name="powerPercent">power percent</param>
        /// <param name="isCharging">Is charging or not</param>
        /// <param name="state">Device state</param>
        /// <param name="isInternalProGnss">is internalbattery of pro gnss?</param>
        public PowerStatus(PowerSourceType powerSource, double powerPercent, bool isCharging, string state, bool isInternalProGnss = false)
        {
            // State is stored as given, so a null here is kept, unlike the empty default.
            this.PowerSource = powerSource;
            this.PowerPercent = powerPercent;
            this.IsCharging = isCharging;
            this.State = state;
            this.IsInternalProGnss = isInternalProGnss;
        }
    }
}
