using System;

using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    /// <summary>
    /// Class is implementing the ICameraImagePropertyCameraId interface.
    /// </summary>
    public class CameraImagePropertyCameraId : ICameraImagePropertyCameraId
    {
        #region Constructor

        /// <summary>
        /// Initialize the CameraImagePropertyCameraId the instrument pair's camera ID.
        /// </summary>
        /// <param name="id">The camera ID.</param>
        public CameraImagePropertyCameraId(Int32 id)
        {
            // Any Int32 is accepted here, including zero and negative values.
            ID = id;
        }

        #endregion // Constructor

        #region Private members

        private Int32 _id;

        #endregion // Private members

        #region public members

        /// <summary>
        /// ICameraImagePropertyCameraId interface member - ID of the camera object
        /// </summary>        
        public Int32 ID
        {
            get
            {
                return _id;
            }
            // The private setter makes the ID immutable once the object is built.
            private set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Always CameraID, so consumers can tell this record apart from other imaging properties.
        /// </summary>
        public ImagingPropertyType ImagingPropertyType
        {
            get
            {
                return ImagingPropertyType.CameraID;
            }
        }
        #endregion // public members

    }

}
