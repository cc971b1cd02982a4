using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Image;
using Brimeto.Ssi.Interfaces.Vision.Panorama;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision
{
    /// <summary>
    /// Represents the digital zoom setting for video capture.
    /// </summary>
    public class CaptureParameterVideoDigitalZoom : Brimeto.Ssi.Interfaces.Vision.CaptureParameter.ICaptureParameterVideoDigitalZoom
    {
        /// <summary>
        /// Step n reads index n - 1, so with three magnifications step 1 gives the first entry and
        /// step 3 the last. Step 0 or step 4 throws IndexOutOfRangeException.
        /// </summary>
        private readonly double[] _magnifications;
        private int _zoomStep;

        public CaptureParameterVideoDigitalZoom(double[] magnifications, int zoomStep)
        {
            _magnifications = magnifications;
            // Valid steps run from 1 to the number of magnifications given.
            ZoomStep = zoomStep;
        }
        
        /// <summary>Type of camera property</summary>
        public CaptureParameterType Type => CaptureParameterType.CaptureParameterMagnificationFactorVideo;

        /// <summary>
        /// Returns the number of possible steps for the video capture digital zoom 
        /// </summary>
        public int NumberOfSteps => _magnifications.Length;
        
        /// <summary>
        /// STEP of the video capture zoom in the range of 1..NumberOfSteps
        /// </summary>
        public int ZoomStep { get => _zoomStep; set=> _zoomStep = value; }

        /// <summary>
        /// Get the magnification factor for a specific digital zoom step.
        /// </summary>
        /// <param name="zoomStep">Step for which the magnification shall be returned.</param>
        /// <returns></returns>
        public double GetMagnification(int zoomStep) => _magnifications[zoomStep - 1];
    }
    /// <summary>
    /// Represents the exposure mode setting for panorama capture.
    /// </summary>
    public class CaptureParameterPanoramaExposureMode : Brimeto.Ssi.Interfaces.Vision.CaptureParameter.ICaptureParameterPanoramaExposureMode
    {
        private readonly PanoramaExposureMode[] _supportedExposureModes;
        private PanoramaExposureMode _panoramaExposureMode;

        public CaptureParameterPanoramaExposureMode(PanoramaExposureMode defaultExposureMode, IEnumerable<PanoramaExposureMode> supportedExposureModes)
        {
            // This copies the supported modes into an array, so later changes to the caller's
            // sequence do not change what is reported here. A null sequence throws from ToArray.
            _supportedExposureModes = supportedExposureModes.ToArray();
            // The default is checked here so the error names the default. The ExposureMode setter
            // would reject it too. An empty supported list always throws here, because no default
            // can be contained in it.
            if (!_supportedExposureModes.Contains(defaultExposureMode))
            {
                throw new ArgumentException("Default exposure mode must be supported");
            }

            // Assigned only after _supportedExposureModes is set, because the setter calls
            // IsSupported, which reads that array.
            ExposureMode = defaultExposureMode;
        }
        
        /// <summary>Type of panorama scan property</summary>
        public CaptureParameterType Type => CaptureParameterType.CaptureParameterPanoramaExposureMode;

        /// <summary>
        /// Returns a list of supported exposure modes
        /// </summary>
        /// <returns>a list of supported exposure modes</returns>
        public IEnumerable<PanoramaExposureMode> ListSupportedExposureModes()
        {
            return _supportedExposureModes;
        }

        /// <summary>
        /// Returns if the given exposure mode is supported
        /// </summary>
        /// <param name="exposureMode">exposure mode to check</param>
        /// <returns>true if the exposure mode is supported, else false</returns>
        public bool IsSupported(PanoramaExposureMode exposureMode)
        {
            Debug.Assert(_supportedExposureModes != null);
            // Uses the copy taken in the constructor, so the answer matches what
            // ListSupportedExposureModes returns.
            return _supportedExposureModes.Contains(exposureMode);
        }

        public PanoramaExposureMode ExposureMode
        {
            get { return _panoramaExposureMode; }
            set
            {
                // Every assignment, including the one in the constructor, must be one of the
                // supported modes.
                if (!IsSupported(value))
                {
                    throw new ArgumentException("ExposureMode is not supported.");
                }
                _panoramaExposureMode = value;
            }
        }
    }
    /// <summary>
    /// Represents the overlap setting for panorama capture.
    /// </summary>
    public class CaptureParameterPanoramaOverlap : Brimeto.Ssi.Interfaces.Vision.CaptureParameter.ICaptureParameterPanoramaOverlap
    {
        private int _overlap;
        private int _maxOverlap;
        private int _minOverlap;

        /// <summary>
        /// The overlap is stored as given and the bounds are set after it. The range check runs
        /// only in the Overlap setter.
        /// </summary>
        public CaptureParameterPanoramaOverlap(int overlap, int min, int max)
        {
            _overlap = overlap;
            OverlapMinimum = min;
            OverlapMaximum = max;
        }
        
        /// <summary>Type of panorama scan property</summary>
        public CaptureParameterType Type => CaptureParameterType.CaptureParameterPanoramaOverlap;

        /// <summary>
        /// The overlap used during panorama capture.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the Overlap setter is called with an value larger than 'OverlapMaximum' or smaller than 'OverlapMinimum'</exception>
        public int Overlap
        {
            get { return _overlap; }
            set {
                // Both bounds are inclusive. With a minimum of 10 and a maximum of 50, both 10 and
                // 50 are accepted, while 9 and 51 throw.
                if(value < OverlapMinimum)
                {
                    // The bounds are read at the time of the call. Changing OverlapMinimum or
                    // OverlapMaximum later does not re-check a value that is already stored.
                    throw new ArgumentOutOfRangeException("Overlap", $"Overlap must not be smaller than {OverlapMinimum}");
                }

                if (value > OverlapMaximum)
                {
                    throw new ArgumentOutOfRangeException("Overlap", $"Overlap must not be greater than {OverlapMaximum}");
                }

                _overlap = value; 
            }
        }

        /// <summary>
        /// The maximum overlap used during panorama capture.
        /// </summary>
        public int OverlapMaximum { get => _maxOverlap; set => _maxOverlap = value; }

        /// <summary>
        /// The minimum overlap used during panorama capture.
        /// </summary>
        public int OverlapMinimum { get => _minOverlap; set => _minOverlap = value; }
    }

    /// <summary>
    /// Represents the resolution setting for panorama capture.
    /// </summary>
    public class CaptureParameterPanoramaResolution : Brimeto.Ssi.Interfaces.Vision.CaptureParameter.ICaptureParameterPanoramaResolution
    {
        private readonly PanoramaResolution[] _supportedResolutions;
        private PanoramaResolution _currentResolution;

        public CaptureParameterPanoramaResolution(PanoramaResolution defaultResolution, IEnumerable<PanoramaResolution> supportedResolutions)
        {
            // This takes an array copy for the same reason as the exposure mode list: later
            // changes by the caller do not alter the supported set. An empty or null sequence
            // makes the constructor throw.
            _supportedResolutions = supportedResolutions.ToArray();
            if (!_supportedResolutions.Contains(defaultResolution))
            {
                throw new ArgumentException("Default resolution must be supported");
            }

            // This must follow the assignment of _supportedResolutions, because the setter checks
            // against it.
            Resolution = defaultResolution;
        }
        
        /// <summary>Type of panorama scan property</summary>
        public CaptureParameterType Type => CaptureParameterType.CaptureParameterPanoramaResolution;

        /// <summary>
        /// Returns a list of supported panorama resolutions
        /// </summary>
        /// <returns>a list of supported panorama resolutions</returns>
        public IEnumerable<PanoramaResolution> ListSupportedResolutions()
        {
            return _supportedResolutions;
        }

        /// <summary>
        /// Returns if the given panorama resolution type is supported
        /// </summary>
        /// <param name="resolution">resolution to check</param>
        /// <returns>true if the given panorama resolution is supported, else false</returns>
        public bool IsSupported(PanoramaResolution resolution)
        {
            Debug.Assert(_supportedResolutions != null);
            return _supportedResolutions.Contains(resolution);
        }

        public PanoramaResolution Resolution
        {
            get { return _currentResolution; }
            set
            {
                // Any resolution outside the supported set is rejected, including the default
                // passed to the constructor.
                if (!IsSupported(value))
                {
                    throw new ArgumentException("Resolution is not supported.");
                }
                _currentResolution = value;
            }
        }
    }

    /// <summary>
    /// Represents the sharpness setting. (Focus related)
    /// </summary>
    public class CaptureParameterSharpness : Brimeto.Ssi.Interfaces.Vision.CaptureParameter.ICaptureParameterSharpness
    {
        private int _sharpnessLevel;

        public CaptureParameterSharpness(int maxSharpness, int defaultSharpnessModifier)
        {
            MaxSharpnessValue = maxSharpness;
            // The default is written to the field directly, so the range checks in
            // SharpnessModifier do not run for it.
            _sharpnessLevel = defaultSharpnessModifier;
        }
        
        /// <summary>Get the maximum value the sharpness can have</summary>
        public int MaxSharpnessValue { get; private set; }

        /// <summary>
        /// Modifier that is used by the autofocus to modify the sharpness (measured by variance) in the calculation when deciding which focus value is the better one.
        /// </summary>
        public int SharpnessModifier
        {
            get { return _sharpnessLevel; }
            set
            {
                // The accepted range is 0 to MaxSharpnessValue, both ends included. With a maximum
                // of 100, the values 0 and 100 pass, while -1 and 101 throw.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", "Sharpness must not be smaller than 0.");
                }

                if (value > MaxSharpnessValue)
                {
                    throw new ArgumentOutOfRangeException("value", "Sharpness must not be greater than max contrast.");
                }

                _sharpnessLevel = value;
            }
        }
        
        /// <summary>Type of camera property</summary>
        public CaptureParameterType Type => CaptureParameterType.CaptureParameterSharpness;
    }

    /// <summary>
    /// Represents the optical zoom setting during the image capture.
    /// </summary>
    public class CaptureParameterOpticalZoom : Brimeto.Ssi.Interfaces.Vision.CaptureParameter.ICaptureParameterOpticalZoom
    {
        private readonly double[] _magnifications;
        private int _zoomStep;

        public CaptureParameterOpticalZoom(double[] magnifications, int zoomStep)
        {
            // Valid steps are 1 to NumberOfSteps, matching the 1-based lookup in GetMagnification.
            _magnifications = magnifications;
            ZoomStep = zoomStep;
        }
        
        /// <summary>Type of camera property</summary>
        public CaptureParameterType Type => CaptureParameterType.CaptureParameterMagnificationFactor;

        /// <summary>
        /// Returns the number of possible steps for the image capture optical zoom 
        /// </summary>
        public int NumberOfSteps => _magnifications.Length;

        /// <summary>
        /// STEP of the image capture zoom. The step must be a number between 1 and NumberOfSteps.
        /// </summary>
        public int ZoomStep { get => _zoomStep; set => _zoomStep = value; }

        /// <summary>
        /// Get the magnification factor for a specific optical zoom step.
        /// </summary>
        /// <param name="zoomStep">Step for which the magnification shall be returned.</param>
        /// <returns></returns>
        public double GetMagnification(int zoomStep) => _magnifications[zoomStep - 1];
    }  
    
    /// <summary>
    /// Represents the white balance capture property.
    /// </summary>
    public class CaptureParameterWhiteBalance : Brimeto.Ssi.Interfaces.Vision.CaptureParameter.ICaptureParameterWhiteBalance
    {
        /// <summary>
        /// Kept as the caller's sequence rather than a copy. IsSupported and
        /// ListSupportedWhiteBalanceTypes enumerate it again on every call, so a lazily built
        /// sequence is re-evaluated each time.
        /// </summary>
        private readonly IEnumerable<WhiteBalanceType> _supportedTypes;
        private WhiteBalanceType _type;

        public CaptureParameterWhiteBalance(IEnumerable<WhiteBalanceType> supportedTypes, WhiteBalanceType defaultWhiteBalance)
        {
            _supportedTypes = supportedTypes;
            WhiteBalanceType = defaultWhiteBalance;
        }
        
        /// <summary>Type of camera property</summary>
        public CaptureParameterType Type => CaptureParameterType.CaptureParameterWhiteBalance;

        /// <summary>
        /// Returns a list of supported white balance options 
        /// </summary>
        /// <returns>a list of supported white balance options</returns>
        public IEnumerable<WhiteBalanceType> ListSupportedWhiteBalanceTypes() => _supportedTypes;

        /// <summary>
        /// Contains walks the stored sequence on each call.
        /// </summary>
        public bool IsSupported(WhiteBalanceType whiteBalanceType) => ListSupportedWhiteBalanceTypes().Contains(whiteBalanceType);

        /// <summary>
        /// The setter stores any value without consulting IsSupported.
        /// </summary>
        public WhiteBalanceType WhiteBalanceType { get => _type; set => _type = value; }
    }

    /// <summary>
    /// Represents the quality setting during video capture.
    /// </summary>
    public class CaptureParameterVideoQuality : Brimeto.Ssi.Interfaces.Vision.CaptureParameter.ICaptureParameterVideoQuality
    {
        private double _quality;

        public CaptureParameterVideoQuality(double quality)
        {
            // The value is stored as given.
            Quality = quality;
        }
        
        /// <summary>Type of camera property</summary>
        public CaptureParameterType Type => CaptureParameterType.CaptureParameterVideoQuality;

        /// <summary>
        /// Set and retrieve the current quality setting.
        /// The quality number is in a range between 0.1 to 1.0 (10% to 100%).
        /// </summary>
        public double Quality { get => _quality; set => _quality = value; }
    }

    /// <summary>
    /// Represents the video resolution setting.
    /// </summary>
    public class CaptureParameterVideoResolution : Brimeto.Ssi.Interfaces.Vision.CaptureParameter.ICaptureParameterVideoResolution
    {
        /// <summary>
        /// Kept as the caller's sequence rather than a copy, so it is enumerated again on every
        /// IsSupported call and reflects the sequence's current contents.
        /// </summary>
        private readonly IEnumerable<Resolution> _supportedResolutions;
        private Resolution _currentResolution;

        public CaptureParameterVideoResolution(IEnumerable<Resolution> supportedResolutions, Resolution defaultResolution)
        {
            _supportedResolutions = supportedResolutions;
            Resolution = defaultResolution;
        }
        
        /// <summary>Type of video capture property</summary>
        public CaptureParameterType Type => CaptureParameterType.CaptureParameterVideoResolution;

        /// <summary>
        /// Returns a list of video resolutions the device supports
        /// </summary>
        /// <returns>a list of supported video resolutions</returns>
        public IEnumerable<Resolution> ListSupportedResolutions() => _supportedResolutions;

        /// <summary>
        /// Returns if the given video resolution is supported
        /// </summary>
        /// <param name="videoResolution">video resolution to check</param>
        /// <returns>true if the video resolution is supported, else false</returns>
        public bool IsSupported(Resolution videoResolution)
            => ListSupportedResolutions().Contains(videoResolution);

        /// <summary>
        /// The setter does not call IsSupported. Callers that need a supported value check it
        /// first.
        /// </summary>
        public Resolution Resolution { get => _currentResolution; set => _currentResolution = value; }
    }
}
