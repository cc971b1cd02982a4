/*
 * Declares the optical instrument contract on top of the common instrument one. Most features come
 * as a Task-returning method beside a blocking twin. Many pair a ListSupported… query with a
 * Create… factory, so callers can discover what the instrument offers before building a parameter.
 * Almost every parameter and result is typed as object, so concrete types are fixed by the
 * implementation and checked only at run time. Long or streaming operations expose a state
 * property, and several also raise an object-typed change event.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

// ReSharper disable once CheckNamespace

namespace Brimeto.Ems.Lsi
{
	[Code(Developers.Ryan)]
    public interface IOpticalInstrumentManager : IInstrumentManager
    {
        /// <summary>
        /// Hands back both values through out parameters in one call rather than as a result
        /// object.
        /// </summary>
        void GetPpmCorrectionParameter(out double carrierWaveLength, out double refractiveIndex);
        #region Atmosphere
        /// <summary>
        /// Returns a bare double with no ReturnCode, so the only ways to report failure are
        /// exceptions or a value chosen by the implementation.
        /// </summary>
        Task<double> GetPressureAsync();

        double GetPressure();

        Task<double> GetTemperatureAsync();

        double GetTemperature();
        #endregion
        #region Calibration
        /// <summary>
        /// The calibration type is meant to come from ListSupportedCalibrationType. The parameter
        /// list defaults to null, so callers may omit it.
        /// </summary>
        Task<ReturnCode> RunCalibration(object calibrationType,
            IEnumerable<object> parameterTypeList = null);

        IEnumerable<object> ListSupportedCalibrationType();

        /// <summary>
        /// Both queries take a calibration type, so steps and parameter types can differ per
        /// calibration.
        /// </summary>
        IEnumerable<object> ListCalibrationSteps(object calibrationType);

        IEnumerable<object> ListCalibrationSupportedParameterTypes(object calibrationType);
        #endregion


        #region Idle angle
        /// <summary>
        /// Handlers receive an object payload and must cast it to the implementation's type.
        /// </summary>
        event System.Action<object> OnIdleAnglesChanged; // init begin/end, error

        object IdleAnglesStreamingState { get; }

        Task<ReturnCode> StartStreamingIdleAngleAsync();

        Task<ReturnCode> StopStreamingIdleAngleAsync();

        /// <summary>
        /// These blocking streaming calls return a ReturnCode, whereas blocking twins such as
        /// EnableCompensator return void.
        /// </summary>
        ReturnCode StartStreamingIdleAngle();

        ReturnCode StopStreamingIdleAngle();

        Task<object> GetIdleAngleAsync();

        object StartGetIdleAngle();
        #endregion
        #region Tilt
        /// <summary>
        /// Paired with TiltStreamingState, although the event name does not mention tilt.
        /// </summary>
        event System.Action<object> OnStreamingStateChanged;

        object TiltStreamingState { get; }

        Task<ReturnCode> StartStreamingTiltAsync();

        Task<ReturnCode> StopStreamingTiltAsync();

        ReturnCode StartStreamingTilt();

        ReturnCode StopStreamingTilt();

        Task<object> GetTiltAsync();

        object StartGetTilt();
        #endregion
        #region Compensator
        Task<ReturnCode> EnableCompensatorAsync();

        void EnableCompensator();

        Task<ReturnCode> DisableCompensatorAsync();

        void DisableCompensator();

        /// <summary>
        /// Read-only here; it changes only through the Enable and Disable methods.
        /// </summary>
        bool IsCompensatorEnabled { get; }
        #endregion
        #region Track Light
        Task<object> GetTrackLightStateAsync();

        object GetTrackLightState();

        Task<ReturnCode> SetTrackLightStateAsync(object state);

        /// <summary>
        /// The lower-case name is part of the contract, and implementers must match it exactly; it
        /// is the blocking twin of SetTrackLightStateAsync.
        /// </summary>
        void setTrackLightState(object state);
        #endregion
        #region Reticle
        /// <summary>
        /// Async twin of GetReticleBrightness; the getter and the setters all use an int level.
        /// </summary>
        Task<int> GetGetReticleBrightnessAsync();

        int GetReticleBrightness();

        Task<ReturnCode> SetReticleBrightnessAsync(int level);

        void SetReticleBrightness(int level);
        #endregion
        #region Focus
        /// <summary>
        /// Async twin of SetFocusDistance; both take a slope distance as a double.
        /// </summary>
        Task<ReturnCode> SetSetFocusDistanceAsync(double slopeDistance);

        // [LU] This will no change the zoom.
        void SetFocusDistance(double slopeDistance);
        #endregion
        #region Turn To
        // [LU: Settings]
        Task<ReturnCode> TurnToBySettingsAsync(object turnToSettings);

        // [LU: Angles]
        Task<ReturnCode> TurnToByParameterAsync(object parameter);

        /// <summary>
        /// One cancel method serves both TurnTo forms, the settings one and the parameter one.
        /// </summary>
        Task<ReturnCode> CancelTurnToAsync();

        void TurnToBySettings(object turnToSettings);

        void TurnToByParameter(object parameter);

        void CancelTurnTo();

        /// <summary>
        /// Both Create methods return void, unlike CreateTarget, so the built value is not handed
        /// back through the call.
        /// </summary>
        void CreateTurnToParameter(object turnToParameterType);

        void CreateTurnToFeature(object turnToFeatureType);

        IEnumerable<object> ListSupportedTurnToParameterTypes();

        /// <summary>
        /// Takes a parameter type from ListSupportedTurnToParameterTypes, so the feature types
        /// offered depend on that choice.
        /// </summary>
        IEnumerable<object> ListSupportedTurnToFeatureTypes(object turnToParameterType);

        event System.Action<object> OnTileChanged;
        event System.Action<object> OnTileStateChanged;
        object TurnToState { get; }
        #endregion
        #region Face
        /// <summary>
        /// GetFaceAsync yields only a ReturnCode. ChangeFaceAsync takes no parameter, while the
        /// blocking ChangeFace takes one.
        /// </summary>
        Task<ReturnCode> GetFaceAsync();

        Task<ReturnCode> ChangeFaceAsync();

        void GetFace();

        void ChangeFace(object parameter);

        IEnumerable<object> ListSupportedInstrumentFaces();
        #endregion
        #region Turn
        // [LU] Joystick
        Task<ReturnCode> StartJoystickAsync(object turn);

        /// <summary>
        /// Ends a joystick turn started by either StartJoystick form.
        /// </summary>
        Task<ReturnCode> StopJoystickAsync();

        // [LU] Negative value means clock wise
        void StartJoystick(object turn);

        void StopJoystick();

        void CreateTurn(object turnType);

        IEnumerable<object> ListSupportedTurnTypes();

        object TurningState { get; }
        #endregion
        #region Target
        Task<object> GetTargetAsync();

        Task<ReturnCode> SetTargetAsync(object target);

        object GetTarget();

        void SetTarget(object target);

        /// <summary>
        /// Builds a target of a type listed by ListSupportedTargetTypes; the result can then be
        /// passed to SetTarget or SetTargetAsync.
        /// </summary>
        object CreateTarget(object targetType);

        IEnumerable<object> ListSupportedTargetTypes();
        #endregion
        #region Target Aiming Parameter
        //[LU: Mode] SVX or DR
        Task<object> GetTargetAimingParameterAsync(object parameter);

        Task<ReturnCode> SetTargetAimingParameterAsync(object parameter);

        object GetTargetAimingParameter(object parameter);

        void SetTargetAimingParameter(object parameter);

        /// <summary>
        /// Parameter types come from ListTargeAimingSupportedParameterTypes.
        /// </summary>
        object CreateTargetAimingParameter(object parameterType);

        IEnumerable<object> ListTargeAimingSupportedParameterTypes();
        #endregion
        #region Search Multi Target
        Task<ReturnCode> SearchMultiTargetAsync(object parameter);

        Task<ReturnCode> CancelSearchMultiTargetAsync();

        void SearchMultiTarget(object parameter);

        void CancelSearchMultiTarget();

        /// <summary>
        /// Build the search argument from a listed parameter type, then pass it to
        /// SearchMultiTarget or its async form; progress is read through SearchStateMultiTarget.
        /// </summary>
        object CreateMultiTargetParameter(object parameterType);

        IEnumerable<object> ListMultiTargetSupportedParameterTypes();

        object SearchStateMultiTarget { get; }
        #endregion
        #region Search
        Task<ReturnCode> SearchAsync(object parameter);

        Task<ReturnCode> CancelSearchAsync();

        void Search(object parameter);

        void CancelSearch();

        object CreateSearchParameter(object parameterType);

        IEnumerable<object> ListSearchSupportedParameterTypes();

        object SearchState { get; }
        #endregion
        #region Measure
        /// <summary>
        /// One of the few strongly typed members: it takes an OpticalMeasureParam and returns an
        /// IOpticalPositionReading.
        /// </summary>
        Task<IOpticalPositionReading> MeasureAsync(OpticalMeasureParam measureParam);
        
        Task<ReturnCode> CancelMeasureAsync();

        IOpticalPositionReading Measure(OpticalMeasureParam measureParam);

        void CancelMeasure();

        void CreateMeasurementParameter(object measurementParameterType);

        IEnumerable<object> ListSupportedMeasurementTypes();

        IEnumerable<object> ListSupportedMeasurementParameterTypes(object measurementType);

        object MeasurementState { get; }
        #endregion
        #region Tracking
        /// <summary>
        /// The mode defaults to null, so it may be omitted; supported modes come from
        /// ListSupportedTrackingModes.
        /// </summary>
        Task<ReturnCode> StartTrackingAsync(object mode = null);

        Task<ReturnCode> StopTrackingAsync();

        void StartTracking(object mode = null);

        void StopTracking();

        event System.Action<object> OnTargetChanged;
        event System.Action<object> OnNewTrackingObservations;

        IEnumerable<object> ListSupportedTrackingModes();

        object TrackingState { get; }
        #endregion
        #region HZ
        /// <summary>
        /// A setter exists for the angle but no getter; the offset has both.
        /// </summary>
        Task<ReturnCode> SetHorizontalAngleAsync(double angle);

        void SetHorizontalAngle(double angle);

        Task<double> GetHorizontalAngleOffsetAsync();

        Task<ReturnCode> SetHorizontalAngleOffsetAsync(double angleOffset);

        double GetHorizontalAngleOffset();

        void SetHorizontalAngleOffset(double angleOffset);
        #endregion
        #region Instrument Error
        Task<object> GetInstrumentErrorAsync();

        object GetInstrumentError();
        #endregion
        #region Ready
        /// <summary>
        /// Redeclares IsReady with the base signature, hiding IInstrumentManager.IsReady. A single
        /// public property in an implementing class satisfies both.
        /// </summary>
        bool IsReady { get; }
        #endregion
    }
}
