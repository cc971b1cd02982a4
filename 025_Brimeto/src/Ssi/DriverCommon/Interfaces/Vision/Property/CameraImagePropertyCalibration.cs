/*
 * Stores a horizontal and a vertical angle passed to the constructor and reports the Calibration
 * property type for them; the private setters leave both values fixed once the object is built.
 */
using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    public class CameraImagePropertyCalibration : ICameraImagePropertyCalibration
    {
        /// <summary>
        /// The 0.0 initializers are always overwritten in the constructor, so no instance exposes
        /// them.
        /// </summary>
        private double _horizontalAngle = 0.0;
        private double _verticalAngle = 0.0;

        public CameraImagePropertyCalibration(double ha, double va)
        {
            HorizontalAngle = ha;
            VerticalAngle = va;
        }

        public double HorizontalAngle
        {
            get
            {
                return _horizontalAngle;
            }
            private set
            {
                _horizontalAngle = value;
            }
        }

        public double VerticalAngle
        {
            get
            {
                return _verticalAngle;
            }
            private set
            {
                _verticalAngle = value;
            }
        }

        public ImagingPropertyType ImagingPropertyType
        {
            get
            {
                // Constant tag, independent of the stored angles.
                return ImagingPropertyType.Calibration;
            }
        }


    }
}
