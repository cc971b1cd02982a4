/*
 * Records a focal number as an immutable double tagged with the Aperture property type; the value
 * is stored unchecked, so zero, negative or NaN inputs pass through as given.
 */
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    public class ImagePropertyAperture : IImagePropertyAperture
    {
        private double _focalNumber;

        public ImagePropertyAperture(double focalNumber)
        {
            FocalNumber = focalNumber;
        }

        public ImagingPropertyType ImagingPropertyType
        {
            get
            {
                // Constant tag, the same for every instance.
                return ImagingPropertyType.Aperture;
            }
        }

        public double FocalNumber
        {
            get
            {
                return _focalNumber;
            }
            private set
            {
                _focalNumber = value;
            }
        }
    }
}
