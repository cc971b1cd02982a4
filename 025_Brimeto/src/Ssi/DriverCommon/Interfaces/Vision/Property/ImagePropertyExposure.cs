using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    /// <summary>
    /// Wraps an IExposure object that reports the exposure actually achieved.
    /// </summary>
    public class ImagePropertyExposure : IImagePropertyExposure
    {
        private IExposure _exposure;

        /// <summary>
        /// Initialize the ImagePropertyExposure
        /// </summary>
        /// <param name="exposure">The object that reports actual achieved exposure parameters</param>
        public ImagePropertyExposure(IExposure exposure)
        {
            // Only the reference is stored, so later changes to that object's state show through
            // this property.
            Exposure = exposure;
        }

        /// <summary>
        /// IImagingProperty interface member
        /// Image properties type signature
        /// </summary>        
        public ImagingPropertyType ImagingPropertyType
        {
            get
            {
                // Always Exposure, so consumers can identify and cast this property by its type
                // value.
                return ImagingPropertyType.Exposure;
            }
        }

        /// <summary>
        /// Token providing access to the exposure properties actually achieved
        /// </summary>
        public IExposure Exposure
        {
            get
            {
                return _exposure;
            }
            // The private setter fixes which IExposure object is held, though not that object's
            // contents.
            private set
            {
                _exposure = value;
            }
        }
    }
}
