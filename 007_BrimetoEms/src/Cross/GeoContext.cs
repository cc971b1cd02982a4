namespace Brimeto.Ems.Cross
{
    using Brimeto.Ems.Algorithms.Geodesy;

    /// <summary>
    /// Process-wide settings of the spatial types: the equality options used when none are given,
    /// and the calculator for lengths and areas on the earth.
    /// </summary>
    [Code(Developers.Peter)]
    public class GeoContext
    {
        public static GeoContext Current { get; set; } = new GeoContext();

        public SpatialEqualityOptions EqualityOptions { get; set; } = new SpatialEqualityOptions
        {
            UseElevation = true,
            UseM = true,
            PoleCoordiantesAreEqual = true,
            AntiMeridianCoordinatesAreEqual = true
        };

        public IGeodeticCalculator GeodeticCalculator { get; set; } = new SphericalCalculator();
    }
}
