using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// Defines the detailed informations of a satellite
    /// </summary>
    [Code(Developers.Jianlin)]
    public class SatelliteDetails
    {
        /// <summary>
        /// Current azimuth of this sattellite 
        /// </summary>
        public double Azimuth { get; set; }
        /// <summary>
        /// Current elevation of this sattellite 
        /// </summary>
        public double Elevation { get; set; }
        /// <summary>
        /// The No of this satellite
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// The type of the satellite
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// The SNR1 of the satellite
        /// </summary>
        public double SNR1 { get; set; }
        /// <summary>
        /// The SNR2 of the satellite
        /// </summary>
        public double SNR2 { get; set; }
        /// <summary>
        /// The SNR2C of the satellite
        /// </summary>
        public double SNR2C { get; set; }
        /// <summary>
        /// The SNR5 of the satellite
        /// </summary>
        public double SNR5 { get; set; }
        /// <summary>
        /// True if this satellite is one in use
        /// </summary>
        public bool Used { get; set; }
        /// <summary>
        /// True if user donot disable this satellite
        /// </summary>
        public bool Enable { get; set; }
    }
}
