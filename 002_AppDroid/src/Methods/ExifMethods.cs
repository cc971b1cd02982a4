/*
 * Wraps a PointPoco position and an azimuth so their values can be read as strings in EXIF GPS
 * form, with ExifUnits doing the number formatting. The sign of each value is carried separately
 * by a reference string: a negative latitude gives "S", a negative longitude "W", a negative
 * height "1". The sign tests are strict, so zero counts as north, east and above sea level.
 */
using App.Services.Poco;

namespace App.Droid.Methods
{
    /// <summary>
    ///     WGS84 position format constants for export/import
    /// </summary>
    public static class WGS84FormatConstants
    {
        public static string South = "S";
        public static string North = "N";
        public static string West = "W";
        public static string East = "E";

        /// <summary>
        /// String values for the EXIF altitude reference: "1" below sea level, "0" at or above it.
        /// </summary>
        public static string BelowSeaLevel = "1";
        public static string AboveSeaLevel = "0";
    }

    /// <summary>
    ///     pososition in exif image data format
    /// </summary>
    public class ExifCoordinate
    {
        private readonly PointPoco position;

        public ExifCoordinate(PointPoco position)
        {
            this.position = position;
        }

        public string Latitude => ExifUnits.ConvertToDmsForImage(this.position.Latitude);

        public double LatitudeOrig => this.position.Latitude;

        /// <summary>
        /// Only negative values are south: -33.9 gives "S", while 0 and 12.5 give "N".
        /// </summary>
        public string LatitudeRef
            => this.position.Latitude < 0d ? WGS84FormatConstants.South : WGS84FormatConstants.North;

        public string Longitude => ExifUnits.ConvertToDmsForImage(this.position.Longitude);

        public double LongitudeOrig => this.position.Longitude;

        public string LongitudeRef
            => this.position.Longitude < 0d ? WGS84FormatConstants.West : WGS84FormatConstants.East;

        public string Altitude => ExifUnits.ConvertAltitudeToDmsForImage(this.position.Height);

        public string AltitudeRef
            => this.position.Height < 0d ? WGS84FormatConstants.BelowSeaLevel : WGS84FormatConstants.AboveSeaLevel;
    }

    /// <summary>
    ///     azimuth in exif image data format
    /// </summary>
    public class ExifImageDirection
    {
        private readonly double azimuth;

        public ExifImageDirection(double azimuth)
        {
            this.azimuth = azimuth;
        }

        /// <summary>
        /// The azimuth goes through the same converter as the altitude, not the latitude/longitude
        /// one.
        /// </summary>
        public string ImageDirection => ExifUnits.ConvertAltitudeToDmsForImage(this.azimuth);
        /// <summary>
        /// "T" is the EXIF reference for a direction measured from true north rather than magnetic
        /// north.
        /// </summary>
        public string ImageDirectionRef => "T";
    }
}
