/*
 * Settings for one DXF data set: id, name, visibility, distance unit, orientation, and azimuth,
 * north, east and point adjustments.
 */
namespace App.Services.Utils
{
    using Brimeto.Ems.Units;
    using App.Services.Poco;

    public class DxfConfiguration
    {
        public int dataSetId;
        public string name;
        public bool visibility = true;
        public DistanceType distanceUnit;
        public DxfOrientation orientation;
        public int dataSetIdAdjust;
        public double azimuthAdjust = 0;
        public double northAdjust = 0;
        public double eastAdjust = 0;
        public PointPoco pointAdjust;
    }
}
