/*
 * Puts whichever GNSS source is active behind one shared manager exported through
 * System.Composition. The source is a controller for commands and a monitor for events, both taken
 * from injected factories. SwitchTo tears down the current pair through Clear, which unbinds
 * monitor events and synchronously disconnects the controller, before it builds the next pair; the
 * constructor starts on the external receiver. Monitor events are raised again through this
 * class's own events, and status changes also reset the cached survey state, capabilities and
 * mount point cache. Most commands first check that a controller exists and then check readiness
 * before forwarding the call unchanged. When either check fails they fall back to an error code,
 * an empty collection, null or a default value.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Threading.Tasks;

using Brimeto.Ems.Bsi.Communication;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Bsi.Files;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Bsi.Util;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace Brimeto.Ems.Lsl
{
    /// <summary>
    /// Single shared instance that callers use in place of the GNSS controllers and monitors. It
    /// holds at most one controller and one monitor at a time and swaps them in SwitchTo.
    /// </summary>
    [Code(Developers.Jianlin)]
    [Export(typeof(IGnssInstrumentManager))]
    [Shared]
    internal class GnssInstrumentManager : ManagerBase, IGnssInstrumentManager
    {
        #region Fields and Event
        /// <summary>
        /// Command target for the active source. It is null for PositionInstrumentType.None and
        /// InternalGnss, and nearly every public member tests for that before using it.
        /// </summary>
        private IGnssInstrumentController instrumentController;
        /// <summary>
        /// Event source for the active source. Its events are bound to this class's handlers, and
        /// they must be unbound before the reference is replaced, because C# event subscriptions
        /// stay in place until they are removed.
        /// </summary>
        private IGnssInstrumentMonitor instrumentMonitor;
        private readonly IGnssInstrumentControllerFactory instrumentControllerFactory;
        private readonly IGnssInstrumentMonitorFactory instrumentMonitorFactory;
        /// <summary>
        /// Together with port and mountPointList, this forms the cache for GetMountPoints: the host
        /// and port of the last fetch and the names it returned.
        /// </summary>
        private string ip = string.Empty;
        private int port;

        /// <summary>
        /// Emptied along with ip and port by OnInstrumentStatusChange whenever the controller
        /// reports Disconnected, Connected or Ready.
        /// </summary>
        List<string> mountPointList = new List<string>();
        /// <summary>
        /// Used only by the DownloadDirectory setter to create the folder. The constructor does not
        /// check it for null.
        /// </summary>
        private readonly ICommonIOFile fileSystem;

        #region Event of monitor
        /// <summary>
        /// Public events raised again one for one from the current monitor's events. Subscribers
        /// attach to this manager rather than to the monitor, so they stay attached across
        /// SwitchTo.
        /// </summary>
        public event Action<PowerStatus> OnPowerStatusChanged;
        public event Action<GnssSurveyState> SurveyStateChanged;
        public event Action<int> OnDownloadFileProgress;
        public event Action<RtxInitializationState> OnRtxInitializationStateChanged;
        public event Action<StaticLogInfo> OnLogInfoUpdate;
        public event Action<IReadOnlyList<SatelliteDetails>> OnSatellitesUpdate;
        public event Action<InstrumentStatus> OnInstrumentStatusChanged;
        public event Action<ReferenceStation> OnReferenceStationUpdate;
        public event Action<DatumRtcmParameters> OnDatumRtcmParametersUpdate;
        public event Action<DatumRtcmGridResiduals> OnDatumRtcmGridResidualsUpdate;
        #endregion

        /// <summary>
        /// Last survey state reported by the monitor, exposed through Surveystate. It is reset to
        /// None when the controller reports Disconnected or its default status.
        /// </summary>
        private GnssSurveyState surveyState;
        /// <summary>
        /// This field and the next are copied from the controller each time a Ready status arrives.
        /// They are not cleared on disconnect or switch, so they keep the values from the last
        /// Ready.
        /// </summary>
        private InstrumentCapability instrumentCapability;
        private GnssInstrumentCapability gnssInstrumentCapability;
        /// <summary>
        /// The constructor sets this without creating the folder; only the DownloadDirectory setter
        /// calls DirCreate.
        /// </summary>
        private string downloadDirectory;
        #endregion

        #region Constructor
        /// <summary>
        /// The download path is imported by the contract name DownloadDirectoryPath. Both factories
        /// and the path are validated before anything is stored.
        /// </summary>
        [ImportingConstructor]
        public GnssInstrumentManager(IGnssInstrumentControllerFactory instrumentControllerFactory,
                                      IGnssInstrumentMonitorFactory instrumentMonitorFactory,
                                      ICommonIOFile fileSystem,
                                      [Import("DownloadDirectoryPath")] string downloadDirectory)
        {
            Requires.NotNull(instrumentControllerFactory, "instrumentControllerFactory");
            Requires.NotNull(instrumentMonitorFactory, "instrumentMonitorFactory");
            // Rejects an empty or blank path as well as null.
            Requires.NotNullOrWhiteSpace(downloadDirectory, "downloadDirectory");

            this.instrumentControllerFactory = instrumentControllerFactory;
            this.instrumentMonitorFactory = instrumentMonitorFactory;
            this.fileSystem = fileSystem;
            this.downloadDirectory = downloadDirectory;

            // A new manager starts on the external receiver. SwitchTo's result goes to
            // Requires.ValidState, so a false result is reported as an invalid state during
            // construction.
            Requires.ValidState(SwitchTo(PositionInstrumentType.ExternalProGnss), "SwitchTo PositionInstrumentType.ExternalProGnss failed");
        }
        #endregion

        #region ControllerWrapper
        /// <summary>
        /// Returns true at once when the requested type is already active, so a repeated call
        /// neither reconnects nor rebinds. Otherwise the current source is torn down first. For
        /// example, switching from ExternalProGnss to InternalGnss disconnects the receiver, drops
        /// the controller and binds only a new monitor.
        /// </summary>
        public bool SwitchTo(PositionInstrumentType instrumentType)
        {
            if (instrumentType == InstrumentType)
            {
                return true;
            }

            // Clear runs before the switch on the type. An unrecognised type therefore still loses
            // the current monitor and controller, then returns false with InstrumentType
            // unchanged.
            Clear();

            switch (instrumentType)
            {
                case PositionInstrumentType.None:
                    // None leaves both controller and monitor null, so every command after this
                    // takes its no-controller path.
                    InstrumentType = PositionInstrumentType.None;
                    return true;
                case PositionInstrumentType.ExternalProGnss:
                    CreateExternalGnss();
                    return true;
                case PositionInstrumentType.InternalGnss:
                    CreateOsGnss();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Disposal path: events are unbound and the receiver disconnected before the base class
        /// releases its own resources.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            Clear();

            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Takes a controller and a monitor for the external receiver from the factories, records
        /// the type, then attaches the handlers.
        /// </summary>
        private void CreateExternalGnss()
        {
            instrumentController = instrumentControllerFactory.GetOrCreate(PositionInstrumentType.ExternalProGnss);
            instrumentMonitor = instrumentMonitorFactory.GetOrCreate(PositionMonitorType.ExternalProGnss);
            InstrumentType = PositionInstrumentType.ExternalProGnss;
            BindMonitorEvents();
        }

        private void CreateOsGnss()
        {
            // Internal GNSS has only a monitor. The controller is nulled explicitly, so
            // InstrumentStatus reads Disconnected and commands are refused with
            // NotSupportedOperation.
            instrumentController = null;
            instrumentMonitor = instrumentMonitorFactory.GetOrCreate(PositionMonitorType.InternalGnss);
            InstrumentType = PositionInstrumentType.InternalGnss;
            BindMonitorEvents();
        }

        /// <summary>
        /// Subscribes each of the ten monitor events to a handler that raises it again. The list
        /// must match UnBindMonitorEvents entry for entry so that every handler added is also
        /// removed. If the factory hands back a monitor that is still bound, each handler would run
        /// twice.
        /// </summary>
        private void BindMonitorEvents()
        {
            if (instrumentMonitor != null)
            {
                instrumentMonitor.OnInstrumentStatusChanged += OnInstrumentStatusChange;
                instrumentMonitor.OnSurveyStateChanged += InstrumentMonitor_OnSurveyStateChanged;
                instrumentMonitor.OnPowerStatusChanged += instrumentMonitor_OnPowerStatusChanged;
                instrumentMonitor.OnSatellitesUpdate += InstrumentMonitor_OnSatellitesUpdate;
                instrumentMonitor.OnReferenceStationUpdate += InstrumentMonitor_OnReferenceStationUpdate;
                instrumentMonitor.OnDatumRtcmParametersUpdate += InstrumentMonitor_OnDatumRtcmParametersUpdate;
                instrumentMonitor.OnDatumRtcmGridResidualsUpdate += InstrumentMonitor_OnDatumRtcmGridResidualsUpdate;
                instrumentMonitor.OnLogInfoUpdate += InstrumentMonitor_OnLogInfoUpdate;
                instrumentMonitor.OnRtxInitializationStateChanged += InstrumentMonitor_OnRtxInitializationStateChanged;
                instrumentMonitor.OnDownloadFileProgress += instrumentMonitor_OnDownloadFileProgress;
            }
        }
        /// <summary>
        /// Removes the same ten handlers. Removing a handler that was never added has no effect on
        /// a C# event.
        /// </summary>
        private void UnBindMonitorEvents()
        {
            if (instrumentMonitor != null)
            {
                instrumentMonitor.OnInstrumentStatusChanged -= OnInstrumentStatusChange;
                instrumentMonitor.OnSurveyStateChanged -= InstrumentMonitor_OnSurveyStateChanged;
                instrumentMonitor.OnPowerStatusChanged -= instrumentMonitor_OnPowerStatusChanged;
                instrumentMonitor.OnSatellitesUpdate -= InstrumentMonitor_OnSatellitesUpdate;
                instrumentMonitor.OnReferenceStationUpdate -= InstrumentMonitor_OnReferenceStationUpdate;
                instrumentMonitor.OnDatumRtcmParametersUpdate -= InstrumentMonitor_OnDatumRtcmParametersUpdate;
                instrumentMonitor.OnDatumRtcmGridResidualsUpdate -= InstrumentMonitor_OnDatumRtcmGridResidualsUpdate;
                instrumentMonitor.OnLogInfoUpdate -= InstrumentMonitor_OnLogInfoUpdate;
                instrumentMonitor.OnRtxInitializationStateChanged -= InstrumentMonitor_OnRtxInitializationStateChanged;
                instrumentMonitor.OnDownloadFileProgress -= instrumentMonitor_OnDownloadFileProgress;
            }
        }

        /// <summary>
        /// Order matters here. Events are detached while the old monitor is still referenced,
        /// because once the field is nulled there is no way to reach that monitor to unsubscribe.
        /// </summary>
        private void Clear()
        {
            UnBindMonitorEvents();
            instrumentMonitor = null;
            if (instrumentController != null)
            {
                // Blocks the calling thread until the disconnect task finishes. Disconnect
                // forwards only when the status is Connected or Ready and otherwise completes at
                // once with NotConnected. Its result is ignored, and the controller is dropped
                // either way.
                Disconnect("KeepRunning").Wait();
                instrumentController = null;
            }
        }

        /// <summary>
        /// Branches on the controller's InstrumentStatus property, not on the argument obj. With no
        /// controller, as in internal GNSS mode, that property is Disconnected, so survey state and
        /// the mount point cache are reset on every status event while obj is still forwarded
        /// unchanged.
        /// </summary>
        private void OnInstrumentStatusChange(InstrumentStatus obj)
        {
            if (InstrumentStatus == InstrumentStatus.Disconnected)
            {
                surveyState = GnssSurveyState.None;
            }
            else if (InstrumentStatus == default(InstrumentStatus))
            {
                // The default status value is treated like Disconnected as far as survey state
                // goes.
                surveyState = GnssSurveyState.None;
            }
            else if (InstrumentStatus == InstrumentStatus.Ready)
            {
                // Capabilities are copied only when a controller exists, so the two capability
                // properties can be read later without calling the controller.
                if (instrumentController != null)
                {
                    this.instrumentCapability = instrumentController.InstrumentCapabilities;
                    this.gnssInstrumentCapability = instrumentController.GnssInstrumentCapabilities;
                }
            }

            // Any of these three statuses invalidates the mount point cache, so the next
            // GetMountPoints call asks the receiver again.
            if (InstrumentStatus == InstrumentStatus.Disconnected || InstrumentStatus == InstrumentStatus.Connected || InstrumentStatus == InstrumentStatus.Ready)
            {
                ip = string.Empty;
                port = 0;
                mountPointList.Clear();
            }
            // Raised after the local state is updated, so subscribers that read Surveystate or the
            // capabilities see the new values.
            OnInstrumentStatusChanged?.Invoke(obj);
        }
        private void InstrumentMonitor_OnSurveyStateChanged(GnssSurveyState obj)
        {
            // Cached before raising, so Surveystate already matches what subscribers receive.
            this.surveyState = obj;
            SurveyStateChanged?.Invoke(obj);
        }
        private void instrumentMonitor_OnPowerStatusChanged(PowerStatus obj)
        {
            OnPowerStatusChanged?.Invoke(obj);
        }
        /// <summary>
        /// Four of the forwarding handlers are virtual so that a derived class can intercept them:
        /// satellites, reference station, log info and RTX initialization. The rest are private.
        /// </summary>
        protected virtual void InstrumentMonitor_OnSatellitesUpdate(IReadOnlyList<SatelliteDetails> obj)
        {
            OnSatellitesUpdate?.Invoke(obj);
        }
        protected virtual void InstrumentMonitor_OnReferenceStationUpdate(Definition.ReferenceStation obj)
        {
            OnReferenceStationUpdate?.Invoke(obj);
        }
        private void InstrumentMonitor_OnDatumRtcmParametersUpdate(DatumRtcmParameters obj)
        {
            OnDatumRtcmParametersUpdate?.Invoke(obj);
        }
        private void InstrumentMonitor_OnDatumRtcmGridResidualsUpdate(DatumRtcmGridResiduals obj)
        {
            OnDatumRtcmGridResidualsUpdate?.Invoke(obj);
        }
        protected virtual void InstrumentMonitor_OnLogInfoUpdate(StaticLogInfo obj)
        {
            OnLogInfoUpdate?.Invoke(obj);
        }
        protected virtual void InstrumentMonitor_OnRtxInitializationStateChanged(RtxInitializationState obj)
        {
            OnRtxInitializationStateChanged?.Invoke(obj);
        }
        private void instrumentMonitor_OnDownloadFileProgress(int obj)
        {
            OnDownloadFileProgress?.Invoke(obj);
        }
        #endregion

        #region IInstrumentManager
        /// <summary>
        /// The controller is asked to start the driver only from the default status or Unlicensed.
        /// Any later status gives OperationFailed, and a missing controller gives
        /// NotSupportedOperation.
        /// </summary>
        public async Task<ReturnCode> StartDriver(DriverCategory category, string appName, string appId)
        {
            if (instrumentController == null)
            {
                return ReturnCode.Error_Internal_NotSupportedOperation;
            }

            if (InstrumentStatus == default(InstrumentStatus) || InstrumentStatus == InstrumentStatus.Unlicensed)
            {
                return await instrumentController.StartDriver(category, appName, appId);
            }
            else
            {
                return ReturnCode.Error_Internal_OperationFailed;
            }

        }

        public void StopDriver()
        {
            if (instrumentController != null)
            {
                instrumentController.StopDriver();
            }
        }

        /// <summary>
        /// Refused with DuplicateOperation while already Connected or Ready. Otherwise the
        /// arguments are passed to the controller in its order, connect ID first and type second.
        /// </summary>
        public Task<ReturnCode> Connect(InstrumentConnectionType type, string connectID)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (InstrumentStatus == InstrumentStatus.Ready || InstrumentStatus == InstrumentStatus.Connected)
            {
                return Task.FromResult(ReturnCode.Error_Internal_DuplicateOperation);
            }

            if (InstrumentStatus != InstrumentStatus.Connected)
            {
                return instrumentController.Connect(connectID, type);
            }
            else
            {
                return Task.FromResult(ReturnCode.Error_Internal_OperationFailed);
            }
        }

        /// <summary>
        /// Only a Connected or Ready receiver is asked to disconnect. The mode defaults to
        /// KeepRunning, the same value Clear passes.
        /// </summary>
        public Task<ReturnCode> Disconnect(string disconenctMode = "KeepRunning")
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (InstrumentStatus == InstrumentStatus.Connected || InstrumentStatus == InstrumentStatus.Ready)
            {
                return instrumentController.Disconnect(disconenctMode);
            }
            else
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }
        }

        /// <summary>
        /// Forwarded with no status check, so it reaches the controller in any status.
        /// </summary>
        public Task<ReturnCode> CancelConnect()
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            return instrumentController.CancelConnect();
        }

        /// <summary>
        /// Every optional argument has a fixed default, such as -1, an empty string or a None
        /// value. All of them are passed to the controller unchanged, with no checking here.
        /// </summary>
        public Task<ReturnCode> StartRtk(string linkParamTypeStr, string corrDataSourceTypeStr,
            string apn = "", string pin = "", string user = "", string pwd = "",
            int radioChannelId = -1, int portExRadio = -1,
            BaudRate rate = BaudRate.Baudrate_NONE, CharSize bits = CharSize.Bits4, Parity parity = Parity.None, StopBits stopbits = StopBits.None,
            string ip = "", int port = -1, string userName = "", string password = "", string correctionFormatStr = "",
            string mountPoint = "", string bluetoothAddr = "",
            int baseStationIndex = -1, double basePointLat = -1, double basePointLon = -1, double basePointH = -1,
            string basePointName = "", string basePointCode = "")
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            // Expected state is connected
            if (InstrumentStatus == InstrumentStatus.Ready)
            {
                // Only the exact Ready status passes. A receiver that is Connected but not Ready
                // gets NotConnected.
                return instrumentController.StartRtk(linkParamTypeStr, corrDataSourceTypeStr,
                    apn, pin, user, pwd,
                    radioChannelId, portExRadio,
                    rate, bits, parity, stopbits,
                    ip, port, userName, password, correctionFormatStr,
                    mountPoint, bluetoothAddr,
                    baseStationIndex, basePointLat, basePointLon, basePointH,
                    basePointName, basePointCode);
            }
            else
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }
        }

        public Task<ReturnCode> StartRtx(string linkParamTypeStr, string corrDataSourceTypeStr,
            string referenceFrame, string referenceFrameEpoch, string tectonicPlate,
            string stream = "", string apn = "", string pin = "", string user = "", string pwd = "")
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            // Expected state is connected
            if (InstrumentStatus == InstrumentStatus.Ready)
            {
                // Same Ready-only rule as StartRtk. The reference frame, epoch and plate strings
                // go to the controller as given.
                return instrumentController.StartRtx(linkParamTypeStr, corrDataSourceTypeStr,
                    referenceFrame, referenceFrameEpoch, tectonicPlate,
                    stream, apn, pin, user, pwd);
            }
            else
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }
        }
        /// <summary>
        /// Unlike the start methods, this checks the controller's IsReady flag rather than
        /// comparing InstrumentStatus with Ready.
        /// </summary>
        public Task<ReturnCode> StopRTK()
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            // Expected state is connected
            if (IsReady)
            {
                return instrumentController.StopRTK();
            }
            else
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }
        }

        /// <summary>
        /// Both the no-controller case and the not-ready case give an empty list, so callers cannot
        /// tell either apart from a scan that found nothing.
        /// </summary>
        public Task<IEnumerable<IBluetoothDeviceDesc>> ScanReceiverByBluetooth()
        {
            if (instrumentController == null)
            {
                return Task.FromResult((IEnumerable<IBluetoothDeviceDesc>)new List<IBluetoothDeviceDesc>());
            }

            // Expected state is connected
            if (IsReady)
            {
                return instrumentController.ScanReceiverByBluetooth();
            }
            else
            {
                return Task.FromResult((IEnumerable<IBluetoothDeviceDesc>)new List<IBluetoothDeviceDesc>());
            }
        }

        /// <summary>
        /// No readiness check; only a missing controller stops the call.
        /// </summary>
        public Task<ReturnCode> DisconnectCorrectionSourceAsync(LinkParameterType linkParameterType)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            return instrumentController.DisconnectCorrectionSourceAsync(linkParameterType);
        }

        /// <summary>
        /// Does nothing without a controller, unlike the async form, which reports
        /// NotSupportedOperation.
        /// </summary>
        public void DisconnectCorrectionSource(LinkParameterType linkParameterType)
        {
            if (instrumentController != null)
            {
                instrumentController.DisconnectCorrectionSource(linkParameterType);
            }
        }

        /// <summary>
        /// Returns false with no controller, so InternalGnss and None both report no quick-start
        /// support.
        /// </summary>
        public bool IsSupportRtxQuickStart()
        {
            if (instrumentController == null)
            {
                return false;
            }

            return instrumentController.IsSupportRtxQuickStart();
        }

        /// <summary>
        /// This method and the quick-start cancel and complete methods after it check only that a
        /// controller exists, not readiness.
        /// </summary>
        public Task<ReturnCode> RtxQuickStartInitialize(double latitude, double longitude, double height)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            return instrumentController.RtxQuickStartInitialize(latitude, longitude, height);
        }

        public Task<ReturnCode> RtxQuickStartCancel()
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            return instrumentController.RtxQuickStartCancel();
        }

        public Task<ReturnCode> RtxQuickStartComplete()
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            return instrumentController.RtxQuickStartComplete();
        }

        /// <summary>
        /// This method and the six after it share one guard order. No controller gives
        /// NotSupportedOperation, then a false IsReady gives NotConnected, then the call is
        /// forwarded with its arguments unchanged.
        /// </summary>
        public Task<ReturnCode> StartStaticSurvey(SurveyType type, string name, string code, double interval, int duration, double antennaHeight, string measureMethod, string filePath, string fileName)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }

            return instrumentController.StartStaticSurvey(type, name, code, interval, duration, antennaHeight, measureMethod, filePath, fileName);
        }

        /// <summary>
        /// Begin and End take the same point details, and both pass them through as given.
        /// </summary>
        public Task<ReturnCode> BeginPointOccupation(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }

            return instrumentController.BeginPointOccupation(name, code, antennaHeight, measureMethod, filePath, fileName);
        }

        public Task<ReturnCode> EndPointOccupation(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }

            return instrumentController.EndPointOccupation(name, code, antennaHeight, measureMethod, filePath, fileName);
        }

        public Task<ReturnCode> StopStaticSurvey()
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }

            return instrumentController.StopStaticSurvey();
        }

        public Task<ReturnCode> StartStaticCheck()
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }

            return instrumentController.StartStaticCheck();
        }

        public Task<ReturnCode> ContinueStaticLogSession()
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }
            return instrumentController.ContinueStaticLogSession();
        }

        public Task<ReturnCode> DeleteAllFiles()
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }

            return instrumentController.DeleteAllFiles();
        }

        /// <summary>
        /// Gives an empty list, never null from this method itself, when there is no controller or
        /// it is not ready.
        /// </summary>
        public Task<IReadOnlyList<ReceiverFileInfo>> GetReceiverFileInfos()
        {
            if (instrumentController == null)
            {
                return Task.FromResult((IReadOnlyList<ReceiverFileInfo>)new List<ReceiverFileInfo>());
            }

            if (!IsReady)
            {
                return Task.FromResult((IReadOnlyList<ReceiverFileInfo>)new List<ReceiverFileInfo>());
            }

            return instrumentController.GetReceiverFileInfos();
        }

        /// <summary>
        /// In this method and the two after it, a receiver that is not ready gets
        /// NotSupportedOperation rather than NotConnected.
        /// </summary>
        public Task<ReturnCode> DownloadReceiverFile(string filename, string dest_path)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            return instrumentController.DownloadReceiverFile(filename, dest_path);
        }

        public Task<ReturnCode> CancelDownloadReceiverFile()
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            return instrumentController.CancelDownloadReceiverFile();
        }

        public Task<ReturnCode> DeleteFile(string filename)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            return instrumentController.DeleteFile(filename);
        }

        #endregion

        #region IGnssInstrumentManager
        /// <summary>
        /// With no controller, a placeholder status is built: no power source, a value of 0.0, two
        /// false flags, and the Unknown battery state passed as its name string.
        /// </summary>
        public PowerStatus PowerStatus
        {
            get
            {
                if (instrumentController == null)
                {
                    return new PowerStatus(PowerSourceType.None, 0.0, false, BatteryState.Unknown.ToString(), false);
                }

                return instrumentController.PowerStatus;
            }
        }

        /// <summary>
        /// Returns an empty GNSSRadio, not null, when there is no controller or IsReady is false.
        /// </summary>
        public Task<GNSSRadio> GetRadioParamters()
        {
            if (instrumentController == null || !IsReady)
            {
                return Task.FromResult(new GNSSRadio());
            }

            return instrumentController.GetRadioParamters();
        }

        /// <summary>
        /// This query and the four List methods below require InstrumentStatus to be exactly Ready,
        /// and they return null otherwise, so callers must check for null.
        /// </summary>
        public GNSSRadio GetInternalRadioSupportedItems(string protocol)
        {
            if (instrumentController == null || InstrumentStatus != InstrumentStatus.Ready)
            {
                return null;
            }

            return instrumentController.GetInternalRadioSupportedItems(protocol);
        }

        /// <summary>
        /// Every out parameter must be assigned on every path. That is why the early return fills
        /// them with an empty GNSSRadio and empty lists instead of returning null.
        /// </summary>
        public void GetInternalRadioRelatedParameters(string protocol, out GNSSRadio gnssRadio, out IEnumerable<int> supportedSpeedRates, out IEnumerable<double> supportedPowers, out IEnumerable<string> supportedSensitivities)
        {
            if (instrumentController == null || InstrumentStatus != InstrumentStatus.Ready)
            {
                gnssRadio = new GNSSRadio();
                supportedSpeedRates = new List<int>();
                supportedPowers = new List<double>();
                supportedSensitivities = new List<string>();

                return;
            }

            instrumentController.GetInternalRadioRelatedParameters(protocol, out gnssRadio, out supportedSpeedRates, out supportedPowers, out supportedSensitivities);
        }

        public IEnumerable<string> ListSupportedRadioModes()
        {
            if (instrumentController == null || InstrumentStatus != InstrumentStatus.Ready)
            {
                return null;
            }

            return instrumentController.ListSupportedRadioModes();
        }

        public IEnumerable<int> ListSupportedSpeedRates(string protocol)
        {
            if (instrumentController == null || InstrumentStatus != InstrumentStatus.Ready)
            {
                return null;
            }

            return instrumentController.ListSupportedSpeedRates(protocol);
        }

        public IEnumerable<double> ListSupportedOutputPowerModes(string protocol)
        {
            if (instrumentController == null || InstrumentStatus != InstrumentStatus.Ready)
            {
                return null;
            }

            return instrumentController.ListSupportedOutputPowerModes(protocol);
        }

        public IEnumerable<string> ListSupportedSensitivityModes(string protocol)
        {
            if (instrumentController == null || InstrumentStatus != InstrumentStatus.Ready)
            {
                return null;
            }

            return instrumentController.ListSupportedSensitivityModes(protocol);
        }

        /// <summary>
        /// Caches by host and port only. A second call with the same ip and port returns the stored
        /// names without asking the receiver, even if linkParamTypeStr or the credentials differ.
        /// For example, two calls for port 2101 fetch once, and a third call for 2102 clears the
        /// list and fetches again.
        /// </summary>
        public async Task<IReadOnlyList<string>> GetMountPoints(string linkParamTypeStr, string ip, int port, string apn="", string pin ="", string user="", string pwd="")
        {
            if (instrumentController != null && IsReady)
            {
                if (this.ip != ip || this.port != port || mountPointList.Count == 0)
                {
                    // The key is updated before the await. If the fetch fails, the list stays
                    // empty, and the Count == 0 test makes the next call try again.
                    this.ip = ip;
                    this.port = port;
                    mountPointList.Clear();

                    IReadOnlyList<string> list = await instrumentController.GetMountPoints(linkParamTypeStr, ip, port, apn, pin, user, pwd);
                    mountPointList.AddRange(list);
                }

                // Returns the cached list object itself. A later fetch or a status change that
                // clears it also changes what an earlier caller holds.
                return mountPointList;
            }
            // When there is no controller or it is not ready, a new empty list is returned and the
            // cache is left as it is.
            return new List<string>();
        }

        /// <summary>
        /// No readiness check; only a missing controller leads to the empty list.
        /// </summary>
        public IEnumerable<string> ListSupportedRTXDataStreams()
        {
            if (instrumentController == null)
            {
                return new List<string>();
            }

            return instrumentController.ListSupportedRTXDataStreams();
        }

        /// <summary>
        /// Unlike the list methods around it, this returns null rather than an empty sequence when
        /// there is no controller.
        /// </summary>
        public IEnumerable<Subscription> GetSubscriptions()
        {
            if (instrumentController == null)
            {
                return null;
            }

            return instrumentController.GetSubscriptions();
        }

        public List<string> GetSupportedCorrectionDataSourceType(string linkTypeStr)
        {
            if (instrumentController == null)
            {
                return new List<string>();
            }

            return instrumentController.GetSupportedCorrectionDataSourceType(linkTypeStr);
        }

        /// <summary>
        /// Null when there is no controller or IsReady is false.
        /// </summary>
        public RadioChannel GetCurrentRadioChannel()
        {
            if (instrumentController != null && IsReady)
            {
                return instrumentController.GetCurrentRadioChannel();
            }
            return null;
        }

        /// <summary>
        /// The capability comes in as an argument rather than from the cached field, and no
        /// readiness check is made.
        /// </summary>
        public List<RadioChannel> GetRadioChannel(GnssInstrumentCapability cap)
        {
            if (instrumentController == null)
            {
                return new List<RadioChannel>();
            }

            return instrumentController.GetRadioChannel(cap);
        }

        /// <summary>
        /// Same guard order as the static survey commands: NotSupportedOperation first, then
        /// NotConnected.
        /// </summary>
        public Task<ReturnCode> SetInternalRadioParameters(GNSSRadio gnssRadio)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }

            return instrumentController.SetInternalRadioParameters(gnssRadio);
        }

        /// <summary>
        /// A controller error code is returned as is. Otherwise success is judged by reading
        /// SatelliteTrackList back after the write. A faulted or cancelled task, or a read-back
        /// count of 0, gives OperationFailed.
        /// </summary>
        public Task<ReturnCode> SetSatelliteTrack(IReadOnlyList<SatelliteTrack> trackList)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (IsReady)
            {
                // Reading SatelliteTrackList inside the continuation waits synchronously on the
                // controller's GetSatelliteTrack task. A successful write is therefore followed by
                // a blocking read before the returned task completes.
                return instrumentController.SetSatelliteTrack(trackList).ContinueWith(t =>
                {
                    if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                    {
                        if (!t.Result.IsSuccess())
                        {
                            return t.Result;
                        }
                        // Only the number of tracks read back is checked. One or more entries
                        // counts as Ok and an empty list as a failure; the entries are not
                        // compared with trackList.
                        return SatelliteTrackList.Count > 0 ? ReturnCode.Ok : ReturnCode.Error_Internal_OperationFailed;
                    }
                    else
                    {
                        return ReturnCode.Error_Internal_OperationFailed;
                    }
                });
            }

            // Reached when IsReady is false.
            return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
        }

        public Task<ReturnCode> SetSatelliteMinElevation(double minElevation)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            // As with SetSatelliteTrack, a controller error code is returned as is; otherwise the
            // outcome comes from reading the value back.
            if (IsReady)
            {
                return instrumentController.SetSatelliteMinElevation(minElevation).ContinueWith(t =>
                {
                    if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                    {
                        if (!t.Result.IsSuccess())
                        {
                            return t.Result;
                        }
                        // MinElevation gives NaN when no controller is present, and NaN >= 0.0 is
                        // false, so that case fails. For example, a read-back of 5.0 gives Ok and
                        // -1.0 gives OperationFailed.
                        return MinElevation >= 0.0 ? ReturnCode.Ok : ReturnCode.Error_Internal_OperationFailed;
                    }
                    else
                    {
                        return ReturnCode.Error_Internal_OperationFailed;
                    }
                });
            }

            return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
        }

        /// <summary>
        /// Same two guards as the static survey commands. The enble flag is passed through as
        /// given.
        /// </summary>
        public Task<ReturnCode> SetSatellite(IReadOnlyList<Satellite> SatelliteList, bool enble)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }
            return instrumentController.SetSatellite(SatelliteList, enble);
        }

        public Task<ReturnCode> SetDeviceAntennaHeight(double antennaHeight, string measureMethod)
        {
            if (instrumentController == null)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotSupportedOperation);
            }

            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.Error_Internal_NotConnected);
            }

            return instrumentController.SetDeviceAntennaHeight(antennaHeight, measureMethod);
        }

        /// <summary>
        /// There is no separate controller null check. IsReady is false when the controller is
        /// null, so that case returns false before the controller is touched.
        /// </summary>
        public bool SetAntenna(int id, string serialNumber)
        {
            if (!IsReady)
            {
                return false;
            }

            return instrumentController.SetAntenna(id, serialNumber);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set only by SwitchTo and the two Create methods. It names the active source even when no
        /// controller exists, as for InternalGnss.
        /// </summary>
        public PositionInstrumentType InstrumentType { get; private set; }
        /// <summary>
        /// Read from the controller each time. With no controller, including internal GNSS mode, it
        /// is Disconnected.
        /// </summary>
        public InstrumentStatus InstrumentStatus
        {
            get
            {
                if (instrumentController == null)
                {
                    return InstrumentStatus.Disconnected;
                }

                return instrumentController.InstrumentStatus;
            }
        }
        /// <summary>
        /// Cached value kept up to date by the event handlers, not read from the controller.
        /// </summary>
        public GnssSurveyState Surveystate
        {
            get
            {
                return this.surveyState;
            }
        }
        /// <summary>
        /// A new empty InstrumentProperty is built on each read while there is no controller.
        /// </summary>
        public InstrumentProperty InstrumentProperties
        {
            get
            {
                if (instrumentController == null)
                {
                    return new InstrumentProperty();
                }

                return instrumentController.InstrumentProperties;
            }
        }
        public InstrumentCapability InstrumentCapabilities
        {
            get { return instrumentCapability; }
        }
        public GnssInstrumentCapability GnssInstrumentCapabilities
        {
            get { return gnssInstrumentCapability; }
        }
        /// <summary>
        /// NaN stands for no controller, and SetSatelliteMinElevation depends on that to fail its
        /// read-back.
        /// </summary>
        public double MinElevation
        {
            get
            {
                if (instrumentController == null)
                {
                    return double.NaN;
                }

                return instrumentController.GetSatelliteMinElevation();
            }
        }
        /// <summary>
        /// Waits on the controller's GetSatelliteTrack task through Result, then casts the outcome.
        /// The run-time result must be a List&lt;SatelliteTrack&gt; for the cast to succeed.
        /// </summary>
        public List<SatelliteTrack> SatelliteTrackList
        {
            get
            {
                if(instrumentController == null)
                {
                    return new List<SatelliteTrack>();
                }

                return (List<SatelliteTrack>)instrumentController.GetSatelliteTrack().Result;
            }
        }
        /// <summary>
        /// Same cast as SatelliteTrackList, but GetMeasureMethod is read synchronously, and the
        /// result must be a List&lt;string&gt; at run time.
        /// </summary>
        public List<string> MeasurementMethod
        {
            get
            {
                if (instrumentController == null)
                {
                    return new List<string>();
                }

                return (List<string>)instrumentController.GetMeasureMethod();
            }
        }

        /// <summary>
        /// The setter rejects blank values and creates the folder before storing the path. If
        /// DirCreate throws, the old path stays in place.
        /// </summary>
        public string DownloadDirectory
        {
            get
            {
                return this.downloadDirectory;
            }
            set
            {
                Requires.NotNullOrWhiteSpace(value, "DownloadDirectory");
                fileSystem.DirCreate(value);
                this.downloadDirectory = value;
            }
        }

        /// <summary>
        /// The controller's own readiness flag, used by most command guards. StartRtk, StartRtx and
        /// several radio queries compare InstrumentStatus with Ready instead.
        /// </summary>
        public bool IsReady
        {
            get
            {
                if (instrumentController == null)
                {
                    return false;
                }

                return this.instrumentController.IsReady;
            }
        }

        /// <summary>
        /// False with no controller; otherwise it reports whatever the controller reports.
        /// </summary>
        public bool IsContinueFastStatic
        {
            get
            {
                if (instrumentController == null)
                {
                    return false;
                }

                return this.instrumentController.IsContinueFastStatic;
            }
        }

        #endregion
    }
}
