/*
 * Keeps an exposure compensation value as an immutable double under the ExposureCompensation
 * property type; the constructor parameter eValue feeds the ExposureValue property, which reads
 * back the same field.
 */
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    public class ImagePropertyExposureCompensation : IImagePropertyExposureCompensation
    {
        private double _eValue = 0.0;

        public ImagePropertyExposureCompensation(double eValue)
        {
            ExposureValue = eValue;
        }

        public ImagingPropertyType ImagingPropertyType
        {
            get
            {
                return ImagingPropertyType.ExposureCompensation;
            }
        }

        public double ExposureValue
        {
            get
            {
                // Returns exactly the value given to the constructor, with no rounding or
                // clamping.
                return _eValue;
            }
            private set
            {
                _eValue = value;
            }
        }
    }
}
