/*
 * Carries a camera orientation string under the Orientation property type; the string is stored as
 * passed, so null or empty text is kept and returned unchanged, and the private setter fixes it
 * after construction.
 */
using System;

using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    public class CameraImagePropertyOrientation : ICameraImagePropertyOrientation
    {
        private string _orientation = null;

        /// <summary>
        /// Initialize the orientation image property string.
        /// </summary>
        /// <param name="orientation">Camera orientation.</param>
        public CameraImagePropertyOrientation(String orientation)
        {
            Orientation = orientation;
        }

        public ImagingPropertyType ImagingPropertyType
        {
            get
            {
                // Same tag for every instance, regardless of the orientation text.
                return ImagingPropertyType.Orientation;
            }
        }

        public String Orientation 
        { 
            get
            {
                return _orientation;
            } 
            private set
            {
                _orientation = value;
            }
        }
    }
}
