using Brimeto.Ems.Cross;
using System;
using System.Linq;

namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// The item in the station list of reference station settings
    /// </summary>
    [Code(Developers.Jianlin)]
    public class ReferenceStation
    {
        /// <summary>
        /// ID from the reference station marker
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Name from the reference station marker
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Latitude from the reference station marker
        /// </summary>
        public double Latitude { get; set; }
        /// <summary>
        /// Longtitude from the reference station marker
        /// </summary>
        public double Longtitude { get; set; }
        /// <summary>
        /// Height from the reference station marker
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// The height for the antenna
        /// </summary>
        public double AntennaHeight { get; set; }
        /// <summary>
        /// Code from the reference station marker
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// The id for the antenna
        /// </summary>
        public int AntennaID { get; set; }

        /// <summary>
        /// Current index of the list,1 based
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Timestamp for the time of the last benefit of the station from the marker start until now
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Init station with default value
        /// </summary>
        public ReferenceStation()
        {
            // -1 ids, empty strings and NaN coordinates mark a station with no marker data yet;
            // NaN never compares equal, so use double.IsNaN to test it.
            ID = -1;
            Name = "";
            Latitude = Double.NaN;
            Longtitude = Double.NaN;
            Height = Double.NaN;
            AntennaHeight = Double.NaN;
            Code = "";
            AntennaID = -1;
        }
    }
}
