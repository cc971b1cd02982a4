/*
 * Wraps a single DateTime under the CalibrationDate property type; the value is stored as given,
 * with no check of its Kind or range, and cannot be changed after construction.
 */
using System;

using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    public class CameraImagePropertyCalibrationDate : ICameraImagePropertyCalibrationDate
    {
        /// <summary>
        /// A default DateTime would be DateTime.MinValue, but the only constructor always assigns
        /// this field.
        /// </summary>
        private DateTime _calibrationDate;

        /// <summary>
        /// Initialize the calibration image property's calibration date.
        /// </summary>
        /// <param name="calibrationDate">Date of camera calibration.</param>
        public CameraImagePropertyCalibrationDate(DateTime calibrationDate)
        {
            CalibrationDate = calibrationDate;
        }

        public ImagingPropertyType ImagingPropertyType
        {
            get
            {
                return ImagingPropertyType.CalibrationDate;
            }
        }

        public DateTime CalibrationDate
        {
            get
            {
                return _calibrationDate;
            }
            private set
            {
                _calibrationDate = value;
            }
        }
    }
}
