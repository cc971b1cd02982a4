/*
 * Wraps an integer zoom step tagged with the DigitalZoomStep property type; any int, including
 * zero or negative values, is stored as given and fixed after construction.
 */
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    public class ImagePropertyDigitalZoomStep : IImagePropertyDigitalZoomStep
    {
        /// <summary>
        /// Overwritten by the constructor, so the 0 default is never observed.
        /// </summary>
        private int _zoomStep = 0;

        public ImagePropertyDigitalZoomStep(int zoomStep)
        {
            ZoomStep = zoomStep;
        }

        public ImagingPropertyType ImagingPropertyType
        {
            get
            {
                return ImagingPropertyType.DigitalZoomStep;
            }
        }

        public int ZoomStep
        {
            get
            {
                return _zoomStep;
            }
            private set
            {
                _zoomStep = value;
            }
        }
    }
}
