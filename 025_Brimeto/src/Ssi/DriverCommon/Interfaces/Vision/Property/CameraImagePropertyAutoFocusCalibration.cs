/*
 * Holds a pair of auto focus calibration offsets as an immutable value and tags them with the
 * AutoFocusCalibration property type, so code working through the interface can tell this property
 * apart from other imaging properties by that tag. The constructor fills both offsets through
 * private setters, and nothing changes them afterwards.
 */
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    public class CameraImagePropertyAutoFocusCalibration : ICameraImagePropertyAutoFocusCalibration
    {
        private double _offsetFace1;
        private double _offsetFace2;

        /// <summary>
        /// Initialize the auto focus calibration image property.
        /// </summary>
        /// <param name="offsetFace1">Auto focus calibration offset in face 1.</param>
        /// <param name="offsetFace2">Auto focus calibration offset in face 2.</param>
        public CameraImagePropertyAutoFocusCalibration(double offsetFace1, double offsetFace2)
        {
            OffsetFace1 = offsetFace1;
            OffsetFace2 = offsetFace2;
        }

        public ImagingPropertyType ImagingPropertyType
        {
            get
            {
                // The tag is constant for every instance, whatever offsets it holds.
                return ImagingPropertyType.AutoFocusCalibration;
            }
        }

        public double OffsetFace1
        {
            get
            {
                return _offsetFace1;
            }
            private set
            {
                _offsetFace1 = value;
            }
        }

        public double OffsetFace2
        {
            get
            {
                return _offsetFace2;
            }
            private set
            {
                _offsetFace2 = value;
            }
        }


    }

}
