/*
 * Wraps one external optical instrument behind IOpticalInstrumentManager, registered as a single
 * shared export for composition. The constructor asks two injected factories for the instrument's
 * controller and monitor. It then subscribes to eight monitor events and re-raises each through a
 * public event of the same name, so callers listen here instead of on the monitor. Commands and
 * queries flow the other way: nearly every method checks that the controller exists, forwards to
 * the same-named controller member, and otherwise returns a fixed failure value. Connection
 * lifecycle calls also consult the controller's InstrumentStatus, and Clear, run on release,
 * unhooks the monitor, disconnects synchronously and drops both references.
 */
using System;
using System.Threading.Tasks;
using System.Composition;
using System.Collections.Generic;
using System.Xml.Serialization;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Bsi;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Lsl
{
    /// <summary>
    /// With System.Composition, Shared makes the container give the same instance to every importer
    /// of IOpticalInstrumentManager, so the controller, the monitor and the forwarded events below
    /// are common to all callers.
    /// </summary>
    [Shared]
    [Export(typeof(IOpticalInstrumentManager))]
    [Code(Developers.Dravovik)]
    class OpticalInstrumentManager : ManagerBase, IOpticalInstrumentManager
    {
        #region Member Variables
        /// <summary>
        /// Set once by CreateExternalOptical and reset to null by Clear. Every forwarding method
        /// tests it first, so null is the normal "no instrument" state here, not an exception case.
        /// </summary>
        IOpticalInstrumentController instrumentController = null;
        /// <summary>
        /// Source of the events re-raised below; the reference is kept so that UnBindMonitorEvents
        /// can detach the very handlers that were attached to this instance.
        /// </summary>
        IOpticalInstrumentMonitor instrumentMonitor = null;
        /// <summary>
        /// Both factories are injected, checked and kept for the object's lifetime; only the
        /// CreateExternalOptical path uses them.
        /// </summary>
        IOpticalInstrumentControllerFactory instrumentControllerFactory;
        IOpticalInstrumentMonitorFactory instrumentMonitorFactory;
        #endregion

        #region Events
        /// <summary>
        /// Each event is raised from the matching monitor handler with the payload passed through
        /// untouched; the null-conditional invoke skips raising when nobody has subscribed, and
        /// subscribers run synchronously on whatever thread the monitor raises on.
        /// </summary>
        public event Action<PowerStatus> OnPowerStatusChanged;
        public event Action<object> OnTargetChanged;
        public event Action<InstrumentStatus> OnInstrumentStatusChanged;
        public event Action<object> OnIdleAnglesChanged;
        public event Action<object> OnStreamingStateChanged;
        public event Action<object> OnTileChanged;
        public event Action<object> OnTileStateChanged;
        public event Action<object> OnNewTrackingObservations;
        #endregion


        /// <summary>
        /// Composition picks this constructor and supplies both factories. Both are checked before
        /// any field is set, and CreateExternalOptical then runs at once, so the controller and
        /// monitor references are in place as soon as construction returns.
        /// </summary>
        [ImportingConstructor]
        public OpticalInstrumentManager(IOpticalInstrumentControllerFactory instrumentControllerFactory, IOpticalInstrumentMonitorFactory instrumentMonitorFactory)
        {
            Requires.NotNull(instrumentControllerFactory, "instrumentControllerFactory");
            Requires.NotNull(instrumentMonitorFactory, "instrumentMonitorFactory");
            this.instrumentControllerFactory = instrumentControllerFactory;
            this.instrumentMonitorFactory = instrumentMonitorFactory;
            CreateExternalOptical();
        }

        /// <summary>
        /// Clear runs first, so the monitor handlers are removed and the controller disconnected
        /// before the base class does its own release.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            Clear();
            base.ReleaseManagedResources();
        }

        #region CreateProduct and Event Subscription
        /// <summary>
        /// Events are bound only after the monitor reference is stored, because BindMonitorEvents
        /// reads the field and does nothing while it is null.
        /// </summary>
        private void CreateExternalOptical()
        {
            // Each factory result is stored as returned. A null controller turns every forwarding
            // method into its failure value, and a null monitor makes the binding step a no-op.
            instrumentController = this.instrumentControllerFactory.GetOrCreate(PositionInstrumentType.ExternalOptical, "");
            instrumentMonitor = this.instrumentMonitorFactory.GetOrCreate(PositionMonitorType.ExternalOptical, "");
            BindMonitorEvents();
        }

        /// <summary>
        /// Attaches one handler per forwarded event. Calling this twice would attach duplicates,
        /// and each monitor event would then be re-raised twice; in this class it runs only from
        /// the constructor path.
        /// </summary>
        private void BindMonitorEvents()
        {
            if (instrumentMonitor != null)
            {
                instrumentMonitor.OnInstrumentStatusChanged += InstrumentMonitor_OnInstrumentStatusChanged;
                instrumentMonitor.OnIdleAnglesChanged += InstrumentMonitor_OnIdleAnglesChanged;
                instrumentMonitor.OnNewTrackingObservations += InstrumentMonitor_OnNewTrackingObservations;
                instrumentMonitor.OnPowerStatusChanged += InstrumentMonitor_OnPowerStatusChanged;
                instrumentMonitor.OnStreamingStateChanged += InstrumentMonitor_OnStreamingStateChanged;
                instrumentMonitor.OnTargetChanged += InstrumentMonitor_OnTargetChanged;
                instrumentMonitor.OnTileChanged += InstrumentMonitor_OnTileChanged;
                instrumentMonitor.OnTileStateChanged += InstrumentMonitor_OnTileStateChanged;
            }
        }

        /// <summary>
        /// Must list exactly the handlers BindMonitorEvents attaches. A handler left attached keeps
        /// this manager reachable from the monitor's event and keeps forwarding after release.
        /// </summary>
        private void UnBindMonitorEvents()
        {
            if (instrumentMonitor != null)
            {
                instrumentMonitor.OnInstrumentStatusChanged -= InstrumentMonitor_OnInstrumentStatusChanged;
                instrumentMonitor.OnIdleAnglesChanged -= InstrumentMonitor_OnIdleAnglesChanged;
                instrumentMonitor.OnNewTrackingObservations -= InstrumentMonitor_OnNewTrackingObservations;
                instrumentMonitor.OnPowerStatusChanged -= InstrumentMonitor_OnPowerStatusChanged;
                instrumentMonitor.OnStreamingStateChanged -= InstrumentMonitor_OnStreamingStateChanged;
                instrumentMonitor.OnTargetChanged -= InstrumentMonitor_OnTargetChanged;
                instrumentMonitor.OnTileChanged -= InstrumentMonitor_OnTileChanged;
                instrumentMonitor.OnTileStateChanged -= InstrumentMonitor_OnTileStateChanged;
            }
        }

        /// <summary>
        /// Order matters here. Handlers are removed while the monitor field still holds the
        /// instance they were attached to. Disconnect runs before the controller field is nulled,
        /// because once the field is null Disconnect returns NotSupportedOperation without reaching
        /// the device.
        /// </summary>
        private void Clear()
        {
            UnBindMonitorEvents();
            instrumentMonitor = null;

            if (instrumentController != null)
            {
                // Blocks the calling thread until the disconnect task completes, using the default
                // KeepRunning mode. If the status is neither Connected nor Ready, Disconnect hands
                // back an already completed NotConnected task, so the wait ends at once. A faulted
                // task surfaces here as an AggregateException.
                Disconnect().Wait();
                // From here on, every method reports its no-controller value, and the pass-through
                // properties must not be read.
                instrumentController = null;

            }

        }
        #endregion

        #region Forward IMonitor Events
        /// <summary>
        /// Each handler below relays its payload unchanged to the public event of the same name.
        /// </summary>
        private void InstrumentMonitor_OnInstrumentStatusChanged(InstrumentStatus obj)
        {
            OnInstrumentStatusChanged?.Invoke(obj);
        }
        private void instrumentMonitor_OnPowerStatusChanged(PowerStatus obj)
        {
            OnPowerStatusChanged?.Invoke(obj);
        }

        private void InstrumentMonitor_OnIdleAnglesChanged(object obj)
        {
            OnIdleAnglesChanged?.Invoke(obj);
        }

        private void InstrumentMonitor_OnNewTrackingObservations(object obj)
        {
            OnNewTrackingObservations?.Invoke(obj);
        }

        private void InstrumentMonitor_OnPowerStatusChanged(PowerStatus obj)
        {
            OnPowerStatusChanged?.Invoke(obj);
        }

        private void InstrumentMonitor_OnStreamingStateChanged(object obj)
        {
            OnStreamingStateChanged?.Invoke(obj);
        }

        private void InstrumentMonitor_OnTargetChanged(object obj)
        {
            OnTargetChanged?.Invoke(obj);
        }

        private void InstrumentMonitor_OnTileChanged(object obj)
        {
            OnTileChanged?.Invoke(obj);
        }

        private void InstrumentMonitor_OnTileStateChanged(object obj)
        {
            OnTileStateChanged?.Invoke(obj);
        }
        #endregion

        #region IManager members
        /// <summary>
        /// A driver start is allowed only while the instrument reports ResourceNotInstalled or
        /// Unlicensed. For example, a status of Connected returns OperationFailed without calling
        /// the controller. With no controller, NotSupportedOperation is returned before the status
        /// is read, which matters because InstrumentStatus reads the controller directly.
        /// </summary>
        public async Task<ReturnCode> StartDriver(DriverCategory category, string appName, string appId)
        {
            if (instrumentController == null)
                return ReturnCode.Error_Internal_NotSupportedOperation;
            if (InstrumentStatus == InstrumentStatus.ResourceNotInstalled || InstrumentStatus == InstrumentStatus.Unlicensed)
            {
                return await instrumentController.StartDriver(category, appName, appId);
            }
            else
                return ReturnCode.Error_Internal_OperationFailed;

        }
        /// <summary>
        /// Does nothing when the controller is absent, and makes no status check, unlike
        /// StartDriver.
        /// </summary>
        public void StopDriver()
        {
            if (instrumentController != null)
                instrumentController.StopDriver();
        }
        /// <summary>
        /// Ready and Connected both count as already connected and are rejected with
        /// DuplicateOperation; any other status is forwarded. The controller takes the arguments in
        /// the opposite order, (connectID, type), so a change to either signature must keep that
        /// swap. The controller's task is returned directly, not awaited here.
        /// </summary>
        public Task<ReturnCode> Connect(InstrumentConnectionType type, string connectID)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            if (InstrumentStatus == InstrumentStatus.Ready || InstrumentStatus == InstrumentStatus.Connected)
                return Task.FromResult(ReturnCode.Error_Internal_DuplicateOperation);
            if (InstrumentStatus != InstrumentStatus.Connected)
                return instrumentController.Connect(connectID, type);
            else
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);

        }

        /// <summary>
        /// Only a Connected or Ready instrument is disconnected; any other status yields
        /// NotConnected. The mode string defaults to KeepRunning and is passed on without being
        /// checked here; Clear relies on that default.
        /// </summary>
        public Task<ReturnCode> Disconnect(string disconenctMode = "KeepRunning")
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            if (InstrumentStatus == InstrumentStatus.Connected || InstrumentStatus == InstrumentStatus.Ready)
                return instrumentController.Disconnect(disconenctMode);
            else
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
        }


        /// <summary>
        /// Forwarded without any status check, so a cancel reaches the controller whatever state
        /// the connection attempt is in.
        /// </summary>
        public Task<ReturnCode> CancelConnect()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            return instrumentController.CancelConnect();
        }
        /// <summary>
        /// Reads the controller with no null guard, so this property is valid only between
        /// construction and Clear.
        /// </summary>
        public InstrumentCapability InstrumentCapabilities
        {
            get
            {
                return instrumentController.InstrumentCapabilities;
            }
        }

        /// <summary>
        /// Same precondition as InstrumentCapabilities: the controller must be set.
        /// </summary>
        public PowerStatus PowerStatus
        {
            get
            {
                return instrumentController.PowerStatus;
            }
        }

        /// <summary>
        /// Out parameters must be assigned on every path, so the no-controller case sets both to
        /// NaN. Callers should test with double.IsNaN, since NaN never compares equal, even to
        /// itself.
        /// </summary>
        public void GetPpmCorrectionParameter(out double carrierWaveLength, out double refractiveIndex)
        {
            if (instrumentController == null)
            {
                carrierWaveLength = double.NaN;
                refractiveIndex = double.NaN;
                return;
            }
            instrumentController.GetPpmCorrectionParameter(out carrierWaveLength, out refractiveIndex);
        }

        /// <summary>
        /// Pressure and temperature share one convention: NaN stands for "no controller", wrapped
        /// in a completed task for the async forms, so no error code is needed in the signature.
        /// </summary>
        public Task<double> GetPressureAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(double.NaN);
            return instrumentController.GetPressureAsync();
        }

        public double GetPressure()
        {
            if (instrumentController == null)
                return double.NaN;
            return instrumentController.GetPressure();
        }
        public Task<double> GetTemperatureAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(double.NaN);
            return instrumentController.GetTemperatureAsync();
        }
        public double GetTemperature()
        {
            if (instrumentController == null)
                return double.NaN;
            return instrumentController.GetTemperature();
        }

        /// <summary>
        /// Returns null, not an empty sequence, when there is no controller, so a caller that
        /// enumerates directly must check first. Every List method below follows the same rule.
        /// </summary>
        public IEnumerable<Subscription> GetSubscriptions()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.GetSubscriptions();
        }
        /// <summary>
        /// Source for the status checks in StartDriver, Connect and Disconnect. Each read goes to
        /// the controller, so two reads in one condition may see different values if the status
        /// changes between them.
        /// </summary>
        public InstrumentStatus InstrumentStatus
        {
            get
            {
                return instrumentController.InstrumentStatus;
            }
        }

        /// <summary>
        /// Same precondition as the other pass-through properties: the controller must be set.
        /// </summary>
        public InstrumentProperty InstrumentProperties
        {
            get
            {
                return instrumentController.InstrumentProperties;
            }
        }
        #endregion

        #region CalibrationCenter

        /// <summary>
        /// Calibration methods return OperationFailed or null when there is no controller. The
        /// optional parameter list is forwarded as given, null included.
        /// </summary>
        public Task<ReturnCode> RunCalibration(object calibrationType, IEnumerable<object> parameterTypeList = null)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.RunCalibration(calibrationType, parameterTypeList);
        }

        public IEnumerable<object> ListSupportedCalibrationType()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListSupportedCalibrationType();
        }

        public IEnumerable<object> ListCalibrationSteps(object calibrationType)
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListCalibrationSteps(calibrationType);
        }

        public IEnumerable<object> ListCalibrationSupportedParameterTypes(object calibrationType)
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListCalibrationSupportedParameterTypes(calibrationType);
        }
        #endregion

        #region Idle Angle Controller

        public object IdleAnglesStreamingState { get; }

        /// <summary>
        /// Idle-angle streaming comes as async and sync pairs. Both forms forward to the matching
        /// controller member and report OperationFailed when no controller exists, the async form
        /// as a completed task.
        /// </summary>
        public Task<ReturnCode> StartStreamingIdleAngleAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.StartStreamingIdleAngleAsync();
        }

        public Task<ReturnCode> StopStreamingIdleAngleAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.StopStreamingIdleAngleAsync();
        }

        public ReturnCode StartStreamingIdleAngle()
        {
            if (instrumentController == null)
                return ReturnCode.Error_Internal_OperationFailed;
            return instrumentController.StartStreamingIdleAngle();
        }

        public ReturnCode StopStreamingIdleAngle()
        {
            if (instrumentController == null)
                return ReturnCode.Error_Internal_OperationFailed;
            return instrumentController.StopStreamingIdleAngle();
        }

        /// <summary>
        /// Gives a completed task holding null when there is no controller, so the result must be
        /// null-checked before use.
        /// </summary>
        public Task<object> GetIdleAngleAsync()
        {
            if (instrumentController == null)
                return Task.FromResult<object>(null);
            return instrumentController.GetIdleAngleAsync();
        }

        /// <summary>
        /// Synchronous counterpart of GetIdleAngleAsync; returns plain null when no controller
        /// exists.
        /// </summary>
        public object StartGetIdleAngle()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.StartGetIdleAngle();
        }
        #endregion

        #region Tilt Control
        public Object TiltStreamingState { get;  }

        /// <summary>
        /// The tilt methods mirror the idle-angle group above, with the same failure values.
        /// </summary>
        public Task<ReturnCode> StartStreamingTiltAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.StartStreamingTiltAsync();
        }

        public Task<ReturnCode> StopStreamingTiltAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.StopStreamingTiltAsync();
        }

        public ReturnCode StartStreamingTilt()
        {
            if (instrumentController == null)
                return ReturnCode.Error_Internal_OperationFailed;
            return instrumentController.StartStreamingTilt();
        }

        public ReturnCode StopStreamingTilt()
        {
            if (instrumentController == null)
                return ReturnCode.Error_Internal_OperationFailed;
            return instrumentController.StopStreamingTilt();
        }

        public Task<object> GetTiltAsync()
        {
            if (instrumentController == null)
                return Task.FromResult<object>(null);
            return instrumentController.GetTiltAsync();
        }

        public object StartGetTilt()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.StartGetTilt();
        }
        #endregion

        #region Compensator Controller

        /// <summary>
        /// The async forms report OperationFailed without a controller. The void sync forms simply
        /// return, so a caller of EnableCompensator cannot tell whether anything was sent.
        /// </summary>
        public Task<ReturnCode> EnableCompensatorAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.EnableCompensatorAsync();
        }

        public void EnableCompensator()
        {
            if (instrumentController == null)
                return;
            instrumentController.EnableCompensator();
        }

        public Task<ReturnCode> DisableCompensatorAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.DisableCompensatorAsync();
        }

        public void DisableCompensator()
        {
            if (instrumentController == null)
                return;
            instrumentController.DisableCompensator();
        }

        /// <summary>
        /// Reads the controller directly; valid only while it is set.
        /// </summary>
        public bool IsCompensatorEnabled
        {
            get
            {
                return instrumentController.IsCompensatorEnabled;
            }
        }

        #endregion

        #region Track Light Control

        /// <summary>
        /// Track-light state travels as object; this class passes it through without inspecting or
        /// converting it.
        /// </summary>
        public Task<object> GetTrackLightStateAsync()
        {
            if (instrumentController == null)
                return Task.FromResult<object>(null);
            return instrumentController.GetTrackLightStateAsync();
        }

        public object GetTrackLightState()
        {
            if (instrumentController == null)
                return Task.FromResult<object>(null);
            return instrumentController.GetTrackLightState();
        }

        /// <summary>
        /// The state object goes to the controller unchanged; OperationFailed is returned only when
        /// no controller exists.
        /// </summary>
        public Task<ReturnCode> SetTrackLightStateAsync(object state)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.SetTrackLightStateAsync(state);
        }

        public void setTrackLightState(object state)
        {
            if (instrumentController == null)
                return;
            instrumentController.setTrackLightState(state);
        }

        #endregion

        #region Reticle Control
        /// <summary>
        /// An int has no NaN, so int.MinValue (-2147483648) marks the no-controller case in both
        /// brightness getters; treat it as "unavailable", never as a level.
        /// </summary>
        public Task<int> GetGetReticleBrightnessAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(int.MinValue);
            return instrumentController.GetGetReticleBrightnessAsync();
        }

        public int GetReticleBrightness()
        {
            if (instrumentController == null)
                return int.MinValue;
            return instrumentController.GetReticleBrightness();
        }

        /// <summary>
        /// The level is forwarded unchanged; any range check is left to the controller.
        /// </summary>
        public Task<ReturnCode> SetReticleBrightnessAsync(int level)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.SetReticleBrightnessAsync(level);
        }

        public void SetReticleBrightness(int level)
        {
            if (instrumentController == null)
                return;
            instrumentController.SetReticleBrightness(level);
        }

        #endregion

        #region Focus Control

        /// <summary>
        /// The distance is forwarded as given; this class checks neither its sign nor its range.
        /// </summary>
        public Task<ReturnCode> SetSetFocusDistanceAsync(double slopeDistance)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.SetSetFocusDistanceAsync(slopeDistance);
        }

        public void SetFocusDistance(double slopeDistance)
        {
            if (instrumentController == null)
                return;
            instrumentController.SetFocusDistance(slopeDistance);
        }
        #endregion

        #region Turn-To Manager
        /// <summary>
        /// Turn-to commands pass settings or parameter objects through untouched, with async forms
        /// reporting OperationFailed and sync forms returning silently when no controller exists.
        /// </summary>
        public Task<ReturnCode> TurnToBySettingsAsync(object turnToSettings)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.TurnToBySettingsAsync(turnToSettings);
        }

        public Task<ReturnCode> TurnToByParameterAsync(object parameter)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.TurnToByParameterAsync(parameter);
        }
        /// <summary>
        /// Forwarded with no check of TurnToState, so the controller's return code alone tells
        /// whether a turn was cancelled.
        /// </summary>
        public Task<ReturnCode> CancelTurnToAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.CancelTurnToAsync();
        }
        public void TurnToBySettings(object turnToSettings)
        {
            if (instrumentController == null)
                return;
            instrumentController.TurnToBySettings(turnToSettings);
        }
        public void TurnToByParameter(object parameter)
        {
            if (instrumentController == null)
                return;
            instrumentController.TurnToByParameter(parameter);
        }
        public void CancelTurnTo()
        {
            if (instrumentController == null)
                return;
            instrumentController.CancelTurnTo();
        }
        /// <summary>
        /// Void here, so whatever the controller builds is not handed back to the caller through
        /// this method; the same holds for CreateTurnToFeature.
        /// </summary>
        public void CreateTurnToParameter(object turnToParameterType)
        {
            if (instrumentController == null)
                return;
            instrumentController.CreateTurnToParameter(turnToParameterType);
        }
        public void CreateTurnToFeature(object turnToFeatureType)
        {
            if (instrumentController == null)
                return;
            instrumentController.CreateTurnToFeature(turnToFeatureType);
        }

        public IEnumerable<object> ListSupportedTurnToParameterTypes()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListSupportedTurnToParameterTypes();
        }

        public IEnumerable<object> ListSupportedTurnToFeatureTypes(object turnToParameterType)
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListSupportedTurnToFeatureTypes(turnToParameterType);
        }

        /// <summary>
        /// Reads the controller directly; valid only while it is set.
        /// </summary>
        public object TurnToState
        {
            get
            {
                return instrumentController.TurnToState;
            }
        }

        #endregion

        #region IFaceManager
        /// <summary>
        /// Face queries report through a ReturnCode. The sync GetFace returns nothing, so no face
        /// value is visible through this class's sync form.
        /// </summary>
        public Task<ReturnCode> GetFaceAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.GetFaceAsync();
        }

        public Task<ReturnCode> ChangeFaceAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.ChangeFaceAsync();
        }
        public void GetFace()
        {
            if (instrumentController == null)
                return;
            instrumentController.GetFace();
        }
        /// <summary>
        /// The parameter is forwarded unchanged; no face selection is validated here.
        /// </summary>
        public void ChangeFace(object parameter)
        {
            if (instrumentController == null)
                return;
            instrumentController.ChangeFace(parameter);
        }
        public IEnumerable<object>ListSupportedInstrumentFaces()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListSupportedInstrumentFaces();
        }
        #endregion

        #region ITurnJoytickManager

        /// <summary>
        /// The turn object is forwarded unchanged to start joystick movement. Stop needs no
        /// argument, and both report OperationFailed when no controller exists.
        /// </summary>
        public Task<ReturnCode> StartJoystickAsync(object turn)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.StartJoystickAsync(turn);
        }

        public Task<ReturnCode> StopJoystickAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.StopJoystickAsync();
        }

        public void StartJoystick(object turn)
        {
            if (instrumentController == null)
                return;
            instrumentController.StartJoystick(turn);
        }

        public void StopJoystick()
        {
            if (instrumentController == null)
                return;
            instrumentController.StopJoystick();
        }

        /// <summary>
        /// Void like the turn-to factories, so the created turn is not returned to the caller here.
        /// </summary>
        public void CreateTurn(object turnType)
        {
            if (instrumentController == null)
                return;
            instrumentController.CreateTurn(turnType);
        }

        public IEnumerable<object> ListSupportedTurnTypes()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListSupportedTurnTypes();
        }

        /// <summary>
        /// Reads the controller directly; valid only while it is set.
        /// </summary>
        public object TurningState
        {
            get
            {
                return instrumentController.TurningState;
            }
        }

        #endregion

        #region ITrackingTargetManager

        /// <summary>
        /// Target methods pass target objects through as object. CreateTarget, unlike the turn-to
        /// factories, returns what the controller creates, or null without a controller.
        /// </summary>
        public Task<object> GetTargetAsync()
        {
            if (instrumentController == null)
                return Task.FromResult<object>(null);
            return instrumentController.GetTargetAsync();
        }

        public Task<ReturnCode> SetTargetAsync(object target)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.SetTargetAsync(target);
        }

        public object GetTarget()
        {
            if (instrumentController == null)
                return Task.FromResult<object>(null);
            return instrumentController.GetTarget();
        }

        public void SetTarget(object target)
        {
            if (instrumentController == null)
                return;
            instrumentController.SetTarget(target);
        }

        public object CreateTarget(object targetType)
        {
            if (instrumentController == null)
                return null;
            return instrumentController.CreateTarget(targetType);
        }

        public IEnumerable<object> ListSupportedTargetTypes()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListSupportedTargetTypes();
        }

        #endregion

        #region ITargetAimingParameterManager

        /// <summary>
        /// Aiming parameters follow the same get, set, create and list shape as targets, keyed by
        /// the parameter object passed in.
        /// </summary>
        public Task<object> GetTargetAimingParameterAsync(object parameter)
        {
            if (instrumentController == null)
                return Task.FromResult<object>(null);
            return instrumentController.GetTargetAimingParameterAsync(parameter);
        }

        public Task<ReturnCode> SetTargetAimingParameterAsync(object parameter)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.SetTargetAimingParameterAsync(parameter);
        }

        public object GetTargetAimingParameter(object parameter)
        {
            if (instrumentController == null)
                return Task.FromResult<object>(null);
            return instrumentController.GetTargetAimingParameter(parameter);
        }

        public void SetTargetAimingParameter(object parameter)
        {
            if (instrumentController == null)
                return;
            instrumentController.SetTargetAimingParameter(parameter);
        }

        public object CreateTargetAimingParameter(object parameterType)
        {
            if (instrumentController == null)
                return null;
            return instrumentController.CreateTargetAimingParameter(parameterType);
        }

        public IEnumerable<object> ListTargeAimingSupportedParameterTypes()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListTargeAimingSupportedParameterTypes();
        }

        #endregion

        #region IMultiTargetSearchManager

        /// <summary>
        /// Multi-target and single-target search each offer async and sync start and cancel, a
        /// parameter factory and a list of supported parameter types, all with the failure values
        /// used elsewhere.
        /// </summary>
        public Task<ReturnCode> SearchMultiTargetAsync(object parameter)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.SearchMultiTargetAsync(parameter);
        }

        public Task<ReturnCode> CancelSearchMultiTargetAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.CancelSearchMultiTargetAsync();
        }

        public void SearchMultiTarget(object parameter)
        {
            if (instrumentController == null)
                return;
            instrumentController.SearchMultiTarget(parameter);
        }

        public void CancelSearchMultiTarget()
        {
            if (instrumentController == null)
                return;
            instrumentController.CancelSearchMultiTarget();
        }

        public object CreateMultiTargetParameter(object parameterType)
        {
            if (instrumentController == null)
                return null;
            return instrumentController.CreateMultiTargetParameter(parameterType);
        }

        public IEnumerable<object> ListMultiTargetSupportedParameterTypes()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListMultiTargetSupportedParameterTypes();
        }

        /// <summary>
        /// Reads the controller directly; valid only while it is set.
        /// </summary>
        public object SearchStateMultiTarget
        {
            get
            {
                return instrumentController.SearchStateMultiTarget;
            }
        }

        #endregion

        #region ITargetSearchManager
        /// <summary>
        /// The search parameter is forwarded as given; building it through CreateSearchParameter is
        /// up to the caller.
        /// </summary>
        public Task<ReturnCode> SearchAsync(object parameter)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.SearchAsync(parameter);
        }

        public Task<ReturnCode> CancelSearchAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.CancelSearchAsync();
        }

        public void Search(object parameter)
        {
            if (instrumentController == null)
                return;
            instrumentController.Search(parameter);
        }

        public void CancelSearch()
        {
            if (instrumentController == null)
                return;
            instrumentController.CancelSearch();
        }

        public object CreateSearchParameter(object parameterType)
        {
            if (instrumentController == null)
                return null;
            return instrumentController.CreateSearchParameter(parameterType);
        }

        public IEnumerable<object> ListSearchSupportedParameterTypes()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListSearchSupportedParameterTypes();
        }

        /// <summary>
        /// Reads the controller directly; valid only while it is set.
        /// </summary>
        public object SearchState
        {
            get
            {
                return instrumentController.SearchState;
            }
        }
        #endregion

        #region IMeasurementManager
        /// <summary>
        /// With no controller this yields a completed task with a null reading, so callers must
        /// null-check the reading rather than expect an error code.
        /// </summary>
        public Task<IOpticalPositionReading> MeasureAsync(OpticalMeasureParam measureParam)
        {
            if (instrumentController == null)
                return Task.FromResult<IOpticalPositionReading>(null);
            return instrumentController .MeasureAsync(measureParam);
        }

        public Task<ReturnCode> CancelMeasureAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.CancelMeasureAsync();
        }

        /// <summary>
        /// Synchronous counterpart; returns null when no controller exists.
        /// </summary>
        public IOpticalPositionReading Measure(OpticalMeasureParam measureParam)
        {
            if (instrumentController == null)
                return null;
            return instrumentController.Measure(measureParam);
        }

        public void CancelMeasure()
        {
            if (instrumentController == null)
                return;
            instrumentController.CancelMeasure();
        }

        /// <summary>
        /// Void, so the created measurement parameter is not returned to the caller through this
        /// method.
        /// </summary>
        public void CreateMeasurementParameter(object measurementParameterType)
        {
            if (instrumentController == null)
                return;
            instrumentController.CreateMeasurementParameter(measurementParameterType);
        }

        public IEnumerable<object> ListSupportedMeasurementTypes()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListSupportedMeasurementTypes();
        }

        public IEnumerable<object> ListSupportedMeasurementParameterTypes(object measurementType)
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListSupportedMeasurementParameterTypes(measurementType);
        }

        /// <summary>
        /// Reads the controller directly; valid only while it is set.
        /// </summary>
        public object MeasurementState
        {
            get
            {
                return instrumentController.MeasurementState;
            }
        }

        #endregion

        #region ITrackingManager
        /// <summary>
        /// The optional mode defaults to null and is forwarded as null; choosing a default mode is
        /// left to the controller.
        /// </summary>
        public Task<ReturnCode> StartTrackingAsync(object mode = null)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.StartTrackingAsync(mode);
        }

        public Task<ReturnCode> StopTrackingAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.StopTrackingAsync();
        }

        public void StartTracking(object mode = null)
        {
            if (instrumentController == null)
                return;
            instrumentController.StartTracking(mode);
        }

        public void StopTracking()
        {
            if (instrumentController == null)
                return;
            instrumentController.StopTracking();
        }

        public IEnumerable<object> ListSupportedTrackingModes()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.ListSupportedTrackingModes();
        }

        /// <summary>
        /// Reads the controller directly; valid only while it is set.
        /// </summary>
        public object TrackingState
        {
            get
            {
                return instrumentController.TrackingState;
            }
        }





        #endregion

        #region IPositionControl
        /// <summary>
        /// Angles and offsets are forwarded as plain doubles, with no unit conversion or range
        /// check here. The offset getters report NaN and the setters OperationFailed or nothing
        /// when no controller exists.
        /// </summary>
        public Task<ReturnCode> SetHorizontalAngleAsync(double angle)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.SetHorizontalAngleAsync(angle);
        }

        public void SetHorizontalAngle(double angle)
        {
            if (instrumentController == null)
                return;
            instrumentController.SetHorizontalAngle(angle);
        }

        public Task<double> GetHorizontalAngleOffsetAsync()
        {
            if (instrumentController == null)
                return Task.FromResult(double.NaN);
            return instrumentController.GetHorizontalAngleOffsetAsync();
        }

        public Task<ReturnCode> SetHorizontalAngleOffsetAsync(double angleOffset)
        {
            if (instrumentController == null)
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            return instrumentController.SetHorizontalAngleOffsetAsync(angleOffset);
        }

        public double GetHorizontalAngleOffset()
        {
            if (instrumentController == null)
                return double.NaN;
            return instrumentController.GetHorizontalAngleOffset();
        }

        public void SetHorizontalAngleOffset(double angleOffset)
        {
            if (instrumentController == null)
                return;
            instrumentController.SetHorizontalAngleOffset(angleOffset);
        }


        #endregion

        #region ErrorHandling

        /// <summary>
        /// Instrument errors are returned as object, or null when there is no controller, in both
        /// the async and sync forms.
        /// </summary>
        public Task<object> GetInstrumentErrorAsync()
        {
            if (instrumentController == null)
                return Task.FromResult<object>(null);
            return instrumentController.GetInstrumentErrorAsync();
        }

        public object GetInstrumentError()
        {
            if (instrumentController == null)
                return null;
            return instrumentController.GetInstrumentError();
        }
        #endregion

        /// <summary>
        /// Same precondition as the other pass-through properties: the controller must be set, that
        /// is, between construction and Clear.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return instrumentController.IsReady;
            }
        }
    }
}
