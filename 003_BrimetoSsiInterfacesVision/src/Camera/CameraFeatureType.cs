namespace Brimeto.Ssi.Interfaces.Vision.Camera
{
    /// <summary>
    /// A camera feature.
    /// </summary>
    public class CameraFeatureType
    {
        #region Constants
        /// <summary>
        /// Camera feature for capturing images.
        /// </summary>
        public static readonly CameraFeatureType<ICameraFeatureImage> Image = new CameraFeatureType<ICameraFeatureImage>("Image");

        /// <summary>
        /// Camera feature for capturing panoramas
        /// </summary>
        public static readonly CameraFeatureType<ICameraFeaturePanorama> Panoramic = new CameraFeatureType<ICameraFeaturePanorama>("Panorama");

        /// <summary>
        /// Camera feature for capturing video.
        /// </summary>
        public static readonly CameraFeatureType<ICameraFeatureVideo> Video = new CameraFeatureType<ICameraFeatureVideo>("Video");

        /// <summary>
        /// Camera feature for camera (auto) focusing.
        /// </summary>
        public static readonly CameraFeatureType<ICameraFeatureFocus> Focus = new CameraFeatureType<ICameraFeatureFocus>("Focus");
        #endregion
    }

    /// <summary>
    /// Camera feature of specific type.
    /// </summary>
    /// <typeparam name="TCameraFeature"> The type of the camera feature to use. </typeparam>
    public class CameraFeatureType<TCameraFeature> : CameraFeatureType
        where TCameraFeature : ICameraFeature
    {
        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"> The name of the type. </param>
        public CameraFeatureType(string name)
        {
            // The constructor is public, so instances beyond the four static features can be made;
            // each is a separate object even when its name matches one of them.
            this.name = name;
        }
        #endregion

        #region Fields
        //  Name.
        readonly string name;
        #endregion

        #region Operations
        /// <summary>
        /// String representation.
        /// </summary>
        public override string ToString()
        {
            // Returns the display name, which can differ from the field name: Panoramic prints as
            // "Panorama".
            return this.name;
        }
        #endregion
    }
}
