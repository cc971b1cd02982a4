namespace Brimeto.Ems.Io.RoadXML
{
    /// <summary>
    /// Starting point for <see cref="HorizontalAlignment"/> when it is created via elements.
    /// </summary>
    public class StartPoint
    {
        /// <summary>
        /// Gets or sets the keyin method of starting point.
        /// </summary>
        public RoadStartMethodType KeyinMethod { get; set; }
        /// <summary>
        /// Gets or sets the starting point station.
        /// </summary>
        public double StartStation { get; set; }
        /// <summary>
        /// Gets or sets the starting point coordinates.
        /// </summary>
        public Coord2DType StartCoordinate { get; set; }
        /// <summary>
        /// Gets or sets the point name which will be used as reference to this point.
        /// </summary>
        public string StartCoordinatesFromPoint { get; set; }
    }

    /// <summary>
    /// Brimeto coordinate in north and east
    /// </summary>
    public class Coord2DType
    {
        /// <summary>
        /// Northing of the point. North is held before East, so keep that order when mapping to x,y
        /// pairs.
        /// </summary>
        public double North { get; set; }
        /// <summary>
        /// Easting of the point. Both values default to 0.
        /// </summary>
        public double East { get; set; }
    }
}
