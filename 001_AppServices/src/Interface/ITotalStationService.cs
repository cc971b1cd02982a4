using App.Services.Poco;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    /// <summary>
    /// Controls a total station: atmosphere, calibration, streaming angles and tilt, turning,
    /// search, measuring and tracking. Most actions come in async and synchronous pairs.
    /// </summary>
    public interface ITotalStationService : IService
    {
        #region Events

        /// <summary>
        /// Payloads are passed as object, so handlers must cast them to the instrument type they
        /// expect.
        /// </summary>
        event Action<object> OnTargetChanged;

        event Action<object> OnIdleAnglesChanged;

        event Action<object> OnStreamingStateChanged;

        /// <summary>
        /// Tile events carry tilt data matching StartStreamingTilt.
        /// </summary>
        event Action<object> OnTileChanged;

        event Action<object> OnTileStateChanged;

        /// <summary>
        /// Raised with observations while tracking is running.
        /// </summary>
        event Action<object> OnNewTrackingObservations;
        #endregion

        #region Atmosphere

        /// <summary>
        /// Get the PPM correction parameters of MM100
        /// </summary>
        void GetPpmCorrectionParameter(out double carrierWaveLength, out double refractiveIndex);

        /// <summary>
        /// Get the air pressure of MM100
        /// </summary>
        Task<double> GetPressureAsync();

        /// <summary>
        /// Get the air pressure of MM100
        /// </summary>
        double GetPressure();

        /// <summary>
        /// Get the air temperature of MM100
        /// </summary>
        Task<double> GetTemperatureAsync();

        /// <summary>
        /// Get the air temperature of MM100
        /// </summary>
        double GetTemperature();
        #endregion

        #region Calibration

        /// <summary>
        /// Run a calibration
        /// </summary>
        Task<ReturnCode> RunCalibration(Object calibrationType, IEnumerable<Object> parameterTypeList = null);

        /// <summary>
        /// List supported calibration type
        /// </summary>
        IEnumerable<Object> ListSupportedCalibrationType();

        /// <summary>
        /// List the process of a calibration with a specified calibraion type
        /// </summary>
        IEnumerable<Object> ListCalibrationSteps(Object calibrationType);

        /// <summary>
        /// List supported parameter type with a specified calibration type
        /// </summary>
        IEnumerable<Object> ListCalibrationSupportedParameterTypes(Object calibrationType);
        #endregion

        #region Idle Angle

        /// <summary>
        /// Initial angle of Idle angle is null
        /// </summary>
        Object IdleAnglesStreamingState { get; }

        /// <summary>
        /// Start streaming idle angle
        /// </summary>
        Task<ReturnCode> StartStreamingIdleAngleAsync();

        /// <summary>
        /// Stop streaming idle angle.
        /// </summary>
        Task<ReturnCode> StopStreamingIdleAngleAsync();

        /// <summary>
        /// Start streaming idle angle.
        /// </summary>
        ReturnCode StartStreamingIdleAngle();

        /// <summary>
        /// Stop streaming idle angle.
        /// </summary>
        ReturnCode StopStreamingIdleAngle();

        /// <summary>
        /// Get idle angle.
        /// </summary>
        Task<Object> GetIdleAngleAsync();

        /// <summary>
        /// Start getting idle angle
        /// </summary>
        Object StartGetIdleAngle();
        #endregion

        #region Instrument Error

        /// <summary>
        /// Initial State of instrument tilt is null
        /// </summary>
        Object TiltStreamingState { get; }

        /// <summary>
        /// Start streaming the instrument tilt
        /// </summary>
        Task<ReturnCode> StartStreamingTiltAsync();

        /// <summary>
        /// Stop streaming the instrument tilt
        /// </summary>
        Task<ReturnCode> StopStreamingTiltAsync();

        /// <summary>
        /// Start streaming the instrument tilt.
        /// </summary>
        ReturnCode StartStreamingTilt();

        /// <summary>
        /// Stop streaming the instrument tilt.
        /// </summary>
        ReturnCode StopStreamingTilt();

        /// <summary>
        /// Get the instrument tilt.
        /// </summary>
        Task<Object> GetTiltAsync();

        /// <summary>
        /// Start getting the instrument tilt
        /// </summary>
        Object StartGetTilt();
        #endregion

        #region Instrument vertical axis compensator

        /// <summary>
        /// Enable instrument vertical axis tilt compensator
        /// </summary>
        Task<ReturnCode> EnableCompensatorAsync();

        /// <summary>
        /// Enable instrument vertical axis tilt compensator
        /// </summary>
        void EnableCompensator();

        /// <summary>
        /// Disable instrument vertical axis tilt compensator
        /// </summary>
        Task<ReturnCode> DisableCompensatorAsync();

        /// <summary>
        /// Disable instrument vertical axis tilt compensator
        /// </summary>
        void DisableCompensator();

        /// <summary>
        /// Return the result of instrument vertical axis tilt compensator
        /// </summary>
        bool IsCompensatorEnabled { get; }

        #endregion

        #region Track light

        /// <summary>
        /// Get track light state
        /// </summary>
        Task<Object> GetTrackLightStateAsync();

        /// <summary>
        /// Get track light state
        /// </summary>
        Object GetTrackLightState();

        /// <summary>
        /// Set track light state
        /// </summary>
        Task<ReturnCode> SetTrackLightStateAsync(Object state);

        /// <summary>
        /// Set track light state
        /// </summary>
        void setTrackLightState(Object state);
        #endregion

        #region Display

        /// <summary>
        /// Get brightness of eyepiece illumination in level
        /// </summary>
        Task<int> GetGetReticleBrightnessAsync();

        /// <summary>
        /// Get brightness of eyepiece illumination in level
        /// </summary>
        int GetReticleBrightness();

        /// <summary>
        /// Set brightness of eyepiece illumination to level
        /// </summary>
        Task<ReturnCode> SetReticleBrightnessAsync(int level);

        /// <summary>
        /// Set brightness of eyepiece illumination to level
        /// </summary>
        void SetReticleBrightness(int level);

        /// <summary>
        /// Set the focus of EDM to a specific slop distance.
        /// </summary>
        Task<ReturnCode> SetSetFocusDistanceAsync(double slopeDistance);

        /// <summary>
        /// Set the focus of EDM to a specific slop distance.
        /// </summary>
        void SetFocusDistance(double slopeDistance);
        #endregion

        #region Turn To

        /// <summary>
        /// Turn Instrument to specified settings
        /// </summary>
        Task<ReturnCode> TurnToBySettingsAsync(Object turnToSettings);

        /// <summary>
        /// Turn Instrument to the specified parameters
        /// </summary>
        Task<ReturnCode> TurnToByParameterAsync(Object parameter);

        /// <summary>
        /// Cancel turn to command.
        /// This function cancels a user encoder turning process started by 
        /// StartTurnTo or TurnTo(Target target). It will not change the existing target.
        /// </summary>
        Task<ReturnCode> CancelTurnToAsync();

        /// <summary>
        /// Turn Instrument to specified settings
        /// </summary>
        void TurnToBySettings(Object turnToSettings);

        /// <summary>
        /// Turn Instrument to the specified parameters
        /// </summary>
        void TurnToByParameter(Object parameter);

        /// <summary>
        /// Cancel turn to command.
        /// This function cancels a user encoder turning process started by 
        /// StartTurnTo or TurnTo(Target target). It will not change the existing target.
        /// </summary>
        void CancelTurnTo();

        /// <summary>
        /// Create turn to parameter
        /// </summary>
        void CreateTurnToParameter(Object turnToParameterType);

        /// <summary>
        /// Create turn to feature
        /// </summary>
        void CreateTurnToFeature(Object turnToFeatureType);

        /// <summary>
        /// List supported parameter types
        /// </summary>
        IEnumerable<Object> ListSupportedTurnToParameterTypes();

        /// <summary>
        /// List supported feature types with specified parameter type
        /// </summary>
        IEnumerable<Object> ListSupportedTurnToFeatureTypes(Object turnToParameterType);

        /// <summary>
        /// The initial turning state is null
        /// </summary>
        Object TurnToState { get; }
        #endregion

        #region Change Faces

        /// <summary>
        /// Get the current instrument face
        /// </summary>
        Task<ReturnCode> GetFaceAsync();
        /// <summary>
        /// Change the current instrument face
        /// </summary>
        Task<ReturnCode> ChangeFaceAsync();
        /// <summary>
        /// Get the current instrument face
        /// </summary>
        void GetFace();

        /// <summary>
        /// Change the current instrument face
        /// </summary>
        void ChangeFace(Object parameter);

        /// <summary>
        /// Return the available instrument face types.
        /// </summary>
        IEnumerable<Object> ListSupportedInstrumentFaces();
        #endregion

        #region Joystick mode

        /// <summary>
        /// Start joystick mode
        /// </summary>
        Task<ReturnCode> StartJoystickAsync(Object turn);

        /// <summary>
        /// Stop joystick mode
        /// </summary>
        Task<ReturnCode> StopJoystickAsync();

        /// <summary>
        /// Start joystick mode
        /// </summary>
        void StartJoystick(Object turn);

        /// <summary>
        /// Stop joystick mode
        /// </summary>
        void StopJoystick();
        #endregion

        #region Turn

        /// <summary>
        /// Create turn.
        /// </summary>
        void CreateTurn(Object turnType);

        /// <summary>
        /// List supported turn types.
        /// </summary>
        IEnumerable<Object> ListSupportedTurnTypes();

        /// <summary>
        /// The initial Turning state is null
        /// </summary>
        Object TurningState { get; }
        #endregion

        #region Target

        /// <summary>
        /// Get the target that the instrument uses when generating a turn to other than a defined angle.
        /// </summary>
        Task<Object> GetTargetAsync();

        /// <summary>
        /// Set a target that the instrument uses when generating a turn to other than a defined angle.
        /// </summary>
        Task<ReturnCode> SetTargetAsync(Object target);

        /// <summary>
        /// Get the target that the instrument uses when generating a turn to other than a defined angle.
        /// </summary>
        Object GetTarget();

        /// <summary>
        /// Set a target that the instrument uses when generating a turn to other than a defined angle.
        /// </summary>
        void SetTarget(Object target);

        /// <summary>
        /// Create target
        /// </summary>
        Object CreateTarget(Object targetType);

        /// <summary>
        /// Return the supported target types.
        /// </summary>
        IEnumerable<Object> ListSupportedTargetTypes();
        #endregion

        #region Target Aiming

        /// <summary>
        /// Get target aiming parameters
        /// </summary>
        Task<Object> GetTargetAimingParameterAsync(Object parameter);

        /// <summary>
        /// Set target aiming parameters
        /// </summary>
        Task<ReturnCode> SetTargetAimingParameterAsync(Object parameter);

        /// <summary>
        /// Get target aiming parameters
        /// </summary>
        Object GetTargetAimingParameter(Object parameter);

        /// <summary>
        /// Set target aiming parameters
        /// </summary>
        void SetTargetAimingParameter(Object parameter);

        /// <summary>
        /// Create target aiming parameters
        /// </summary>
        Object CreateTargetAimingParameter(Object parameterType);

        /// <summary>
        /// List supported target aiming parameter types
        /// </summary>
        IEnumerable<Object> ListTargeAimingSupportedParameterTypes();
        #endregion

        #region Search Multi Target

        /// <summary>
        /// Support to search multi-target
        /// </summary>
        Task<ReturnCode> SearchMultiTargetAsync(Object parameter);

        /// <summary>
        /// Cancel a search process multi-target
        /// </summary>
        Task<ReturnCode> CancelSearchMultiTargetAsync();

        /// <summary>
        /// Search multi target
        /// </summary>
        void SearchMultiTarget(Object parameter);

        /// <summary>
        /// Cancel a search process multi-target
        /// </summary>
        void CancelSearchMultiTarget();

        /// <summary>
        /// Create multi target parameter
        /// </summary>
        Object CreateMultiTargetParameter(Object parameterType);

        /// <summary>
        /// List Supported multi target parameter types
        /// </summary>
        IEnumerable<Object> ListMultiTargetSupportedParameterTypes();

        /// <summary>
        /// The initial state of search multi-target is null
        /// </summary>
        Object SearchStateMultiTarget { get; }
        #endregion

        #region Search
        /// <summary>
        /// Search for current target around a given search center
        /// </summary>
        Task<ReturnCode> SearchAsync(Object parameter);

        /// <summary>
        /// Cancel a search process
        /// </summary>
        Task<ReturnCode> CancelSearchAsync();

        /// <summary>
        /// Search for current target around a given search center
        /// </summary>
        void Search(Object parameter);

        /// <summary>
        /// Cancel a search process
        /// </summary>
        void CancelSearch();

        /// <summary>
        /// Create search parameter
        /// </summary>
        Object CreateSearchParameter(Object parameterType);

        /// <summary>
        /// List supported target search parameter types
        /// </summary>
        IEnumerable<Object> ListSearchSupportedParameterTypes();

        /// <summary>
        /// Initial search state is null
        /// </summary>
        Object SearchState { get; }
        #endregion

        #region Measure

        /// <summary>
        /// Simple single measurement
        /// </summary>
        Task<PointPoco> MeasureAsync(OpticalMeasureParam measureParam);

        /// <summary>
        /// Cancel a measurement process
        /// </summary>
        Task<ReturnCode> CancelMeasureAsync();

        /// <summary>
        /// Simple single measurement
        /// </summary>
        PointPoco Measure(OpticalMeasureParam measureParam);

        /// <summary>
        /// Cancel a measurement process
        /// </summary>
        void CancelMeasure();

        /// <summary>
        /// Create measurement parameter
        /// </summary>
        void CreateMeasurementParameter(Object measurementParameterType);

        /// <summary>
        /// List supported measurement types
        /// </summary>
        IEnumerable<Object> ListSupportedMeasurementTypes();

        /// <summary>
        /// List supported measurement parameter types
        /// </summary>
        IEnumerable<Object> ListSupportedMeasurementParameterTypes(Object measurementType);

        /// <summary>
        /// The initial Measurement state is null
        /// </summary>
        Object MeasurementState { get; }
        #endregion

        #region Tracking

        /// <summary>
        /// Start Tracking
        /// </summary>
        Task<ReturnCode> StartTrackingAsync(Object mode =null);

        /// <summary>
        /// Stop Tracking
        /// </summary>
        Task<ReturnCode> StopTrackingAsync();

        /// <summary>
        /// Start Tracking
        /// </summary>
        void StartTracking(Object mode = null);

        /// <summary>
        /// Stop Tracking
        /// </summary>
        void StopTracking();

        /// <summary>
        /// List supported tracking mode
        /// </summary>
        IEnumerable<Object> ListSupportedTrackingModes();

        /// <summary>
        /// Initial tracking state is null
        /// </summary>
        Object TrackingState { get; }
        #endregion

        #region promote
        /// <summary>
        /// Set the current absolute horizontal angle to specific value.
        /// </summary>
        Task<ReturnCode> SetHorizontalAngleAsync(double angle);

        /// <summary>
        /// Set the current absolute horizontal angle to specific value.
        /// </summary>
        void SetHorizontalAngle(double angle);

        /// <summary>
        /// Obtain current horizontal angle offset.
        /// </summary>
        Task<double> GetHorizontalAngleOffsetAsync();

        /// <summary>
        ///Change the offset of the measured horizontal angle.
        /// </summary>
        Task<ReturnCode> SetHorizontalAngleOffsetAsync(double angleOffset);

        /// <summary>
        /// Obtain current horizontal angle offset.
        /// </summary>
        double GetHorizontalAngleOffset();

        /// <summary>
        ///Change the offset of the measured horizontal angle.
        /// </summary>
        void SetHorizontalAngleOffset(double angleOffset);

        /// <summary>
        /// Obtain instrument collimation error,line axis offset error and vertical axis tilt error.
        /// </summary>
        Task<Object> GetInstrumentErrorAsync();

        /// <summary>
        /// Obtain instrument collimation error,line axis offset error and vertical axis tilt error.
        /// </summary>
        Object GetInstrumentError();
        #endregion
        /// <summary>
        /// Instrument commands should wait until this is true.
        /// </summary>
        bool IsReady { get; }
    }
}
