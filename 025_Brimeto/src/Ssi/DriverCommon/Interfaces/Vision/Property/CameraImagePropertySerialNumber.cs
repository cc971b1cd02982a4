/*
 * Holds a camera serial number string tagged with the SerialNumber property type; the constructor
 * stores it without validation, so a null argument yields a null SerialNumber.
 */
using System;

using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    public class CameraImagePropertySerialNumber : ICameraImagePropertySerialNumber
    {
        /// <summary>
        /// The null initializer is always replaced by the constructor argument, which may itself be
        /// null.
        /// </summary>
        private String _serialNumber = null;

        /// <summary>
        /// Initialize the camera image property's serial number string.
        /// </summary>
        /// <param name="serialNumber">Serial number of camera.</param>
        public CameraImagePropertySerialNumber(String serialNumber)
        {
            SerialNumber = serialNumber;
        }

        public String SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            private set
            {
                _serialNumber = value;
            }
        }

        public ImagingPropertyType ImagingPropertyType
        {
            get
            {
                return ImagingPropertyType.SerialNumber;
            }
        }
    }
}
