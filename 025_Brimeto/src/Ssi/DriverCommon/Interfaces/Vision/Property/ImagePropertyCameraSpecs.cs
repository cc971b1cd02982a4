/*
 * Carries a camera pixel size as an immutable double under the CameraSpecs property type; the
 * constructor assigns it without any range check.
 */
using Brimeto.Contracts.ExceptionHandling;
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    public class ImagePropertyCameraSpecs : IImagePropertyCameraSpecs
    {
        /// <summary>
        /// The 0.0 initializer never shows, since the only constructor always overwrites it with
        /// its argument.
        /// </summary>
        private double _pixelSize = 0.0;

        public ImagePropertyCameraSpecs(double pixelSize)
        {
            PixelSize = pixelSize;
        }

        public ImagingPropertyType ImagingPropertyType
        {
            get
            {
                return ImagingPropertyType.CameraSpecs;
            }
        }

        public double PixelSize
        {
            get
            {
                return _pixelSize;
            }
            private set
            {
                _pixelSize = value;
            }
        }
    }
}
