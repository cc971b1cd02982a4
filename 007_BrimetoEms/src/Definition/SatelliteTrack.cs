using System;

namespace Brimeto.Ems.Definition
{
    [Cross.Code(Cross.Developers.Joshua)]
    public class SatelliteTrack
    {
        /// <summary>
        /// The parameterless constructor leaves Type null, so ToString then prints ":0" or ":1".
        /// </summary>
        public SatelliteTrack() { }

        public SatelliteTrack(string type, bool isTrack)
        {
            Type = type;
            IsTrack = isTrack;
        }

        /// <summary>
        /// get or set the Type of the satellite
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// get or set whether this satellite is in track or not
        /// </summary>
        public bool IsTrack { get; set; }

        public override string ToString()
        {
            // Tracking is printed as 1 or 0, for example "GLONASS:1".
            return Type + ":" + (IsTrack ? 1 : 0);
        }
    }

}
