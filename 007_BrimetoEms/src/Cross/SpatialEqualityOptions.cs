namespace Brimeto.Ems.Cross
{
    /// <summary>
    /// What counts when spatial values are compared: elevation, measure, and whether all points
    /// at a pole, or on the meridians 180 and -180, are the same.
    /// </summary>
    [Code(Developers.Peter)]
    public class SpatialEqualityOptions
    {
        public bool UseElevation { get; set; }
        public bool UseM { get; set; }
        public bool PoleCoordiantesAreEqual { get; set; }
        public bool AntiMeridianCoordinatesAreEqual { get; set; }

        /// <summary>
        /// A copy that ignores elevation.
        /// </summary>
        public SpatialEqualityOptions To2D()
        {
            var copy = (SpatialEqualityOptions)MemberwiseClone();
            copy.UseElevation = false;
            return copy;
        }

        /// <summary>
        /// A copy that compares elevation.
        /// </summary>
        public SpatialEqualityOptions To3D()
        {
            var copy = (SpatialEqualityOptions)MemberwiseClone();
            copy.UseElevation = true;
            return copy;
        }
    }
}
