using System;

using Brimeto.Ssi.Interfaces.Vision.Property;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Property
{
    /// <summary>
    /// Read-only record of the lens model and lens ID strings, fixed at construction.
    /// </summary>
    public class CameraImagePropertyLens : ICameraImagePropertyLens
    {
        private string _lensModel = null;
        private string _lensId = null;
        /// <summary>
        /// Initialize the lens image property's lens model and lens ID strings.
        /// </summary>
        /// <param name="lensModel">Lens model.</param>
        /// <param name="lensId">Lens ID</param>
        public CameraImagePropertyLens(String lensModel, String lensId)
        {
            // Both strings are stored as given, so either one can be null or empty.
            LensId = lensId;
            LensModel = lensModel;
        }

        /// <summary>
        /// ICameraImagePropertyLens interface member
        /// Image properties type signature
        /// </summary>
        public ImagingPropertyType ImagingPropertyType
        {
            // Always Lens, so consumers can identify and cast this property by type.
            get
            {
                return ImagingPropertyType.Lens;
            }
        }

        /// <summary>
        /// Lens model.
        /// </summary>
        public String LensModel 
        { 
            get
            {
                return _lensModel;
            } 
            private set
            {
                _lensModel = value;
            }
        }

        /// <summary>
        /// Lens UID.
        /// </summary>
        public String LensId 
        { 
            get
            {
                return _lensId;
            } 
            private set
            {
                _lensId = value;
            }
        }
    }
}
