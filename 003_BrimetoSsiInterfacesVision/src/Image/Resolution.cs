namespace Brimeto.Ssi.Interfaces.Vision.Image
{
    /// <summary>
    /// The image resolutions.
    /// </summary>
    /// <remarks>
    /// Not all Vision systems support all resolutions. The range of supported resolutions should be returned
    /// by ISsiVision.CameraSettings.ImageResolutions.
    /// </remarks>
    public class Resolution
    {
        #region Constants
        /// <summary>
        /// 8 megapixels
        /// </summary>
        public static readonly Resolution EightMP3296x2472 = new Resolution("8 MP", 3296, 2472);

        /// <summary>
        /// 5 megapixels
        /// </summary>
        public static readonly Resolution FiveMP2592x1944 = new Resolution("5 MP", 2592, 1944);

        /// <summary>
        /// QXGA.
        /// </summary>
        public static readonly Resolution QXGA2048x1536 = new Resolution("QXGA", 2048, 1536);

        /// <summary>
        /// Full HD.
        /// </summary>
        public static readonly Resolution FULLHD1920x1080 = new Resolution("FULLHD", 1920, 1080);

        /// <summary>
        /// HD.
        /// </summary>
        public static readonly Resolution HD1280x720 = new Resolution("HD", 1280, 720);

        /// <summary>
        /// qHD full area.
        /// </summary>
        public static readonly Resolution HD960x540 = new Resolution("qHD", 960, 540);

        /// <summary>
        /// qHD area of interest.
        /// </summary>
        public static readonly Resolution HDAOI960x540 = new Resolution("qHD AOI", 960, 540);

        /// <summary>
        /// XGA.
        /// </summary>
        public static readonly Resolution XGA1024x768 = new Resolution("XGA", 1024, 768);

        /// <summary>
        /// XGA 1/4.
        /// </summary>
        public static readonly Resolution XGA4TH512x384 = new Resolution("XGA 1/4", 512, 384);

        /// <summary>
        /// XGA 1/16.
        /// </summary>
        public static readonly Resolution XGA16TH256x192 = new Resolution("XGA 1/16", 256, 192);

        /// <summary>
        /// WVGA.
        /// </summary>
        public static readonly Resolution WVGA752x480 = new Resolution("WVGA", 752, 480);

        /// <summary>
        /// WVGA 1/4.
        /// </summary>
        public static readonly Resolution WVGA4TH376x240 = new Resolution("WVGA 1/4", 376, 240);

        /// <summary>
        /// WVGA 1/16.
        /// </summary>
        public static readonly Resolution WVGA16TH184x120 = new Resolution("WVGA 1/16", 184, 120);

        /// <summary>
        /// VGA.
        /// </summary>
        public static readonly Resolution VGA640x480 = new Resolution("VGA", 640, 480);

        /// <summary>
        /// QVGA.
        /// </summary>
        public static readonly Resolution QVGA320x240 = new Resolution("QVGA", 320, 240);

        /// <summary>
        /// QQVGA.
        /// </summary>
        public static readonly Resolution QQVGA160x120 = new Resolution("QQVGA", 160, 120);
        #endregion

        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        private Resolution(string name, int width, int height)
        {
            // The constructor is private, so the static fields above are the only Resolution
            // instances and equality falls back to reference identity.
            this.name = name;
            // Width and height are stored as given with no range check; every predefined value is
            // positive.
            Width = width;
            Height = height;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The image width.
        /// </summary>
        public int Width
        {
            get { return this.width; }
            // The setter is private and only the constructor calls it, so a Resolution never
            // changes after it is created.
            private set { this.width = value;}
        }

        /// <summary>
        /// The image height.
        /// </summary>
        public int Height
        {
            get { return this.height; }
            private set { this.height = value; }
        }
        #endregion

        #region Operations
        /// <summary>
        /// String representation.
        /// </summary>
        public override string ToString()
        {
            // Formats as name, width and height, for example "HD 1280 x 720". Including the name
            // keeps "qHD 960 x 540" and "qHD AOI 960 x 540" apart even though their sizes match.
            return string.Format("{0} {1} x {2}", this.name, Width, Height);
        }
        #endregion

        #region Fields
        //  Name.
        private readonly string name;

        //  Width.
        private int width;

        //  Height.
        private int height;
        #endregion
    }
}
