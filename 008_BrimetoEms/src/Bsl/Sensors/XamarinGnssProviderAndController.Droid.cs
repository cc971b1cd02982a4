/*
 * Adapts a GNSS sensor driver to the application's position-provider, instrument-controller and
 * instrument-monitor interfaces as one shared composed instance. StartDriver loads a driver
 * manager on a background task. The sensor is created when the manager raises NewDriver. Connect
 * then obtains a communicator through a Bluetooth or onboard serial provider and hands the
 * connection parameters to ConnectSensorHandler. Once connected, InitAfterConnected subscribes to
 * the sensor's power, RTK survey and satellite events and starts positioning. Status changes go
 * through ChangeInstrumentStatus and ChangePositionStatus, which publish only when the value
 * actually changes. StopDriver disconnects and removes the sensor.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using System.Net.NetworkInformation;

using Android.App;
using Android.Runtime;

using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Units;

using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.TotalStation;
using Brimeto.Ssi.TotalStation.Interfaces;
using Brimeto.Ssi.DriverManagement;
using Brimeto.Ssi.Core.Portable;
using Brimeto.Ssi.Core;
using Brimeto.Ssi.DriverCommon.Core.Android;
using Brimeto.Ssi.Interfaces.Gnss.Survey;
using Brimeto.Ssi.Interfaces.Gnss.DataLog;
using Brimeto.Ssi.Interfaces.Power;
using Brimeto.Ssi.Interfaces.Gnss.ReceiverFiles;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.GNSS.Receiver;

using Brimeto.Ems.Bsl.Sensors.Tpsdk;
using BatteryState = Brimeto.Ssi.Interfaces.Power.BatteryState;





namespace Brimeto.Ems.Bsl.Sensors
{
    [Export(typeof(IGnssPositionProvider))]
    [Export(typeof(IGnssInstrumentController))]
    [Export(typeof(IGnssInstrumentMonitor))]
    [ExportMetadata("Monitor", PositionMonitorType.SSi)]
    [ExportMetadata("Provider", PositionProviderType.SSi)]
    [ExportMetadata("Instrument", PositionInstrumentType.SSi)]
    [Code(Developers.Yang)]
    [Shared]
    internal partial class XamarinGnssProviderAndController : DisposableObject, IGnssPositionProvider, IGnssInstrumentController, IGnssInstrumentMonitor
    {
        /// <summary>
        /// Report interval handed to ReportInterval by the parameterless constructor.
        /// </summary>
        private const int kDefaultInterval = 1000;

        /// <summary>
        /// Published by ChangePositionStatus through ProtectedEventHandlerHelper, and only when the
        /// status really differs from the current one.
        /// </summary>
        public event ProtectedEventHandler<PositionProviderStatus> OnPositionStatusChanged;

        public event ProtectedEventHandler<IGnssPositionReading> OnPositionChanged;

        /// <summary>
        /// Besides real power updates, this also receives a placeholder status with source None and
        /// level 0 each time the instrument status becomes NotConnected.
        /// </summary>
        public event Action<PowerStatus> OnPowerStatusChanged;

        public event Action<InstrumentStatus> OnInstrumentStatusChanged;

        /// <summary>
        /// Receives an empty list whenever the instrument status becomes NotConnected, and
        /// converted satellites only for updates that contain at least one satellite.
        /// </summary>
        public event Action<IReadOnlyList<SatelliteDetails>> OnSatellitesUpdate;

        public event Action<ReferenceStation> OnReferenceStationUpdate;

        public event Action<DatumRtcmParameters> OnDatumRtcmParametersUpdate;

        public event Action<DatumRtcmGridResiduals> OnDatumRtcmGridResidualsUpdate;

        /// <summary>
        /// Raised by ChangeSurveyState only when the mapped survey state changes.
        /// </summary>
        public event Action<GnssSurveyState> OnSurveyStateChanged;

        public event Action<StaticLogInfo> OnLogInfoUpdate;

        public event Action<int> OnDownloadFileProgress;

        public event Action<RtxInitializationState> OnRtxInitializationStateChanged;

        /// <summary>
        /// The System.Composition exports use this parameterless constructor; [Shared] makes the
        /// container hand out one instance for all three exported interfaces.
        /// </summary>
        public XamarinGnssProviderAndController() : this(kDefaultInterval)
        { }

        private object lockDisconnect = new object();
		private object lockCancelConnect = new object();
		/// <summary>
		/// Guards the check-and-set of positionStarting in IsPositionStarting so two callers cannot
		/// both begin starting positions.
		/// </summary>
		private object lockStartingPosition = new object();
        private object lockStoppingPosition = new object();

        public XamarinGnssProviderAndController(int setTime)
        {
            // LatestValue starts as a placeholder reading stamped with the construction time and a
            // false flag, so readers never see null before the first fix.
            ReportInterval = setTime;
            InstrumentStatus = InstrumentStatus.NotLoaded;
            LatestValue = new GnssPositionReading(DateTime.Now, DateTime.Now, false);
            positionStarted = false;
            isDriverStart = false;
            // The Android container instance must exist before CommunicatorContainer.Instance is
            // read on the next two lines. The two providers created there are then reused for
            // every later connection.
            CommunicatorContainerDroid.CreateInstance();
            communicatorProviderBluetooth = CommunicatorContainer.Instance.CreateCommunicatorProvider(ConnectionType.Bluetooth);
            communicatorProviderSerialPortOnboard = CommunicatorContainer.Instance.CreateCommunicatorProvider(ConnectionType.SerialPortOnboard);
        }

        protected override void ReleaseUnmanagedResources()
        {
        }

        protected override void ReleaseManagedResources()
        {
            // Both references exist only after the NewDriver handler in StartDriver has run, so
            // disposal before a driver loads does nothing.
            if (driverManager != null && sensor != null)
            {
                StopDriver();
            }
        }

        /// <summary>
        /// The returned task is completed by whichever event happens first: a load exception, a
        /// LicenseException, or NewDriver. TrySetResult ignores every later outcome. isDriverStart
        /// becomes true only inside the NewDriver handler, so a second call made before that
        /// handler runs is not rejected by the check below.
        /// </summary>
        public Task<ReturnCode> StartDriver(DriverCategory category, string appName, string appId)
        {
            if (isDriverStart)
            {
                return Task.FromResult(ReturnCode.DriverAlreadyStarted);
            }
            TaskCompletionSource<ReturnCode> tcs_load_driver = new TaskCompletionSource<ReturnCode>();
            Log.Logger<XamarinGnssProviderAndController>(this).Info("TPSDK driver type:" + category.ToString());
            Task.Run(() =>
            { 
                // The native library directory is set before any DriverManager is built in this
                // run.
                NativeDependencyLoader.Instance.LibDir = Application.Context.ApplicationInfo.NativeLibraryDir;
				try
				{
                    switch (category)
                    {
                        // McpRG uses the built-in developer ISV details, while SP80 and McpRS use
                        // the caller's appName and appId. McpRG and McpRS register the same driver
                        // assembly.
                        case DriverCategory.McpRG:
                            driverManager = new DriverManager(LicensingMode.AdminPc, IsvDetails.Developer, Application.Context);
                            driverManager.RegisterDriverAssembly(Assembly.Load("Brimeto.Ssi.Driver.CarpoBased.Driver.RSeries.Android"));
                            break;
                        case DriverCategory.SP80:
                            driverManager = new DriverManager(LicensingMode.AdminPc, new IsvDetails(appName, appId), Application.Context);
                            driverManager.RegisterDriverAssembly(Assembly.Load("Brimeto.Ssi.Driver.CarpoBased.Driver.SP80.Android"));
                            break;
                        case DriverCategory.McpRS:
                            driverManager = new DriverManager(LicensingMode.AdminPc, new IsvDetails(appName, appId), Application.Context);
                            driverManager.RegisterDriverAssembly(Assembly.Load("Brimeto.Ssi.Driver.CarpoBased.Driver.RSeries.Android"));
                            break;
                    }
                } catch (Exception e)
				{
                    Log.Logger<XamarinGnssProviderAndController>(this).Error("Load assembly failed" + e.Message);
                    // A message that mentions the license service marks the instrument
                    // SensorUnavailable, so a later StopDriver takes its short path without
                    // touching a sensor.
                    if (e.Message.IndexOf("license service") != -1)
                    {
                        ChangeInstrumentStatus(InstrumentStatus.SensorUnavailable);
                    }
                    tcs_load_driver.TrySetResult(ReturnCode.InstrumentDriverLoadFailed);
                }                                                            
                // A license failure raised later still switches the status to SensorUnavailable;
                // if the load task has already completed, the TrySetResult here has no effect.
                driverManager.LicenseException += (o, e) => {
                    ChangeInstrumentStatus(InstrumentStatus.SensorUnavailable);
                    tcs_load_driver.TrySetResult(ReturnCode.InstrumentDriverLoadFailed);
                };
				try
				{
                    // This handler is where the driver and sensor fields are first set. It
                    // subscribes to connection-state changes, marks the driver started, moves the
                    // status to NotConnected and completes the load as OK.
                    driverManager.NewDriver += (object sender, NewDriverEventArgs args) =>
                    {
                        driver = args.Driver;
                        sensor = driver.CreateSensor();
                        sensor.ConnectionStateChanged += OnSensorConnectionStateChanged;
                        isDriverStart = true;
                        ChangeInstrumentStatus(InstrumentStatus.NotConnected);
                        tcs_load_driver.TrySetResult(ReturnCode.InstrumentDriverLoadOK);
                    };
                }
				catch (Exception e)
				{
                    Log.Logger<XamarinGnssProviderAndController>(this).Error("New driver" + e.Message);
                    tcs_load_driver.TrySetResult(ReturnCode.InstrumentDriverLoadFailed);
                }              
            });

            // The caller waits on the completion source, not on the Task.Run above, so the result
            // arrives when one of the handlers fires.
            return tcs_load_driver.Task;
        }

        public void StopDriver()
        {
            if(!isDriverStart)
            {
                return;
            }
            // The flag is cleared first, so repeated or concurrent StopDriver calls after this
            // point return at the check above.
            isDriverStart = false;
            if(InstrumentStatus == InstrumentStatus.NotLoaded)
            {
                return;
            }
            // The sensor is unavailable, so only the statuses are reset; there is no disconnect
            // and no sensor removal.
            if(InstrumentStatus == InstrumentStatus.SensorUnavailable)
            {
                ChangePositionStatus(PositionProviderStatus.NotEnabled);
                ChangeInstrumentStatus(InstrumentStatus.NotLoaded);
                return;
            }
            // The mode goes in as the enum name because Disconnect parses it back. ContinueWith
            // with default options runs whether Disconnect succeeded, faulted or returned
            // InstrumentDriverNotLoad. Wait blocks the caller until the sensor has been removed.
            Disconnect(DisconnectMode.DriverLoadRelease.ToString()).ContinueWith(t =>
            {
                ChangePositionStatus(PositionProviderStatus.NotEnabled);
                // Passing through NotConnected before NotLoaded makes ChangeInstrumentStatus send
                // the placeholder power status and empty satellite list first.
                ChangeInstrumentStatus(InstrumentStatus.NotConnected);
                sensor.ConnectionStateChanged -= OnSensorConnectionStateChanged;
                driver.RemoveSensor(sensor);
                sensor = null;
                ChangeInstrumentStatus(InstrumentStatus.NotLoaded);
                Log.Logger<XamarinGnssProviderAndController>(this).Info("Driver removed sensor");
            }).Wait();
        }

        private void ChangePositionStatus(PositionProviderStatus status)
        {
            if (Status != status)
            {
                Log.Logger<XamarinGnssProviderAndController>(this).Info("PositionSourceStatus changed to: " + status.ToString());
                Status = status;
                ProtectedEventHandlerHelper.Publish(OnPositionStatusChanged, Status);
            }
        }

        /// <summary>
        /// Maps sensor connection states onto instrument and position statuses; any state not
        /// listed is ignored.
        /// </summary>
        private void OnSensorConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            switch (e.ConnectionState)
            {
                case ConnectionState.Unavailable:
                    ChangeInstrumentStatus(InstrumentStatus.Error);
                    break;
                case ConnectionState.Disconnected:
                    // A dropped link releases the sensor connection first, then resets both
                    // statuses, which also pushes the NotConnected placeholder power and satellite
                    // data.
                    DisconnectSensor(DisconnectMode.DriverLoadRelease);
                    ChangeInstrumentStatus(InstrumentStatus.NotConnected);
                    ChangePositionStatus(PositionProviderStatus.NotEnabled);
                    break;
                case ConnectionState.Available:
                    ChangeInstrumentStatus(InstrumentStatus.NotConnected);
                    break;
                default:
                    break;
            }            
        }
        
        private void ChangeInstrumentStatus(InstrumentStatus status)
        {
            if (InstrumentStatus != status)
            {
                Log.Logger<XamarinGnssProviderAndController>(this).Info("InstrumentStatus changed to: " + status.ToString());

                InstrumentStatus = status;
                OnInstrumentStatusChanged?.Invoke(InstrumentStatus);

                // On entering NotConnected, listeners receive a zero-level power status with
                // source None and an empty satellite list, which replace whatever the connected
                // sensor last reported.
                if (status == InstrumentStatus.NotConnected)
                {
                    OnPowerStatusChanged?.Invoke(new PowerStatus(PowerSourceType.None, 0, false, BatteryState.Charged.ToString(), false));
                    OnSatellitesUpdate?.Invoke(new List<SatelliteDetails>());
                }
            }
        }

        /// <summary>
        /// Each optional sensor interface is wired up only when GetInterface returns a non-null
        /// value, so a receiver without RTK or satellite support still connects. Satellite
        /// streaming starts before Start begins positioning.
        /// </summary>
        private void InitAfterConnected()
        {
            ISsiPower ssiPower = sensor.GetInterface<ISsiPower>();
            if (ssiPower != null)
            {
                ssiPower.CurrentPowerSourceChanged += SsiPower_CurrentPowerSourceChanged;
            }
            ISsiRtkSurvey ssiRtkSurvey = sensor.GetInterface<ISsiRtkSurvey>();
            if (ssiRtkSurvey != null)
            {
                ssiRtkSurvey.SurveyStateChanged += OnSensorSurveyStateChanged;
                ssiRtkSurvey.ReferenceStationUpdated += ssiRtkSurvey_ReferenceStationUpdated;
                ssiRtkSurvey.DatumRTCMParametersUpdate += SsiRtkSurvey_DatumRTCMParametersUpdate;
                ssiRtkSurvey.DatumRTCMGridResidualsUpdate += SsiRtkSurvey_DatumRTCMGridResidualsUpdate;
            }
            ISsiSatellites ssiSatellites = sensor.GetInterface<ISsiSatellites>();
            if (ssiSatellites != null)
            {
                ssiSatellites.SatellitesUpdate += ssiSatellites_SatellitesUpdate;
                ssiSatellites.StartSatelliteStreaming();
            }
            Start();
        }

        private void SsiPower_CurrentPowerSourceChanged(object sender, PowerSourceEventArgs e)
        {
            // Power changes are forwarded only while IsReady holds.
            if(IsReady)
            {
                OnPowerStatusChanged?.Invoke(GetPowerStatus(e.PowerSource));
            }
        }

        /// <summary>
        /// Matches the SDK survey state by its enum name, ignoring case, so for example Running
        /// maps to GnssSurveyState.Running. A name not listed leaves SurveyState unchanged and
        /// raises nothing.
        /// </summary>
        private void OnSensorSurveyStateChanged(object sender, SurveyStateChangedEventArgs e)
        {
            string currentSurveyState = e.SurveyState.ToString();

            if (currentSurveyState.Equals("Running", StringComparison.CurrentCultureIgnoreCase))
            {
                ChangeSurveyState(GnssSurveyState.Running);
            }
            else if (currentSurveyState.Equals("Starting", StringComparison.CurrentCultureIgnoreCase))
            {
                ChangeSurveyState(GnssSurveyState.Starting);
            }
            else if (currentSurveyState.Equals("NotRunning", StringComparison.CurrentCultureIgnoreCase))
            {
                ChangeSurveyState(GnssSurveyState.NotRunning);
            }
            else if (currentSurveyState.Equals("Ending", StringComparison.CurrentCultureIgnoreCase))
            {
                ChangeSurveyState(GnssSurveyState.Ending);
            }
            else if (currentSurveyState.Equals("LinkDown", StringComparison.CurrentCultureIgnoreCase))
            {
                ChangeSurveyState(GnssSurveyState.LinkDown);
            }
        }

        private void ChangeSurveyState(GnssSurveyState state)
        {
            if (SurveyState != state)
            {
                SurveyState = state;
                OnSurveyStateChanged?.Invoke(SurveyState);
            }
        }
        
        /// <summary>
        /// Copies each satellite into a SatelliteDetails. Elevation and azimuth are converted from
        /// radians to degrees, so an elevation of π/2 becomes 90. The raw list is kept in the
        /// satellites field.
        /// </summary>
        private void ssiSatellites_SatellitesUpdate(object sender, SatelliteUpdateEventArgs e)
        {
            List<SatelliteDetails> satelliteDetailsList = new List<SatelliteDetails>();
            satellites = (List<ISatellite>)e.SatelliteContainer.Satellites;
            foreach (ISatellite satellite in e.SatelliteContainer.Satellites)
            {
                SatelliteDetails satelliteDetail = new SatelliteDetails();
                satelliteDetail.Number = satellite.Number;
                satelliteDetail.Type = satellite.SatelliteType.ToString();
                satelliteDetail.Elevation = Radian.ToDegree(satellite.Elevation);
                satelliteDetail.Azimuth = Radian.ToDegree(satellite.Azimuth);
                satelliteDetail.SNR1 = satellite.SNR1;
                satelliteDetail.SNR2 = satellite.SNR2;
                satelliteDetail.SNR2C = satellite.SNR2C;
                satelliteDetail.SNR5 = satellite.SNR5;
                satelliteDetail.Used = satellite.Used;
                satelliteDetail.Enable = satellite.Enabled;
                satelliteDetailsList.Add(satelliteDetail);
            }
            // An empty update is not published, so subscribers keep the previous list; empty lists
            // come only from the NotConnected transition.
            if (satelliteDetailsList.Count > 0)
            {
                OnSatellitesUpdate?.Invoke(satelliteDetailsList);
            }
        }

        // communicator provider
        private ICommunicatorProvider communicatorProviderBluetooth = null;
        /// <summary>
        /// Each ConnectSensor call replaces CommunicatorReady with =, so only the callback from the
        /// most recent connect attempt runs.
        /// </summary>
        private ICommunicatorProvider communicatorProviderSerialPortOnboard = null;

        public Task<ReturnCode> Connect(string instrumentId, InstrumentConnectionType connectionType)
        {
            if(!isDriverStart)
            {
                return Task.FromResult(ReturnCode.InstrumentDriverNotLoad);
            }
            return ConnectSensor(instrumentId, connectionType);
        }

        /// <summary>
        /// The returned task is completed only through ConnectSensorHandler, called from the
        /// provider's CommunicatorReady callback after IntializeCommunicator. For a connection type
        /// other than Bluetooth or onboard, no callback is registered, so nothing in this method
        /// completes the task.
        /// </summary>
        private Task<ReturnCode> ConnectSensor(string instrumentId, InstrumentConnectionType connectionType)
        {
            TaskCompletionSource<ReturnCode> connSensorTask = new TaskCompletionSource<ReturnCode>();
            List<IConnectionParameter> parameters = new List<IConnectionParameter>();
            if (connectionType == InstrumentConnectionType.BluetoothConnection)
            {
                communicatorProviderBluetooth.CommunicatorReady = (object sender, CommunicatorArgs e) =>
                {
                    // setup the connection parameters
                    IConnectionParameterExternalSettings bluetoothParameters = (IConnectionParameterExternalSettings)sensor.CreateConnectionParameter(ConnectionParameterType.ExternalBluetoothSettings);
                    // The communicator delivered by the provider is attached to the sensor's
                    // external-settings parameter before connecting.
                    bluetoothParameters.Communicator = e.Communicator;
                    parameters.Add(bluetoothParameters);
                    // once we have our parameters we can try to connect
                    ConnectSensorHandler(connSensorTask, parameters, ConnectionType.Bluetooth);
                };
                communicatorProviderBluetooth.IntializeCommunicator(instrumentId);

            }
            else if (connectionType == InstrumentConnectionType.OnboardConnection)
            {
                communicatorProviderSerialPortOnboard.CommunicatorReady = (object sender, CommunicatorArgs e) =>
                {
                    // setup the connection parameters
                    IConnectionParameterExternalSettings serialPortParameters = (IConnectionParameterExternalSettings)sensor.CreateConnectionParameter(ConnectionParameterType.ExternalSerialSettings);
                    serialPortParameters.Communicator = e.Communicator;
                    parameters.Add(serialPortParameters);
                    // once we have our parameters we can try to connect
                    ConnectSensorHandler(connSensorTask, parameters, ConnectionType.SerialPortOnboard);
                };
                communicatorProviderSerialPortOnboard.IntializeCommunicator(instrumentId);
            }
            return connSensorTask.Task;
        }

        /// <summary>
        /// Returns InstrumentDriverNotLoad when not IsReady. Otherwise the mode string is parsed
        /// ignoring case, so "driverloadrelease" selects DriverLoadRelease. Enum.TryParse writes
        /// default(DisconnectMode) when parsing fails, replacing the initial value. The thread-pool
        /// task blocks on DisconnectSensor's result.
        /// </summary>
        public Task<ReturnCode> Disconnect(string disconnectMode)
        {
            return Task.Run(() =>
            {
                if(IsReady)
                {
                    DisconnectMode mode = DisconnectMode.DriverLoadRelease;
                    Enum.TryParse(disconnectMode, true, out mode);
                    return DisconnectSensor(mode).Result;
                }
                return ReturnCode.InstrumentDriverNotLoad;
            });
        }

        /// <summary>
        /// Removes the power and satellite handlers and stops satellite streaming. Any exception is
        /// logged and swallowed so the disconnect can carry on.
        /// </summary>
        private void DestroyEventBeforeDisconnected()
        {
            try
            {
                ISsiPower ssiPower = sensor.GetInterface<ISsiPower>();
                if (ssiPower != null)
                {
                    ssiPower.CurrentPowerSourceChanged -= SsiPower_CurrentPowerSourceChanged;
                }
                ISsiSatellites ssiSatellites = sensor.GetInterface<ISsiSatellites>();
                if (ssiSatellites != null)
                {
                    ssiSatellites.SatellitesUpdate -= ssiSatellites_SatellitesUpdate;
                    ssiSatellites.StopSatelliteStreaming();
                }
            }
			catch (Exception e)
			{
                Log.Logger<XamarinGnssProviderAndController>(this).Error("DestroyEventBeforeDisconnected failed: {0}", e.ToString());
            }
        }

        /// <summary>
        /// Detaches the log-info handler and drops the session; it does nothing when no session is
        /// held.
        /// </summary>
        private void ClearSurveyLogSessionHoster()
        {
            if (surveyLogSession != null)
            {
                surveyLogSession.LogInfoUpdate -= SurveyLogSession_LogInfoUpdate;
                surveyLogSession = null;
            }
        }

        /// <summary>
        /// Detaches the import-progress handler and drops the receiver-files reference; it does
        /// nothing when none is held.
        /// </summary>
        private void ClearReceiverFilesHoster()
        {
            if (receiverFilesHoster != null)
            {
                receiverFilesHoster.FileImportProgress -= receiverFilesHoster_FileImportProgress;
                receiverFilesHoster = null;
            }
        }

        /// <summary>
        /// Always returns true. StartPositionHandler runs only while positionStarted is false, so
        /// calling Start after positions are running changes nothing.
        /// </summary>
        public bool Start()
        {
            if(!positionStarted)
            {
                StartPositionHandler();
            }
            return true;
        }

        /// <summary>
        /// Set in the NewDriver handler and cleared in the StopDriver continuation once the driver
        /// has removed it.
        /// </summary>
        private ISensor sensor;
        private IDriver driver;
        private DriverManager driverManager;
        private ISurveyLogSession surveyLogSession;
        private StaticLogInfo logInfo;
        private ISsiReceiverFiles receiverFilesHoster;
        /// <summary>
        /// Last raw satellite list received from the sensor's satellite update.
        /// </summary>
        private List<ISatellite> satellites;

        /// <summary>
        /// True from the NewDriver event until the start of StopDriver; Connect refuses to run
        /// while it is false.
        /// </summary>
        private bool isDriverStart;
        private bool positionStarted;
        private bool positionStarting;
        private bool positionStopping;

        /// <summary>
        /// Atomic test-and-set. The first caller gets false, sets positionStarting and owns the
        /// start. Every later caller gets true for as long as positionStarting stays set.
        /// </summary>
        private bool IsPositionStarting()
        {
            lock (lockStartingPosition)
            {
                if (positionStarting)
                {
                    return true;
                }
                else
                {
                    positionStarting = true;
                    return false;
                }
            }
        }
    }
}
