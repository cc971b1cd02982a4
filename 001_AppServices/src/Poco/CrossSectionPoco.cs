/*
 * Named road cross-section at one station, with left and right point lists that start empty rather
 * than null.
 */
namespace App.Services.Poco
{
    using System.Collections.Generic;

    public class CrossSectionPoco : NamePoco
    {
        public List<NamePoco> LeftPoints { get; set; } = new List<NamePoco>();

        public List<NamePoco> RightPoints { get; set; } = new List<NamePoco>();

        public string RoadName { get; set; } = string.Empty;

        public PointPoco StationPoint { get; set; }

        public double Station { get; set; }
    }
}
