/*
 * Wraps an optical instrument manager behind a guarded facade: nearly every public call first
 * reads IsReady and, when the instrument is not ready, returns a fixed fallback (NaN,
 * int.MinValue, null, ReturnCode.InstrumentIsBusy or a silent return) without touching the device.
 * When ready, the call and its arguments go unchanged to the manager, and its result comes back
 * untouched. The exceptions are the two measure calls, which turn the manager's position reading
 * into a PointPoco. Six manager events are subscribed in the constructor and re-raised from this
 * service with the same payload, then unsubscribed on release.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Threading.Tasks;
using App.Services.Interface;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using App.Services.Poco;

namespace App.Services.Services
{
    /// <summary>
    /// MEF export under ITotalStationService; with [Shared], the container hands out one instance
    /// per composition scope, so all importers see the same event subscriptions and instrument
    /// state.
    /// </summary>
    [Export(typeof(ITotalStationService))]
    [Shared]
    public class TotalStationService : ServiceBase, ITotalStationService
    {
        /// <summary>
        /// Injected by the importing constructor; every forwarded call, state property and IsReady
        /// go through this reference.
        /// </summary>
        IOpticalInstrumentManager instrumentManager;
        IConfigureManager configManager;
        /// <summary>
        /// The six public events mirror the manager events of the same names and carry the
        /// manager's payload object through unchanged.
        /// </summary>
        public event Action<object> OnTargetChanged;
        public event Action<object> OnIdleAnglesChanged;
        public event Action<object> OnStreamingStateChanged;
        public event Action<object> OnTileChanged;
        public event Action<object> OnTileStateChanged;
        public event Action<object> OnNewTrackingObservations;


        /// <summary>
        /// The fields must be assigned before InitEvent runs, because InitEvent subscribes on
        /// instrumentManager and would throw NullReferenceException on an unassigned field.
        /// </summary>
        [ImportingConstructor]
        public TotalStationService(IOpticalInstrumentManager instrumentManager, IConfigureManager configManager)
        {
            this.instrumentManager = instrumentManager;
            this.configManager = configManager;
            InitFields();
            InitEvent();
        }

        /// <summary>
        /// Undoes the six subscriptions made in InitEvent, so the manager no longer holds a
        /// reference to this service through its event delegates.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            // Any exception while unsubscribing is logged rather than rethrown, so release of the
            // rest of the service continues.
            try
            {
                if (instrumentManager != null)
                {
                    instrumentManager.OnIdleAnglesChanged -= InstrumentManager_OnIdleAnglesChanged;
                    instrumentManager.OnNewTrackingObservations -= InstrumentManager_OnNewTrackingObservations;
                    instrumentManager.OnStreamingStateChanged -= InstrumentManager_OnStreamingStateChanged;
                    instrumentManager.OnTargetChanged -= InstrumentManager_OnTargetChanged;
                    instrumentManager.OnTileChanged -= InstrumentManager_OnTileChanged;
                    instrumentManager.OnTileStateChanged -= InstrumentManager_OnTileStateChanged;
                }
            }
            catch (Exception e)
            {
                // The full exception text, including the stack trace, goes to the logger scoped to
                // this type.
                Log.Logger<TotalStationService>(this).Error(e.ToString());
            }
        }

        void InitFields()
        {
            
        }

        /// <summary>
        /// Called once from the constructor; a second call would attach each handler twice, and
        /// every event would then be raised twice per manager notification.
        /// </summary>
        void InitEvent()
        {
         
            instrumentManager.OnIdleAnglesChanged += InstrumentManager_OnIdleAnglesChanged;
            instrumentManager.OnNewTrackingObservations += InstrumentManager_OnNewTrackingObservations;
            instrumentManager.OnStreamingStateChanged += InstrumentManager_OnStreamingStateChanged;
            instrumentManager.OnTargetChanged += InstrumentManager_OnTargetChanged;
            instrumentManager.OnTileChanged += InstrumentManager_OnTileChanged;
            instrumentManager.OnTileStateChanged += InstrumentManager_OnTileStateChanged;
        }


        /// <summary>
        /// Each handler relays one manager event; the null-conditional invoke means an event with
        /// no subscribers is dropped without error.
        /// </summary>
        void InstrumentManager_OnTileStateChanged(object obj)
        {
            OnTileStateChanged?.Invoke(obj);
        }

        void InstrumentManager_OnTileChanged(object obj)
        {
            OnTileChanged?.Invoke(obj);
        }

        void InstrumentManager_OnTargetChanged(object obj)
        {
            OnTargetChanged?.Invoke(obj);
        }

        void InstrumentManager_OnStreamingStateChanged(object obj)
        {
            OnStreamingStateChanged?.Invoke(obj);
        }

        void InstrumentManager_OnNewTrackingObservations(object obj)
        {
            OnNewTrackingObservations?.Invoke(obj);
        }

        void InstrumentManager_OnIdleAnglesChanged(object obj)
        {
            OnIdleAnglesChanged?.Invoke(obj);
        }

        #region ##########General##########
        /// <summary>
        /// Out parameters must be assigned on every path, so the not-ready branch sets both to NaN
        /// before returning.
        /// </summary>
        public void GetPpmCorrectionParameter(out double carrierWaveLength, out double refractiveIndex)
        {
            if (!IsReady)
            {
                carrierWaveLength = double.NaN;
                refractiveIndex = double.NaN;
                return;
            }
            // Only reached when IsReady is true; the manager fills both out values directly.
            instrumentManager.GetPpmCorrectionParameter(out carrierWaveLength, out refractiveIndex);
        }

        /// <summary>
        /// The not-ready result is an already-completed task, so an awaiting caller gets NaN at
        /// once with no device round trip.
        /// </summary>
        public Task<double> GetPressureAsync()
        {
            if (!IsReady)
                return Task.FromResult(double.NaN);
            return instrumentManager.GetPressureAsync();
        }

        /// <summary>
        /// NaN serves as the "no reading" value; callers should test with double.IsNaN, because NaN
        /// == NaN is false.
        /// </summary>
        public double GetPressure()
        {
            if (!IsReady)
                return double.NaN;
            return instrumentManager.GetPressure();
        }

        public Task<double> GetTemperatureAsync()
        {
            if (!IsReady)
                return Task.FromResult(double.NaN);
            return instrumentManager.GetTemperatureAsync();
        }

        public double GetTemperature()
        {
            if (!IsReady)
                return double.NaN;
            return instrumentManager.GetTemperature();
        }
        #endregion
        #region ##########Calibration##########

        /// <summary>
        /// parameterTypeList defaults to null and is passed to the manager as given; readiness
        /// failure is reported as InstrumentIsBusy, not as an exception.
        /// </summary>
        public Task<ReturnCode> RunCalibration(object calibrationType, IEnumerable<object> parameterTypeList = null)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.RunCalibration(calibrationType, parameterTypeList);
        }

        /// <summary>
        /// Returns null, not an empty sequence, when not ready, so callers enumerating the result
        /// must check for null first.
        /// </summary>
        public IEnumerable<object> ListSupportedCalibrationType()
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListSupportedCalibrationType();
        }

        /// <summary>
        /// Same null-on-not-ready rule as ListSupportedCalibrationType; calibrationType is
        /// forwarded without inspection.
        /// </summary>
        public IEnumerable<object> ListCalibrationSteps(object calibrationType)
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListCalibrationSteps(calibrationType);
        }

        public IEnumerable<object> ListCalibrationSupportedParameterTypes(object calibrationType)
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListCalibrationSupportedParameterTypes(calibrationType);
        }

        #endregion

        #region ##########Idle Angles##########

        public object IdleAnglesStreamingState { get; }

        /// <summary>
        /// Streaming start and stop share one contract: InstrumentIsBusy when not ready, otherwise
        /// the manager's own return code.
        /// </summary>
        public Task<ReturnCode> StartStreamingIdleAngleAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.StartStreamingIdleAngleAsync();
        }

        public Task<ReturnCode> StopStreamingIdleAngleAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.StopStreamingIdleAngleAsync();
        }

        /// <summary>
        /// Synchronous counterpart of StartStreamingIdleAngleAsync with the same readiness
        /// fallback.
        /// </summary>
        public ReturnCode StartStreamingIdleAngle()
        {
            if (!IsReady)
                return ReturnCode.InstrumentIsBusy;
            return instrumentManager.StartStreamingIdleAngle();
        }

        public ReturnCode StopStreamingIdleAngle()
        {
            if (!IsReady)
                return ReturnCode.InstrumentIsBusy;
            return instrumentManager.StopStreamingIdleAngle();
        }

        /// <summary>
        /// Task.FromResult&lt;object&gt;(null) gives a completed Task&lt;object&gt; whose result is
        /// null when the instrument is not ready.
        /// </summary>
        public Task<object> GetIdleAngleAsync()
        {
            if (!IsReady)
                return Task.FromResult<object>(null);
            return instrumentManager.GetIdleAngleAsync();
        }

        /// <summary>
        /// Returns null when not ready; otherwise it returns whatever object the manager's
        /// StartGetIdleAngle yields.
        /// </summary>
        public object StartGetIdleAngle()
        {
            if (!IsReady)
                return null;
            return instrumentManager.StartGetIdleAngle();
        }
        #endregion

        #region ##########Tilt##########

        public object TiltStreamingState { get; }

        /// <summary>
        /// Follows the same readiness pattern as idle-angle streaming, with InstrumentIsBusy as the
        /// not-ready code.
        /// </summary>
        public Task<ReturnCode> StartStreamingTiltAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.StartStreamingTiltAsync();
        }

        public Task<ReturnCode> StopStreamingTiltAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.StopStreamingTiltAsync();
        }

        public ReturnCode StartStreamingTilt()
        {
            if (!IsReady)
                return ReturnCode.InstrumentIsBusy;
            return instrumentManager.StartStreamingTilt();
        }

        public ReturnCode StopStreamingTilt()
        {
            if (!IsReady)
                return ReturnCode.InstrumentIsBusy;
            return instrumentManager.StopStreamingTilt();
        }

        /// <summary>
        /// A null task result means not ready; a ready manager produces the tilt object itself.
        /// </summary>
        public Task<object> GetTiltAsync()
        {
            if (!IsReady)
                return Task.FromResult<object>(null);
            return instrumentManager.GetTiltAsync();
        }

        public object StartGetTilt()
        {
            if (!IsReady)
                return null;
            return instrumentManager.StartGetTilt();
        }

        /// <summary>
        /// Async compensator calls report not-ready as InstrumentIsBusy; the synchronous versions
        /// below return silently instead.
        /// </summary>
        public Task<ReturnCode> EnableCompensatorAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.EnableCompensatorAsync();
        }

        /// <summary>
        /// When not ready nothing is sent and the caller gets no signal, so IsCompensatorEnabled is
        /// the way to confirm the state.
        /// </summary>
        public void EnableCompensator()
        {
            if (!IsReady)
                return;
            instrumentManager.EnableCompensator();
        }

        public Task<ReturnCode> DisableCompensatorAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.DisableCompensatorAsync();
        }

        public void DisableCompensator()
        {
            if (!IsReady)
                return;
            instrumentManager.DisableCompensator();
        }

        /// <summary>
        /// Reads the manager directly without the IsReady guard, so it always reflects the
        /// manager's current value.
        /// </summary>
        public bool IsCompensatorEnabled => instrumentManager.IsCompensatorEnabled;
        #endregion

        #region ##########Track Light##########

        /// <summary>
        /// Completed task with a null result when not ready; otherwise the manager's task is
        /// returned as is.
        /// </summary>
        public Task<object> GetTrackLightStateAsync()
        {
            if (!IsReady)
                return Task.FromResult<object>(null);
            return instrumentManager.GetTrackLightStateAsync();
        }

        public object GetTrackLightState()
        {
            if (!IsReady)
                return Task.FromResult<object>(null);
            return instrumentManager.GetTrackLightState();
        }

        /// <summary>
        /// state is passed through untyped; the manager decides what values it accepts.
        /// </summary>
        public Task<ReturnCode> SetTrackLightStateAsync(object state)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.SetTrackLightStateAsync(state);
        }

        /// <summary>
        /// Void variant: a not-ready instrument means the request is dropped without error.
        /// </summary>
        public void setTrackLightState(object state)
        {
            if (!IsReady)
                return;
            instrumentManager.setTrackLightState(state);
        }
        #endregion

        #region ##########Reticle##########

        /// <summary>
        /// int.MinValue marks "no value" when not ready, and callers should compare against it
        /// before using the brightness.
        /// </summary>
        public Task<int> GetGetReticleBrightnessAsync()
        {
            if (!IsReady)
                return Task.FromResult(int.MinValue);
            return instrumentManager.GetGetReticleBrightnessAsync();
        }

        /// <summary>
        /// Same int.MinValue fallback as the async getter.
        /// </summary>
        public int GetReticleBrightness()
        {
            if (!IsReady)
                return int.MinValue;
            return instrumentManager.GetReticleBrightness();
        }

        /// <summary>
        /// level goes to the manager without range checks here.
        /// </summary>
        public Task<ReturnCode> SetReticleBrightnessAsync(int level)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.SetReticleBrightnessAsync(level);
        }

        public void SetReticleBrightness(int level)
        {
            if (!IsReady)
                return;
            instrumentManager.SetReticleBrightness(level);
        }
        #endregion

        #region ##########Focus##########

        /// <summary>
        /// slopeDistance is forwarded unchanged; any validation lies with the manager.
        /// </summary>
        public Task<ReturnCode> SetSetFocusDistanceAsync(double slopeDistance)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.SetSetFocusDistanceAsync(slopeDistance);
        }

        /// <summary>
        /// Silent no-op when not ready, in contrast to the async version, which reports
        /// InstrumentIsBusy.
        /// </summary>
        public void SetFocusDistance(double slopeDistance)
        {
            if (!IsReady)
                return;
            instrumentManager.SetFocusDistance(slopeDistance);
        }

        #endregion

        #region ##########Turn To##########

        /// <summary>
        /// Two ways to start a turn: a settings object or a parameter object, each forwarded
        /// untouched.
        /// </summary>
        public Task<ReturnCode> TurnToBySettingsAsync(object turnToSettings)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.TurnToBySettingsAsync(turnToSettings);
        }

        public Task<ReturnCode> TurnToByParameterAsync(object parameter)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.TurnToByParameterAsync(parameter);
        }

        /// <summary>
        /// Even cancelling is refused with InstrumentIsBusy when IsReady is false, so a cancel
        /// issued in that state does not reach the manager.
        /// </summary>
        public Task<ReturnCode> CancelTurnToAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.CancelTurnToAsync();
        }

        public void TurnToBySettings(object turnToSettings)
        {
            if (!IsReady)
                return;
            instrumentManager.TurnToBySettings(turnToSettings);
        }

        public void TurnToByParameter(object parameter)
        {
            if (!IsReady)
                return;
            instrumentManager.TurnToByParameter(parameter);
        }

        public void CancelTurnTo()
        {
            if (!IsReady)
                return;
            instrumentManager.CancelTurnTo();
        }

        /// <summary>
        /// The manager's result is discarded; this method only triggers creation and gives nothing
        /// back.
        /// </summary>
        public void CreateTurnToParameter(object turnToParameterType)
        {
            if (!IsReady)
                return;
            instrumentManager.CreateTurnToParameter(turnToParameterType);
        }

        public void CreateTurnToFeature(object turnToFeatureType)
        {
            if (!IsReady)
                return;
            instrumentManager.CreateTurnToFeature(turnToFeatureType);
        }

        /// <summary>
        /// Null when not ready; otherwise the manager's list of parameter types.
        /// </summary>
        public IEnumerable<object> ListSupportedTurnToParameterTypes()
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListSupportedTurnToParameterTypes();
        }

        /// <summary>
        /// The feature list depends on the chosen parameter type, which is passed through to the
        /// manager.
        /// </summary>
        public IEnumerable<object> ListSupportedTurnToFeatureTypes(object turnToParameterType)
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListSupportedTurnToFeatureTypes(turnToParameterType);
        }

        /// <summary>
        /// Unguarded state read that passes straight to the manager, like the other state
        /// properties.
        /// </summary>
        public object TurnToState => instrumentManager.TurnToState;
        #endregion

        #region ##########Face##########

        /// <summary>
        /// Returns a ReturnCode, not the face; readiness failure is InstrumentIsBusy.
        /// </summary>
        public Task<ReturnCode> GetFaceAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.GetFaceAsync();
        }

        public Task<ReturnCode> ChangeFaceAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.ChangeFaceAsync();
        }

        public void GetFace()
        {
            if (!IsReady)
                return;
            instrumentManager.GetFace();
        }

        /// <summary>
        /// Unlike ChangeFaceAsync, the synchronous form takes a parameter object and passes it on.
        /// </summary>
        public void ChangeFace(object parameter)
        {
            if (!IsReady)
                return;
            instrumentManager.ChangeFace(parameter);
        }

        public IEnumerable<object> ListSupportedInstrumentFaces()
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListSupportedInstrumentFaces();
        }
        #endregion

        #region ##########Joystick##########

        /// <summary>
        /// turn describes the motion and is forwarded as given; StopJoystickAsync ends it.
        /// </summary>
        public Task<ReturnCode> StartJoystickAsync(object turn)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.StartJoystickAsync(turn);
        }

        public Task<ReturnCode> StopJoystickAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.StopJoystickAsync();
        }

        public void StartJoystick(object turn)
        {
            if (!IsReady)
                return;
            instrumentManager.StartJoystick(turn);
        }

        public void StopJoystick()
        {
            if (!IsReady)
                return;
            instrumentManager.StopJoystick();
        }

        /// <summary>
        /// Creates a turn of the given type on the manager; its return value is not kept.
        /// </summary>
        public void CreateTurn(object turnType)
        {
            if (!IsReady)
                return;
            instrumentManager.CreateTurn(turnType);
        }

        public IEnumerable<object> ListSupportedTurnTypes()
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListSupportedTurnTypes();
        }

        /// <summary>
        /// Unguarded; reads the manager's turning state even when IsReady is false.
        /// </summary>
        public object TurningState => instrumentManager.TurningState;
        #endregion

        #region ##########Target##########

        /// <summary>
        /// Null result when not ready, otherwise the manager's current target.
        /// </summary>
        public Task<object> GetTargetAsync()
        {
            if (!IsReady)
                return Task.FromResult<object>(null);
            return instrumentManager.GetTargetAsync();
        }

        /// <summary>
        /// target is forwarded unchanged; not-ready yields InstrumentIsBusy.
        /// </summary>
        public Task<ReturnCode> SetTargetAsync(object target)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.SetTargetAsync(target);
        }

        public object GetTarget()
        {
            if (!IsReady)
                return Task.FromResult<object>(null);
            return instrumentManager.GetTarget();
        }

        public void SetTarget(object target)
        {
            if (!IsReady)
                return;
            instrumentManager.SetTarget(target);
        }

        /// <summary>
        /// Returns the manager-built target, or null when not ready, so callers must check for null
        /// before passing it to SetTarget.
        /// </summary>
        public object CreateTarget(object targetType)
        {
            if (!IsReady)
                return null;
            return instrumentManager.CreateTarget(targetType);
        }

        public IEnumerable<object> ListSupportedTargetTypes()
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListSupportedTargetTypes();
        }

        /// <summary>
        /// parameter selects which aiming parameter to read; null task result when not ready.
        /// </summary>
        public Task<object> GetTargetAimingParameterAsync(object parameter)
        {
            if (!IsReady)
                return Task.FromResult<object>(null);
            return instrumentManager.GetTargetAimingParameterAsync(parameter);
        }

        public Task<ReturnCode> SetTargetAimingParameterAsync(object parameter)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.SetTargetAimingParameterAsync(parameter);
        }

        public object GetTargetAimingParameter(object parameter)
        {
            if (!IsReady)
                return Task.FromResult<object>(null);
            return instrumentManager.GetTargetAimingParameter(parameter);
        }

        public void SetTargetAimingParameter(object parameter)
        {
            if (!IsReady)
                return;
            instrumentManager.SetTargetAimingParameter(parameter);
        }

        public object CreateTargetAimingParameter(object parameterType)
        {
            if (!IsReady)
                return null;
            return instrumentManager.CreateTargetAimingParameter(parameterType);
        }

        public IEnumerable<object> ListTargeAimingSupportedParameterTypes()
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListTargeAimingSupportedParameterTypes();
        }

        /// <summary>
        /// Multi-target search follows the same start, cancel, create-parameter and list pattern as
        /// single search below.
        /// </summary>
        public Task<ReturnCode> SearchMultiTargetAsync(object parameter)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.SearchMultiTargetAsync(parameter);
        }

        public Task<ReturnCode> CancelSearchMultiTargetAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.CancelSearchMultiTargetAsync();
        }

        public void SearchMultiTarget(object parameter)
        {
            if (!IsReady)
                return;
            instrumentManager.SearchMultiTarget(parameter);
        }

        public void CancelSearchMultiTarget()
        {
            if (!IsReady)
                return;
            instrumentManager.CancelSearchMultiTarget();
        }

        /// <summary>
        /// Null when not ready; otherwise a parameter object for SearchMultiTarget.
        /// </summary>
        public object CreateMultiTargetParameter(object parameterType)
        {
            if (!IsReady)
                return null;
            return instrumentManager.CreateMultiTargetParameter(parameterType);
        }

        public IEnumerable<object> ListMultiTargetSupportedParameterTypes()
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListMultiTargetSupportedParameterTypes();
        }

        /// <summary>
        /// Unguarded read of the multi-target search state.
        /// </summary>
        public object SearchStateMultiTarget => instrumentManager.SearchStateMultiTarget;

        /// <summary>
        /// Starts a single-target search; the result code comes from the manager.
        /// </summary>
        public Task<ReturnCode> SearchAsync(object parameter)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.SearchAsync(parameter);
        }

        public Task<ReturnCode> CancelSearchAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.CancelSearchAsync();
        }

        public void Search(object parameter)
        {
            if (!IsReady)
                return;
            instrumentManager.Search(parameter);
        }

        public void CancelSearch()
        {
            if (!IsReady)
                return;
            instrumentManager.CancelSearch();
        }

        /// <summary>
        /// Null when not ready, otherwise a search parameter object from the manager.
        /// </summary>
        public object CreateSearchParameter(object parameterType)
        {
            if (!IsReady)
                return null;
            return instrumentManager.CreateSearchParameter(parameterType);
        }

        public IEnumerable<object> ListSearchSupportedParameterTypes()
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListSearchSupportedParameterTypes();
        }

        /// <summary>
        /// Unguarded read of the single-target search state.
        /// </summary>
        public object SearchState => instrumentManager.SearchState;

        /// <summary>
        /// Awaits the manager's reading and converts it; both not-ready and a null reading give a
        /// null PointPoco.
        /// </summary>
        public async Task<PointPoco> MeasureAsync(OpticalMeasureParam measureParam)
        {
            if (!IsReady)
                return null;
            // The awaited IOpticalPositionReading may be null, and the converter below handles
            // that case.
            var position = await instrumentManager.MeasureAsync(measureParam);
            return GetPositionPocoByOpticalPositionReading(position, measureParam);
        }

        /// <summary>
        /// Copies angles, distance and their precisions into a new PointPoco, stamps the time
        /// fields, and for angle-only measurements sets every coordinate field to NaN.
        /// </summary>
        private PointPoco GetPositionPocoByOpticalPositionReading(IOpticalPositionReading position, OpticalMeasureParam measureParam)
        {
            // A null reading gives a null PointPoco, and measureParam is not read in that case.
            if (position == null)
                return null;

            // A fresh object per reading, so callers never share a PointPoco between measurements.
            var tps = new PointPoco();
            tps.HA = position.HorizontalAngle;
            tps.VA = position.VerticalAngle;
            tps.SD = position.SlopeDistance;
            tps.HAPrecision = position.HorizontalAnglePrecision;
            tps.VAPrecision = position.VerticalAnglePrecision;
            tps.SDPrecision = position.SlopeDistancePrecision;
            // DateTime.UtcNow is read three times, so the three stamps can differ by a few ticks;
            // none comes from the instrument.
            tps.UpdateTime = DateTime.UtcNow;
            tps.TimeStampStart = DateTime.UtcNow;
            tps.TimeStampEnd = DateTime.UtcNow;
            // measureParam must be non-null here; otherwise the property access throws
            // NullReferenceException.
            if (measureParam.MeasurementType == MeasurementType.Angles)
            {
                // An angle-only measurement has no position, so all six coordinate fields become
                // NaN; other measurement types leave them as PointPoco initialises them.
                tps.North = double.NaN;
                tps.East = double.NaN;
                tps.Elevation = double.NaN;
                tps.Latitude = double.NaN;
                tps.Longitude = double.NaN;
                tps.Height = double.NaN;
            }

            return tps;
        }

        /// <summary>
        /// Cancel follows the guard rule too, returning InstrumentIsBusy when not ready.
        /// </summary>
        public Task<ReturnCode> CancelMeasureAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.CancelMeasureAsync();
        }

        /// <summary>
        /// Synchronous path sharing the same converter, so null and angle-only handling match
        /// MeasureAsync.
        /// </summary>
        public PointPoco Measure(OpticalMeasureParam measureParam)
        {
            if (!IsReady)
                return null;
            // Blocking call into the manager; its reading may be null.
            var position = instrumentManager.Measure(measureParam);
            return GetPositionPocoByOpticalPositionReading(position, measureParam);
        }

        public void CancelMeasure()
        {
            if (!IsReady)
                return;
            instrumentManager.CancelMeasure();
        }

        /// <summary>
        /// Triggers parameter creation on the manager and returns nothing to the caller.
        /// </summary>
        public void CreateMeasurementParameter(object measurementParameterType)
        {
            if (!IsReady)
                return;
            instrumentManager.CreateMeasurementParameter(measurementParameterType);
        }

        /// <summary>
        /// Null when not ready, otherwise the manager's supported measurement types.
        /// </summary>
        public IEnumerable<object> ListSupportedMeasurementTypes()
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListSupportedMeasurementTypes();
        }

        /// <summary>
        /// The parameter types offered depend on the measurement type passed in.
        /// </summary>
        public IEnumerable<object> ListSupportedMeasurementParameterTypes(object measurementType)
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListSupportedMeasurementParameterTypes(measurementType);
        }

        /// <summary>
        /// Unguarded read of the manager's measurement state.
        /// </summary>
        public object MeasurementState => instrumentManager.MeasurementState;
        #endregion

        #region ##########Tracking##########

        /// <summary>
        /// mode defaults to null and is passed through as is, so the manager decides how a null
        /// mode is handled.
        /// </summary>
        public Task<ReturnCode> StartTrackingAsync(object mode = null)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.StartTrackingAsync(mode);
        }

        public Task<ReturnCode> StopTrackingAsync()
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.StopTrackingAsync();
        }

        /// <summary>
        /// Silent no-op when not ready, unlike StartTrackingAsync, which returns InstrumentIsBusy.
        /// </summary>
        public void StartTracking(object mode = null)
        {
            if (!IsReady)
                return;
            instrumentManager.StartTracking(mode);
        }

        public void StopTracking()
        {
            if (!IsReady)
                return;
            instrumentManager.StopTracking();
        }

        /// <summary>
        /// Null when not ready; otherwise the tracking modes to pass to StartTracking.
        /// </summary>
        public IEnumerable<object> ListSupportedTrackingModes()
        {
            if (!IsReady)
                return null;
            return instrumentManager.ListSupportedTrackingModes();
        }

        /// <summary>
        /// Unguarded read of the tracking state.
        /// </summary>
        public object TrackingState => instrumentManager.TrackingState;
        #endregion

        #region ##########Horizontal Angle##########

        /// <summary>
        /// angle is forwarded without conversion; units are whatever the manager expects.
        /// </summary>
        public Task<ReturnCode> SetHorizontalAngleAsync(double angle)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.SetHorizontalAngleAsync(angle);
        }

        public void SetHorizontalAngle(double angle)
        {
            if (!IsReady)
                return;
            instrumentManager.SetHorizontalAngle(angle);
        }

        /// <summary>
        /// Completed task with NaN when not ready.
        /// </summary>
        public Task<double> GetHorizontalAngleOffsetAsync()
        {
            if (!IsReady)
                return Task.FromResult(double.NaN);
            return instrumentManager.GetHorizontalAngleOffsetAsync();
        }

        public Task<ReturnCode> SetHorizontalAngleOffsetAsync(double angleOffset)
        {
            if (!IsReady)
                return Task.FromResult(ReturnCode.InstrumentIsBusy);
            return instrumentManager.SetHorizontalAngleOffsetAsync(angleOffset);
        }

        /// <summary>
        /// NaN when not ready, matching the other double getters.
        /// </summary>
        public double GetHorizontalAngleOffset()
        {
            if (!IsReady)
                return double.NaN;
            return instrumentManager.GetHorizontalAngleOffset();
        }

        /// <summary>
        /// Void setter: dropped silently when not ready.
        /// </summary>
        public void SetHorizontalAngleOffset(double angleOffset)
        {
            if (!IsReady)
                return;
            instrumentManager.SetHorizontalAngleOffset(angleOffset);
        }
        #endregion

        #region ##########Error##########

        /// <summary>
        /// A null result can mean either not ready or whatever null the manager itself returns.
        /// </summary>
        public Task<object> GetInstrumentErrorAsync()
        {
            if (!IsReady)
                return Task.FromResult<object>(null);
            return instrumentManager.GetInstrumentErrorAsync();
        }

        /// <summary>
        /// Same null fallback as the async version.
        /// </summary>
        public object GetInstrumentError()
        {
            if (!IsReady)
                return null;
            return instrumentManager.GetInstrumentError();
        }
        #endregion

        /// <summary>
        /// Every guard in this class reads this property; the explicit cast throws
        /// InvalidCastException if the injected manager does not also implement IInstrumentManager.
        /// </summary>
        public bool IsReady => ((IInstrumentManager)instrumentManager).IsReady;
    }
}
