using Brimeto.Ems.Cross;
using System;
using System.Globalization;

namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// Describes the basic informations of a satellite
    /// </summary>
    [Code(Developers.Joshua)]
    public class Satellite
    {
        public Satellite(string type, int no)
        {
            SatelliteType = type;
            No = no;
        }

        /// <summary>
        /// Type of the satellite
        /// </summary>
        public string SatelliteType { get; set; }

        /// <summary>
        /// No. of the satellite
        /// </summary>
        public int No { get; set; }

        public override string ToString()
        {
            // Formats as number then type, for example "5:GPS".
            return No.ToString(CultureInfo.InvariantCulture) + ":" + SatelliteType;
        }
    }
}
