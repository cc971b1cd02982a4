/*
 * Point geometry that keeps one set of fields per coordinate form: WGS84 longitude, latitude and
 * height; projected X, Y and Z; earth-centered ECEF; and grid north, east and elevation. It also
 * holds start and end measurement times. Nothing in the class converts between the sets; each is
 * stored exactly as assigned.
 */
namespace App.Services.Poco
{
    using Utils;
    using Brimeto.Ems.Definition;

    using System;

    public class GeometryPointPoco : GeometryPoco
    {
        public PointCreationType PointCreationType { get; set; }

        public CoordinateType CoordinateType { get; set; }

        // WGS84
        public double Longitude { get; set; }

        public double Latitude { get; set; }

        public double Height { get; set; }

        // Projection
        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        // ECEF
        public double ECEFX { get; set; }

        public double ECEFY { get; set; }

        public double ECEFZ { get; set; }

        // GridCoordinates
        public double North { get; set; }

        public double East { get; set; }

        public double Elevation { get; set; }

        // measurement time
        // can log from-to
        public DateTime TimeStampStart { get; set; }

        public DateTime TimeStampEnd { get; set; }
    }
}
