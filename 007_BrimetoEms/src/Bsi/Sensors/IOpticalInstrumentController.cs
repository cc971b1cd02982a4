/*
 * Declares the disposable contract for driving an optical instrument: driver and connection
 * lifecycle, pressure and temperature readings, calibration, idle-angle and tilt streaming,
 * compensator, reticle and track light, turning, faces, joystick, target, search, measurement,
 * tracking, horizontal angle offset and error status. Many operations come in pairs: an async form
 * returning a Task, usually Task<ReturnCode>, and a blocking form that returns a ReturnCode, a
 * value or nothing. So only some blocking calls report a result code. Most parameters and results
 * are typed object. Several groups pair a List... method naming supported types with a Create...
 * method that builds a parameter for one of them, which the matching operation then takes.
 */
namespace Brimeto.Ems.Bsi.Sensors
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Cross;
    using Cross.Types;
    using Definition;

    [Cross.Code(Developers.Ryan)]
    public interface IOpticalInstrumentController : IDisposable
    {
        #region CF list of instrument + driver
        /// <summary>
        /// Exists only in async form, while StopDriver is synchronous and returns void, so a failed
        /// stop cannot be reported through its result.
        /// </summary>
        Task<ReturnCode> StartDriver(DriverCategory category, string appName, string appId);

        void StopDriver();

        Task<ReturnCode> Connect(string instrumentId, InstrumentConnectionType connectionType);

        /// <summary>
        /// The mode is a plain string rather than an enum, so each implementation decides which
        /// values it accepts.
        /// </summary>
        Task<ReturnCode> Disconnect(string disconnectMode);

        Task<ReturnCode> CancelConnect();

        InstrumentCapability InstrumentCapabilities { get; }

        PowerStatus PowerStatus { get; }

        /// <summary>
        /// Both values come back through out parameters, so an implementation must assign each of
        /// them before it returns.
        /// </summary>
        void GetPpmCorrectionParameter(out double carrierWaveLength, out double refractiveIndex);

        Task<double> GetPressureAsync();

        double GetPressure();

        Task<double> GetTemperatureAsync();

        double GetTemperature();

        IEnumerable<Subscription> GetSubscriptions();

        InstrumentStatus InstrumentStatus { get; }

        InstrumentProperty InstrumentProperties { get; }

        #endregion

        #region CF list of instrument + calibration

        /// <summary>
        /// A call that omits parameterTypeList passes null, so implementations need to handle a
        /// null list.
        /// </summary>
        Task<ReturnCode> RunCalibration(object calibrationType, IEnumerable<object> parameterTypeList = null);

        IEnumerable<object> ListSupportedCalibrationType();

        /// <summary>
        /// Takes a calibrationType just as RunCalibration does, so steps and supported parameter
        /// types are listed separately for each calibration type.
        /// </summary>
        IEnumerable<object> ListCalibrationSteps(object calibrationType);

        IEnumerable<object> ListCalibrationSupportedParameterTypes(object calibrationType);

        #endregion

        #region CF list of instrument + InstrumentAngle

        object IdleAnglesStreamingState { get; }

        Task<ReturnCode> StartStreamingIdleAngleAsync();

        Task<ReturnCode> StopStreamingIdleAngleAsync();

        ReturnCode StartStreamingIdleAngle();

        ReturnCode StopStreamingIdleAngle();

        Task<object> GetIdleAngleAsync();

        /// <summary>
        /// Synchronous counterpart of GetIdleAngleAsync: it returns the object directly instead of
        /// wrapping it in a Task.
        /// </summary>
        object StartGetIdleAngle();

        object TiltStreamingState { get; }

        Task<ReturnCode> StartStreamingTiltAsync();

        Task<ReturnCode> StopStreamingTiltAsync();

        ReturnCode StartStreamingTilt();

        ReturnCode StopStreamingTilt();

        Task<object> GetTiltAsync();

        object StartGetTilt();

        #endregion

        #region CF list of instrument + compensator

        Task<ReturnCode> EnableCompensatorAsync();

        /// <summary>
        /// The blocking form returns void, unlike EnableCompensatorAsync, so IsCompensatorEnabled
        /// is the only member here that shows the resulting state.
        /// </summary>
        void EnableCompensator();

        Task<ReturnCode> DisableCompensatorAsync();

        void DisableCompensator();

        bool IsCompensatorEnabled { get; }

        #endregion

        #region CF list of instrument + reticle 

        Task<object> GetTrackLightStateAsync();

        object GetTrackLightState();

        Task<ReturnCode> SetTrackLightStateAsync(object state);

        void setTrackLightState(object state);

        Task<int> GetGetReticleBrightnessAsync();                   ///< Get reticle brightness level from 0 to 31. If do not support return 0.

        int GetReticleBrightness();

        Task<ReturnCode> SetReticleBrightnessAsync(int level);        ///< Set reticle brightness level from 0 to 31.

        void SetReticleBrightness(int level);

        Task<ReturnCode> SetSetFocusDistanceAsync(double slopeDistance);          ///< Set focus distance.

        void SetFocusDistance(double slopeDistance);

        #endregion

        #region CF list of instrument + turning

        Task<ReturnCode> TurnToBySettingsAsync(object turnToSettings);

        Task<ReturnCode> TurnToByParameterAsync(object parameter);

        Task<ReturnCode> CancelTurnToAsync();

        void TurnToBySettings(object turnToSettings);

        void TurnToByParameter(object parameter);

        void CancelTurnTo();

        /// <summary>
        /// Returns void, unlike CreateTarget and CreateSearchParameter, which return object, so
        /// this call does not hand back the created parameter.
        /// </summary>
        void CreateTurnToParameter(object turnToParameterType);

        void CreateTurnToFeature(object turnToFeatureType);

        IEnumerable<object> ListSupportedTurnToParameterTypes();

        /// <summary>
        /// Feature types are listed for one turn-to parameter type at a time, taking one of the
        /// values from ListSupportedTurnToParameterTypes.
        /// </summary>
        IEnumerable<object> ListSupportedTurnToFeatureTypes(object turnToParameterType);

        object TurnToState { get; }

        #endregion

        #region CF list of instrument + faces

        /// <summary>
        /// Both face getters report only a ReturnCode or nothing, so the face itself is not
        /// returned through these signatures.
        /// </summary>
        Task<ReturnCode> GetFaceAsync();

        Task<ReturnCode> ChangeFaceAsync();

        void GetFace();

        /// <summary>
        /// The blocking ChangeFace takes a parameter, while ChangeFaceAsync takes none.
        /// </summary>
        void ChangeFace(object parameter);

        IEnumerable<object> ListSupportedInstrumentFaces();

        #endregion

        #region CF list of instrument + joystick

        Task<ReturnCode> StartJoystickAsync(object turn);

        Task<ReturnCode> StopJoystickAsync();

        void StartJoystick(object turn);

        void StopJoystick();

        void CreateTurn(object turnType);

        IEnumerable<object> ListSupportedTurnTypes();   ///< Get supported Turn commend type. If does not support joystick return empty collection.

        object TurningState { get; }

        #endregion

        #region CF list of instrument + setting target type

        Task<object> GetTargetAsync();

        Task<ReturnCode> SetTargetAsync(object target);

        object GetTarget();

        void SetTarget(object target);

        object CreateTarget(object targetType);             ///< Create struct of target type according to given target type which is returned from ListSupportedTargetTypes.

        IEnumerable<object> ListSupportedTargetTypes();

        Task<object> GetTargetAimingParameterAsync(object parameter);

        Task<ReturnCode> SetTargetAimingParameterAsync(object parameter);

        object GetTargetAimingParameter(object parameter);

        void SetTargetAimingParameter(object parameter);

        object CreateTargetAimingParameter(object parameterType);

        IEnumerable<object> ListTargeAimingSupportedParameterTypes();

        #endregion

        #region CF list of instrument + multi-target searching

        Task<ReturnCode> SearchMultiTargetAsync(object parameter);

        Task<ReturnCode> CancelSearchMultiTargetAsync(); ///< cancel ongoing instrument task immediately 

        void SearchMultiTarget(object parameter);

        void CancelSearchMultiTarget();   ///< cancel ongoing instrument task immediately 

        /// <summary>
        /// Builds a parameter for one of the ListMultiTargetSupportedParameterTypes values, and
        /// that parameter is what SearchMultiTarget and SearchMultiTargetAsync take.
        /// </summary>
        object CreateMultiTargetParameter(object parameterType);

        IEnumerable<object> ListMultiTargetSupportedParameterTypes();

        object SearchStateMultiTarget { get; }

        #endregion

        #region CF list of instrument + searching and measurement

        Task<ReturnCode> SearchAsync(object parameter);

        Task<ReturnCode> CancelSearchAsync();

        void Search(object parameter);

        void CancelSearch();

        object CreateSearchParameter(object parameterType);

        IEnumerable<object> ListSearchSupportedParameterTypes();

        object SearchState { get; }

        /// <summary>
        /// Unlike the other measurement members, this takes a typed OpticalMeasureParam and yields
        /// an IOpticalPositionReading rather than a ReturnCode.
        /// </summary>
        Task<IOpticalPositionReading> MeasureAsync(OpticalMeasureParam measureParam);

        Task<ReturnCode> CancelMeasureAsync();

        IOpticalPositionReading Measure(OpticalMeasureParam measureParam);

        void CancelMeasure();

        void CreateMeasurementParameter(object measurementParameterType);

        IEnumerable<object> ListSupportedMeasurementTypes();

        /// <summary>
        /// Parameter types are listed for one measurement type at a time, taking one of the values
        /// from ListSupportedMeasurementTypes.
        /// </summary>
        IEnumerable<object> ListSupportedMeasurementParameterTypes(object measurementType);

        object MeasurementState { get; }

        #endregion

        #region CF list of instrument + tracking

        /// <summary>
        /// Omitting mode passes null, in both the async and the blocking StartTracking.
        /// </summary>
        Task<ReturnCode> StartTrackingAsync(object mode = null);

        Task<ReturnCode> StopTrackingAsync();

        void StartTracking(object mode = null);

        void StopTracking();

        IEnumerable<object> ListSupportedTrackingModes();

        object TrackingState { get; }

        #endregion

        #region CF list of instrument + HzAngleOffset

        /// <summary>
        /// The angle and its offset are set through separate members; the offset has getters, but
        /// the angle has none here.
        /// </summary>
        Task<ReturnCode> SetHorizontalAngleAsync(double angle);

        void SetHorizontalAngle(double angle);

        Task<double> GetHorizontalAngleOffsetAsync();

        Task<ReturnCode> SetHorizontalAngleOffsetAsync(double angleOffset);

        double GetHorizontalAngleOffset();

        void SetHorizontalAngleOffset(double angleOffset);

        #endregion

        #region CF list of instrument + status

        /// <summary>
        /// Returns the error as object, in both async and blocking forms, while IsReady is a
        /// separate boolean flag.
        /// </summary>
        Task<object> GetInstrumentErrorAsync();

        object GetInstrumentError();

        bool IsReady { get; }

        #endregion
    }
}
