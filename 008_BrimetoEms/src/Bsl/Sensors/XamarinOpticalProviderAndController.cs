/*
 * Adapts a sensor from a driver manager to the application's optical instrument controller and
 * monitor interfaces, and is exported through System.Composition as one shared instance.
 * StartDriver loads a driver assembly on a background task, and its task completes when the
 * manager raises NewDriver, which creates the sensor. Connect then prepares a Bluetooth or serial
 * communicator and hands the resulting connection parameter on to ConnectSensorHandler.
 * Connection-state callbacks pass through ChangeInstrumentStatus, which records InstrumentStatus
 * and raises the status, power and target events. Most operations check IsReady, fetch a typed
 * interface from the shared sensor field and either call it directly or wrap its Begin/End pair
 * with Task.Factory.FromAsync. Failures are turned into OTHER_FAILURE, NaN, -1, null or an empty
 * list rather than thrown, and StopDriver undoes the setup in reverse.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Bsl.Sensors.Tpsdk;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Core.Portable;
using Brimeto.Ssi.DriverCommon.Core.Android;
using Brimeto.Ssi.DriverManagement;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Corrections;
using Brimeto.Ssi.Interfaces.Joystick;
using Brimeto.Ssi.Interfaces.Power;
using Brimeto.Ssi.Interfaces.SensorProperties;
using Brimeto.Ssi.Interfaces.Servo;
using Brimeto.Ssi.Interfaces.Subscriptions;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Search;
using Brimeto.Ssi.Interfaces.TotalStation.TargetAiming;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;
using Brimeto.Ssi.Interfaces.Tilt;
using Brimeto.Ems.Units;
using Brimeto.Ssi.Interfaces.Gnss.SensorProperties;
using BatteryState = Brimeto.Ssi.Interfaces.Power.BatteryState;
using MeasurementMode = Brimeto.Ssi.Interfaces.TotalStation.Observations.MeasurementMode;
using MeasurementType = Brimeto.Ssi.Interfaces.TotalStation.Observations.MeasurementType;


namespace Brimeto.Ems.Bsl.Sensors
{
    [Code(Developers.Velnefen)]

    [Shared]
    [Export(typeof(IOpticalInstrumentController))]
    [Export(typeof(IOpticalInstrumentMonitor))]
    [ExportMetadata(nameof(IPositionMonitor.Monitor), PositionMonitorType.XamarinOptical)]
    [ExportMetadata(nameof(IPositionReadingProvider.Instrument), PositionInstrumentType.XamarinOptical)]
    partial class XamarinOpticalProviderAndController : DisposableObject, IOpticalInstrumentController, IOpticalInstrumentMonitor
    {
        /// <summary>
        /// Raised in three places: by ChangeInstrumentStatus with a zeroed placeholder on every
        /// transition to Disconnected, by SsiPower_CurrentPowerSourceChanged while IsReady, and by
        /// the PowerStatus getter each time it reads successfully.
        /// </summary>
        public event Action<PowerStatus> OnPowerStatusChanged;

        /// <summary>
        /// Carries the library's TargetChangedEventArgs typed as object. On a transition to
        /// Disconnected it is raised with an args object whose target is null, so handlers must
        /// accept an empty target.
        /// </summary>
        public event Action<object> OnTargetChanged;
        public InstrumentCapability InstrumentCapabilities { get; private set; }

        /// <summary>
        /// Raised only from ChangeInstrumentStatus, and only when the status really changes.
        /// Setting the same status twice produces no event.
        /// </summary>
        public event Action<InstrumentStatus> OnInstrumentStatusChanged;
        /// <summary>
        /// Forwards the Angles value from the idle-angles interface. It fires only between
        /// StartStreamingIdleAngle and StopStreamingIdleAngle.
        /// </summary>
        public event Action<object> OnIdleAnglesChanged;
        /// <summary>
        /// Fed by one handler that both idle-angle streaming and tilt streaming subscribe. A
        /// listener cannot tell from the payload alone which stream changed state.
        /// </summary>
        public event Action<object> OnStreamingStateChanged;
        /// <summary>
        /// Receives the Tilt value of the tilt interface's TiltChanged event while tilt streaming
        /// is subscribed.
        /// </summary>
        public event Action<object> OnTileChanged;
        /// <summary>
        /// Receives the TiltState value of the tilt interface's TiltStateChanged event while tilt
        /// streaming is subscribed.
        /// </summary>
        public event Action<object> OnTileStateChanged;
        /// <summary>
        /// Receives the whole TrackingObservationsEventArgs, boxed as object, between StartTracking
        /// and StopTracking.
        /// </summary>
        public event Action<object> OnNewTrackingObservations;

        /// <summary>
        /// The value the parameterless constructor forwards as setTime.
        /// </summary>
        const int kDefaultInterval = 1000;
        /// <summary>
        /// Set by the NewDriver handler in StartDriver. StopDriver uses it to remove the sensor it
        /// created.
        /// </summary>
        private IDriver driver;
        /// <summary>
        /// Created from the driver in the NewDriver handler and set back to null at the end of
        /// StopDriver. Almost every operation dereferences it. The List* methods do not check
        /// IsReady, so while it is null they land in their catch blocks and return an empty list.
        /// </summary>
        private ISensor sensor;
        /// <summary>
        /// Created by StartDriver for the Development and TEMS categories only.
        /// ReleaseManagedResources stops the driver only when both this and the sensor exist.
        /// </summary>
        DriverManager driverManager;
        /// <summary>
        /// Created once per instance in the constructor. ConnectSensor replaces its
        /// CommunicatorReady callback on each Bluetooth connect.
        /// </summary>
        private ICommunicatorProvider communicatorProviderBluetooth;
        /// <summary>
        /// Created once per instance in the constructor. ConnectSensor replaces its
        /// CommunicatorReady callback on each serial connect.
        /// </summary>
        private ICommunicatorProvider communicatorProviderSerialPort;
        /// <summary>
        /// Becomes true only inside the NewDriver handler, and StopDriver clears it. While it is
        /// true StartDriver refuses with STATE_INVALID, and while it is false Connect fails at once
        /// and StopDriver does nothing.
        /// </summary>
        private bool isDriverStart = false;

        /// <summary>
        /// Forwards kDefaultInterval to the int constructor, so both constructors share one
        /// initialisation path.
        /// </summary>
        public XamarinOpticalProviderAndController() : this(kDefaultInterval)
        {
        }
        private object lockDisconnect = new object();
        private object lockCancelConnect = new object();

        /// <summary>
        /// Assigns the status directly instead of through ChangeInstrumentStatus, so construction
        /// raises no OnInstrumentStatusChanged. The Android communicator container is created
        /// before CommunicatorContainer.Instance is read to build the Bluetooth and serial
        /// providers.
        /// </summary>
        public XamarinOpticalProviderAndController(int setTime)
        {
            InstrumentStatus = InstrumentStatus.NotStarted;
            isDriverStart = false;
            // Runs before the two lines below read CommunicatorContainer.Instance. Moving it after
            // them would change which container instance those reads see.
            CommunicatorContainerDroid.CreateInstance();
            communicatorProviderBluetooth = CommunicatorContainer.Instance.CreateCommunicatorProvider(ConnectionType.Bluetooth);
            communicatorProviderSerialPort = CommunicatorContainer.Instance.CreateCommunicatorProvider(ConnectionType.Serial);
        }
        protected override void ReleaseUnmanagedResources()
        {

        }

        /// <summary>
        /// Tears down through StopDriver only when a driver manager and a sensor both exist.
        /// StopDriver blocks on its disconnect continuation, so disposal waits until the sensor has
        /// been removed from the driver.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            if (driverManager != null && sensor != null)
            {
                StopDriver();
            }
        }

        #region StartStopDriver

        /// <summary>
        /// Returns STATE_INVALID when a driver already started. Otherwise it returns a task that
        /// one of three paths completes, and because each uses TrySetResult the first one wins: an
        /// assembly-load exception gives OTHER_FAILURE, a LicenseException event gives
        /// OTHER_FAILURE, and NewDriver gives Success. The method returns before any of this work
        /// runs. If none of those paths fires, the task stays incomplete.
        /// </summary>
        public Task<ReturnCode> StartDriver(DriverCategory category, string appName, string appId)
        {
            if (isDriverStart)
            {
                return Task.FromResult(ReturnCode.STATE_INVALID);
            }

            var tcs_load_driver = new TaskCompletionSource<ReturnCode>();


            Log.Logger<XamarinOpticalProviderAndController>(this).Info("TPSDK driver type:" + category);

            // Loading assemblies and building the manager happen on a thread-pool task, so the
            // caller only observes completion through tcs_load_driver.
            Task.Run(() =>
            {
                // Points the native dependency loader at the app's native library directory before
                // any DriverManager is constructed in the switch below.
                NativeDependencyLoader.Instance.LibDir =
                    Application.Context.ApplicationInfo.NativeLibraryDir;

                try
                {
                    // Only these two categories create a manager and register an assembly. For any
                    // other category the switch leaves driverManager as it was.
                    switch (category)
                    {
                        case DriverCategory.Development:
                            // Development uses the built-in developer ISV details and ignores
                            // appName and appId.
                            driverManager = new DriverManager(LicensingMode.None, IsvDetails.Developer, Application.Context);
                            driverManager.RegisterDriverAssembly(Assembly.Load("Brimeto.Ssi.Driver.CarpoBased.Driver.RSeries.Android"));
                            break;
                        case DriverCategory.TEMS:
                            // TEMS builds its ISV details from the caller's appName and appId and
                            // loads a different driver assembly.
                            driverManager = new DriverManager(LicensingMode.None, new IsvDetails(appName, appId), Application.Context);
                            driverManager.RegisterDriverAssembly(Assembly.Load("Brimeto.Ssi.Driver.CarpoBased.Driver.M3.Android"));
                            break;
                    }
                }
                catch (Exception e)
                {
                    Log.Logger<XamarinOpticalProviderAndController>(this).Error("Load assembly failed" + e.Message);
                    // Only a message containing the exact, case-sensitive text "license service"
                    // also moves the status to ConnectFailed. Other load errors are only logged,
                    // and the task gets OTHER_FAILURE either way.
                    if (e.Message.IndexOf("license service") != -1)
                    {
                        ChangeInstrumentStatus(InstrumentStatus.ConnectFailed);
                    }

                    // The lambda does not return here. It carries on to the handler registrations
                    // below, but the task's result is already fixed, so later TrySetResult calls
                    // have no effect.
                    tcs_load_driver.TrySetResult(ReturnCode.OTHER_FAILURE);
                }

                // A license failure reported after construction sets ConnectFailed. StopDriver
                // recognises that state and resets it to NotStarted without trying to disconnect.
                driverManager.LicenseException += (o, e) =>
                {
                    //no license
                    ChangeInstrumentStatus(InstrumentStatus.ConnectFailed);
                    tcs_load_driver.TrySetResult(ReturnCode.OTHER_FAILURE);
                };


                try
                {
                    // This is the success path. It stores the driver, creates the sensor,
                    // subscribes to connection-state changes and sets isDriverStart before
                    // completing the task. Code continuing from the returned task may therefore
                    // call Connect at once and pass its isDriverStart check.
                    driverManager.NewDriver += (sender, args) =>
                    {
                        driver = args.Driver;

                        sensor = driver.CreateSensor();

                        sensor.ConnectionStateChanged += OnSensorConnectionStateChanged;

                        isDriverStart = true;

                        // A freshly created sensor is reported as Disconnected rather than
                        // NotStarted. From here Connect is accepted, but IsReady stays false until
                        // the sensor reports Connected.
                        ChangeInstrumentStatus(InstrumentStatus.Disconnected);
                        tcs_load_driver.TrySetResult(ReturnCode.Success);

                    };
                }
                catch (Exception e)
                {
                    Log.Logger<XamarinOpticalProviderAndController>(this).Error("New driver" + e.Message);
                    tcs_load_driver.TrySetResult(ReturnCode.OTHER_FAILURE);
                }
            });
            return tcs_load_driver.Task;
        }

        /// <summary>
        /// Clears isDriverStart first, so a second call returns at once. NotStarted needs nothing
        /// more, and ConnectFailed is only reset to NotStarted with the sensor left attached. Any
        /// other state goes through Disconnect and then the removal continuation, and the call
        /// blocks until that continuation ends.
        /// </summary>
        public void StopDriver()
        {

            if (!isDriverStart)
                return;

            isDriverStart = false;

            if (InstrumentStatus == InstrumentStatus.NotStarted)
            {
                return;
            }
            if (InstrumentStatus == InstrumentStatus.ConnectFailed)
            {
                ChangeInstrumentStatus(InstrumentStatus.NotStarted);
                return;
            }

            // ContinueWith runs the teardown whatever Disconnect returned. Even when Disconnect
            // reports OTHER_FAILURE because the instrument was not ready, the handler is still
            // unhooked and the sensor removed. Wait rethrows an exception from the continuation as
            // an AggregateException.
            Disconnect(DisconnectMode.CloseTrackingMode.ToString()).ContinueWith(t =>
            {
                // Observers see Disconnected and then NotStarted. The Disconnected step also sends
                // the placeholder power status and the null target, unless the status was already
                // Disconnected.
                ChangeInstrumentStatus(InstrumentStatus.Disconnected);
                // The handler is detached before RemoveSensor, so a state change the removal
                // raises does not reach OnSensorConnectionStateChanged.
                sensor.ConnectionStateChanged -= OnSensorConnectionStateChanged;
                driver.RemoveSensor(sensor);
                sensor = null;
                ChangeInstrumentStatus(InstrumentStatus.NotStarted);
                Log.Logger<XamarinOpticalProviderAndController>(this).Info("Driver removed sensor");

            }).Wait(); ;


        }

        /// <summary>
        /// Maps the library's connection states onto InstrumentStatus. Connected becomes
        /// ReConnected, which IsReady accepts, and Disconnected becomes Disconnected. Any other
        /// state is ignored.
        /// </summary>
        private void OnSensorConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            switch (e.ConnectionState)
            {
                case ConnectionState.Connected:
                    ChangeInstrumentStatus(InstrumentStatus.ReConnected);
                    break;
                case ConnectionState.Disconnected:
                    ChangeInstrumentStatus(InstrumentStatus.Disconnected);
                    break;
                case ConnectionState.ConnectingToFirmware:
                    // Starts a disconnect with CloseTrackingMode, but the returned task is not
                    // waited on, so Disconnected is reported before that disconnect has finished.
                    DisconnectSensor(DisconnectMode.CloseTrackingMode);
                    ChangeInstrumentStatus(InstrumentStatus.Disconnected);
                    break;
            }
        }

        /// <summary>
        /// Equal statuses are ignored, so events mark transitions only. The property is set before
        /// any event fires, so handlers that read InstrumentStatus see the new value. Disconnected
        /// also publishes PowerStatus(None, 0, not charging, "Critical", false) and a
        /// target-changed args object with a null target.
        /// </summary>
        private void ChangeInstrumentStatus(InstrumentStatus status)
        {
            if (InstrumentStatus != status)
            {
                Log.Logger<XamarinOpticalProviderAndController>(this).Info("InstrumentStatus changed to: " + status);
                InstrumentStatus = status;
                OnInstrumentStatusChanged?.Invoke(InstrumentStatus);
                if (status == InstrumentStatus.Disconnected)
                {
                    OnPowerStatusChanged?.Invoke(new PowerStatus(PowerSourceType.None, 0, false, BatteryState.Critical.ToString(), false));
                    OnTargetChanged?.Invoke(new TargetChangedEventArgs(null));
                }
            }
        }


        /// <summary>
        /// Subscribes the power and target handlers if the sensor exposes those interfaces.
        /// DestroyEventBeforeDisconnected removes the same two handlers. Calling this twice without
        /// that removal adds each handler twice, and every power or target event is then forwarded
        /// twice.
        /// </summary>
        private void InitAfterConnected()
        {
            //power
            var powerInterface = sensor.GetInterface<ISsiPower>();
            if (powerInterface != null)
            {
                powerInterface.CurrentPowerSourceChanged += SsiPower_CurrentPowerSourceChanged;
            }

            //target
            var targetInterface = sensor.GetInterface<ISsiTargets>();
            if (targetInterface != null)
            {
                targetInterface.TargetChanged += SsiTarget_TargetChanged;
            }
        }

        /// <summary>
        /// Passes the library's args object through unchanged, typed as object.
        /// </summary>
        private void SsiTarget_TargetChanged(object sender, TargetChangedEventArgs e)
        {
            OnTargetChanged?.Invoke(e);
        }

        /// <summary>
        /// Power changes are dropped while IsReady is false. Otherwise the new source is converted
        /// with GetPowerStatus, the same conversion the PowerStatus getter uses.
        /// </summary>
        private void SsiPower_CurrentPowerSourceChanged(object sender, PowerSourceEventArgs e)
        {
            if (IsReady)
                OnPowerStatusChanged?.Invoke(GetPowerStatus(e.PowerSource));
        }
        #endregion

        #region Connect/Disconnect
        /// <summary>
        /// Fails at once with OTHER_FAILURE until StartDriver's NewDriver handler has run. The
        /// instrumentId is passed on to the transport provider unchanged.
        /// </summary>
        public Task<ReturnCode> Connect(string instrumentId, InstrumentConnectionType connectionType)
        {
            return !isDriverStart ? Task.FromResult(ReturnCode.OTHER_FAILURE) : ConnectSensor(instrumentId, connectionType);
        }
        /// <summary>
        /// Nothing in this method completes connSensorTask. It goes to ConnectSensorHandler inside
        /// the provider's CommunicatorReady callback, together with the one external-settings
        /// parameter built there. For a connection type other than Bluetooth or SerialPort, no
        /// callback is set and the task is returned as it is.
        /// </summary>
        private Task<ReturnCode> ConnectSensor(string instrumentId, InstrumentConnectionType connectionType)
        {
            var connSensorTask = new TaskCompletionSource<ReturnCode>();

            // The list is captured by the callback below. It receives the single external-settings
            // parameter built from the provider's communicator.
            var parameters = new List<IConnectionParameter>();
            if (connectionType == InstrumentConnectionType.Bluetooth)
            {
                // Assigning with = replaces any callback from an earlier Bluetooth connect. Only
                // the latest call's task and parameter list are wired to this provider.
                communicatorProviderBluetooth.CommunicatorReady = (sender, e) =>
                {

                    // The sensor creates an ExternalBluetoothSettings parameter, which is cast to
                    // the external-settings interface so the provider's ready communicator can be
                    // attached before connecting.
                    var blueCom =
                        (IConnectionParameterExternalSettings) sensor.CreateConnectionParameter(ConnectionParameterType
                            .ExternalBluetoothSettings);
                    blueCom.Communicator = e.Communicator;
                    parameters.Add(blueCom);
                    ConnectSensorHandler(connSensorTask, parameters, ConnectionType.Bluetooth);
                };
                // The callback is installed before this call, so it is already in place even if
                // the provider reports the communicator as ready during initialisation.
                communicatorProviderBluetooth.IntializeCommunicator(instrumentId);
            }
            else if (connectionType == InstrumentConnectionType.SerialPort)
            {

                // Same flow as the Bluetooth branch. The parameter type is ExternalSerialSettings
                // and ConnectionType.Serial is passed to ConnectSensorHandler.
                communicatorProviderSerialPort.CommunicatorReady = (sender, e) =>
                {
                    var blueCom =
                        (IConnectionParameterExternalSettings) sensor.CreateConnectionParameter(ConnectionParameterType
                            .ExternalSerialSettings);
                    blueCom.Communicator = e.Communicator;
                    parameters.Add(blueCom);
                    ConnectSensorHandler(connSensorTask, parameters, ConnectionType.Serial);


                };
                communicatorProviderSerialPort.IntializeCommunicator(instrumentId);
            }
            return connSensorTask.Task;
        }
        /// <summary>
        /// Removes the power and target handlers that InitAfterConnected adds. Any exception,
        /// including one from a null sensor, is logged and not rethrown, so a disconnect path can
        /// call it without guarding.
        /// </summary>
        private void DestroyEventBeforeDisconnected()
        {
            try
            {
                var powerInterface = sensor.GetInterface<ISsiPower>();
                if (powerInterface != null)
                {
                    powerInterface.CurrentPowerSourceChanged -= SsiPower_CurrentPowerSourceChanged;
                }
                var targetInterface = sensor.GetInterface<ISsiTargets>();
                if (targetInterface != null)
                {
                    targetInterface.TargetChanged -= SsiTarget_TargetChanged;
                }
            }
            catch (Exception e)
            {
                Log.Logger<XamarinOpticalProviderAndController>(this).Error("DestroyEventBeforeDisconnected failed: {0}",
                    e.ToString());
            }
        }

        /// <summary>
        /// Runs on the thread pool and returns OTHER_FAILURE when not IsReady. The mode string is
        /// parsed case-insensitively into DisconnectMode. The strings GetDisconnectMode produces
        /// are enum ToString values, so they parse back here.
        /// </summary>
        public Task<ReturnCode> Disconnect(string disconnectMode)
        {
            return Task.Run(() =>
            {

                if (!IsReady)
                    return ReturnCode.OTHER_FAILURE;
                var mode = DisconnectMode.CloseTrackingMode;
                Enum.TryParse(disconnectMode, true, out mode);
                // Result blocks this pool thread until DisconnectSensor finishes. If that task
                // faults, the exception faults the task Disconnect returns.
                return DisconnectSensor(mode).Result;
            });

        }

        /// <summary>
        /// Builds a capability whose supportedDisconnectModes holds the sensor's disconnect modes
        /// as strings. It is empty when there is no sensor or the listing throws.
        /// </summary>
        private InstrumentCapability GetInstrumentCapability()
        {
            var cap = new InstrumentCapability();
            GetDisconnectMode(cap);
            return cap;
        }


        /// <summary>
        /// Without a sensor the list stays empty. If listing throws partway, entries already added
        /// are kept and the exception is discarded.
        /// </summary>
        private void GetDisconnectMode(InstrumentCapability cap)
        {
            try
            {
                if (sensor != null)
                {
                    sensor.ListSupportedDisconnectModes().ForEach(x =>
                    {
                        cap.supportedDisconnectModes.Add(x.ToString());
                    });
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Returns a property object filled only as far as GetInstrumentInfo gets. Fields it could
        /// not read keep their defaults.
        /// </summary>
        private InstrumentProperty GetInstrumentProperty()
        {
            var prop = new InstrumentProperty();
            GetInstrumentInfo(prop);
            return prop;
        }


        /// <summary>
        /// Copies each property only when the sensor reports having it. Name, model, serial number
        /// and firmware are stored as strings through ToString, and the rest are copied as they
        /// are. The last two come from the GNSS property types, queried on the same properties
        /// interface. An exception stops filling at that point, and fields set before it remain.
        /// </summary>
        private void GetInstrumentInfo(InstrumentProperty instrumentInfo)
        {
            try
            {
                var si = sensor.GetInterface<ISsiSensorProperties>();
                if (si.HasProperty(Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.Name))
                {
                    instrumentInfo.Name =
                        si.GetProperty<ISensorNameProperty>(
                            Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.Name)
                            .Value.ToString();
                }

                if (si.HasProperty(Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.Model))
                {
                    instrumentInfo.Model =
                        si.GetProperty<ISensorModelProperty>(
                            Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.Model)
                            .Value.ToString();
                }

                if (si.HasProperty(Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.SerialNumber))
                {
                    instrumentInfo.SerialNumber =
                        si.GetProperty<ISensorSerialNumberProperty>(
                            Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.SerialNumber)
                            .Value.ToString();
                }

                if (si.HasProperty(Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.Firmware))
                {
                    instrumentInfo.FirmwareVersion =
                        si.GetProperty<ISensorFirmwareProperty>(
                            Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.Firmware)
                            .Value.ToString();
                }

                if (si.HasProperty(Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.InstalledMemory))
                {
                    instrumentInfo.InstalledMemory =
                        si.GetProperty<ISensorInstalledMemoryProperty>(
                            Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.InstalledMemory)
                            .Value;
                }

                if (si.HasProperty(Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.FirmwareExpireDate))
                {
                    instrumentInfo.FirmwareExpireDate =
                        si.GetProperty<ISensorFirmwareExpireDateProperty>(
                            Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.FirmwareExpireDate)
                            .Value;
                }

                if (si.HasProperty(Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.FirmwareWarrantyDate))
                {
                    instrumentInfo.FirmwareWarrantyDate =
                        si.GetProperty<ISensorFirmwareWarrantyDateProperty>(
                            Brimeto.Ssi.Interfaces.SensorProperties.SensorPropertyType.FirmwareWarrantyDate)
                            .Value;
                }

                if (si.HasProperty(Brimeto.Ssi.Interfaces.Gnss.SensorProperties.SensorPropertyTypeGnss.ReceiverId))
                {
                    instrumentInfo.ReceiverId =
                        si.GetProperty<ISensorReceiverIdProperty>(
                            Brimeto.Ssi.Interfaces.Gnss.SensorProperties.SensorPropertyTypeGnss.ReceiverId)
                            .Value;
                }

                if (si.HasProperty(Brimeto.Ssi.Interfaces.Gnss.SensorProperties.SensorPropertyTypeGnss
                    .NumberOfChannels))
                {
                    instrumentInfo.NumberOfChannels =
                        si.GetProperty<ISensorNumberOfChannelsProperty>(
                            Brimeto.Ssi.Interfaces.Gnss.SensorProperties.SensorPropertyTypeGnss.NumberOfChannels)
                            .Value;
                }
            }
            catch (Exception e)
            {

            }
        }
        #endregion

        #region Power
        /// <summary>
        /// Reading this property raises OnPowerStatusChanged with the same value it returns. There
        /// is no IsReady check. When the sensor, the power interface or the conversion fails, a
        /// default PowerStatus is returned and no event is raised.
        /// </summary>
        public PowerStatus PowerStatus
        {
            get
            {
                try
                {
                    var powerStatusInterface = sensor.GetInterface<ISsiPower>();
                    var powerStatus = GetPowerStatus(powerStatusInterface.CurrentPowerSource);
                    OnPowerStatusChanged?.Invoke(powerStatus);
                    return powerStatus;
                }
                catch (Exception)
                {
                }
                return new PowerStatus();
            }
        }

        /// <summary>
        /// A battery source fills level, state and charging. External power fills state and takes
        /// PowerPercent from the internal batteries, and IsCharging keeps its default. Any other
        /// source, including null, gives a default status.
        /// </summary>
        private PowerStatus GetPowerStatus(IPowerSource powerSource)
        {
            var status = new PowerStatus();

            if (powerSource is IBattery battery)
            {
                status.PowerSource = PowerSourceType.Battery;
                status.State = battery.State.ToString();
                status.PowerPercent = battery.Level;
                status.IsCharging = battery.ChargingState == BatteryChargingState.Charging;
            }
            else if (powerSource is IExternalPower power)
            {
                status.PowerSource = PowerSourceType.External;
                status.State = power.State.ToString();

                var powerStatusInterface = sensor.GetInterface<ISsiPower>();
                if (powerStatusInterface != null)
                {
                    // When there are several internal batteries, each one overwrites PowerPercent,
                    // so the last one enumerated wins. With levels 80 then 40 the result is 40.
                    var powerSources = powerStatusInterface.GetPowerSources<IInternalBattery>();
                    foreach (IPowerSource src in powerSources)
                    {
                        if (src is IBattery internalBattery)
                        {
                            status.PowerPercent = internalBattery.Level;
                        }
                    }
                }
            }

            return status;
        }
        #endregion

        /// <summary>
        /// Has no IsReady check and no exception handling. A null sensor throws
        /// NullReferenceException to the caller, unlike the other accessors here.
        /// </summary>
        public void GetPpmCorrectionParameter(out double carrierWaveLength, out double refractiveIndex)
        {
            var si = sensor.GetInterface<ISsiPpmCorrectionParameter>();
            carrierWaveLength = si.CarrierWaveLength;
            refractiveIndex = si.RefractiveIndex;
        }

        #region Measurement

        /// <summary>
        /// Exceptions thrown at once, such as a missing interface or a failing Begin call, are
        /// caught and give NaN. Later faults are mapped in the continuation. The returned task only
        /// ever receives a result through TrySetResult, so it completes with a number, and NaN
        /// means no reading.
        /// </summary>
        public Task<double> GetPressureAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<double>();
                    var ssiInterface = sensor.GetInterface<ISsiPressure>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginGetPressure,
                            ssiInterface.EndGetPressure, null).ContinueWith(t =>
                        {
                            // IsCompleted is also true for faulted and cancelled antecedents, so
                            // the Status check is what tells success apart. This same test is used
                            // by every FromAsync wrapper below.
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(t.Result);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(double.NaN);
                            }
                        });
                    return tcs_getpressure.Task;
                }
                return Task.FromResult(double.NaN);
            }
            catch (Exception e)
            {
                return Task.FromResult(double.NaN);
            }
        }

        /// <summary>
        /// Blocking form of GetPressureAsync. It returns NaN when not ready or when the call
        /// throws.
        /// </summary>
        public double GetPressure()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiPressure>();
                    return  ssiInterface.GetPressure();

                }
                return double.NaN;
            }
            catch (Exception e)
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Same wrapping as GetPressureAsync, applied to the temperature interface. The local named
        /// tcs_getpressure here, and in later methods, is simply the completion source for this
        /// call.
        /// </summary>
        public Task<double> GetTemperatureAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<double>();
                    var ssiInterface = sensor.GetInterface<ISsiTemperature>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginGetTemperature,
                            ssiInterface.EndGetTemperature, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(t.Result);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(double.NaN);
                            }
                        });
                    return tcs_getpressure.Task;
                }
                return Task.FromResult(double.NaN);
            }
            catch (Exception e)
            {
                return Task.FromResult(double.NaN);
            }
        }

        /// <summary>
        /// Blocking temperature read. It returns NaN when not ready or when the call throws.
        /// </summary>
        public double GetTemperature()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTemperature>();
                    return ssiInterface.GetTemperature();
                }
                return double.NaN;
            }
            catch (Exception e)
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Returns null when not ready or when listing types fails, and a list otherwise. Each
        /// supported type that has a subscription becomes one entry with its type as a string. A
        /// failure on one type is logged and skipped, so the other types are still returned.
        /// </summary>
        public IEnumerable<Subscription> GetSubscriptions()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiSubscriptions>();

                    var subscriptionList = new List<Subscription>();

                    foreach (var subscriptionType in ssiInterface.ListSupportedSubscriptionTypes())
                    {
                        try
                        {
                            if (ssiInterface.HasSubscription(subscriptionType))
                            {
                                var tempSubscription = ssiInterface.GetSubscription(subscriptionType);
                                subscriptionList.Add(new Subscription(tempSubscription.Start, tempSubscription.End,
                                    tempSubscription.SubscriptionType.ToString(), tempSubscription.Option));
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Logger<XamarinOpticalProviderAndController>(this).Warn(e.ToString());
                        }
                    }

                    return subscriptionList;
                }
                return null;
            }
            catch (Exception e)
            {
                Log.Logger<XamarinOpticalProviderAndController>(this).Warn(e.ToString());
                return null;
            }
        }


        /// <summary>
        /// The connection state machine. NotStarted after construction or StopDriver, Disconnected
        /// after NewDriver, ReConnected when the sensor connects, and ConnectFailed after a license
        /// error. IsReady reads it.
        /// </summary>
        public InstrumentStatus InstrumentStatus { get; private set; }
        public InstrumentProperty InstrumentProperties { get; private set; }
        /// <summary>
        /// calibrationType must box CalibrationType, and each item must box
        /// CalibrationParameterType. Each item is matched to the container's supported types by
        /// name. When no name matches, ElementAt(0) throws and the method returns OTHER_FAILURE.
        /// When not ready, the result is Sensor_Not_Connected, not OTHER_FAILURE.
        /// </summary>
        public Task<ReturnCode> RunCalibration(object calibrationType, IEnumerable<object> parameterTypeList = null)
        {
            try
            {
                if (IsReady)
                {
                    TaskCompletionSource<ReturnCode> tcs = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiCalibration>();
                    var calibrationContainer = ssiInterface.GetCalibration((CalibrationType)calibrationType);
                    var parameterList = new List<ICalibrationParameter>();
                    if (parameterTypeList != null)
                    {
                        foreach (var item in parameterTypeList)
                        {
                            var parameter = calibrationContainer.CreateParameter(
                                    calibrationContainer.ListSupportedParameterTypes().Where(x => x.ToString() == ((CalibrationParameterType)item).ToString()).ElementAt(0)
                                    );
                            parameterList.Add(parameter);
                        }
                    }


                    // Success only means that EndRunCalibration completed without fault. No
                    // calibration values are returned through this task.
                    Task.Factory
                        .FromAsync(calibrationContainer.BeginRunCalibration, calibrationContainer.EndRunCalibration, parameterList, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });

                    return tcs.Task;
                }
                return Task.FromResult(ReturnCode.Sensor_Not_Connected);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Has no IsReady check. On success it returns the library's own sequence, and on failure
        /// an empty List&lt;string&gt;. An empty result can therefore mean either no calibrations
        /// or an error.
        /// </summary>
        public IEnumerable<object> ListSupportedCalibrationType()
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiCalibration>();
                return ssiInterface.ListSupportedCalibrationsTypes();
            }
            catch (Exception e)
            {

                return new List<string>();
            }
        }

        /// <summary>
        /// GetCalibration and Steps are read inside the try, but Select is deferred. The
        /// CalibrationStepDisplayInfo objects are built when the caller enumerates, outside this
        /// exception handling.
        /// </summary>
        public IEnumerable<object> ListCalibrationSteps(object calibrationType)
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiCalibration>();
                return ssiInterface.GetCalibration((CalibrationType)calibrationType).Steps.Select(x => new CalibrationStepDisplayInfo(x));
            }
            catch (Exception e)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// calibrationType must box CalibrationType. Returns the container's supported parameter
        /// types, and their names are what RunCalibration matches against.
        /// </summary>
        public IEnumerable<object> ListCalibrationSupportedParameterTypes(object calibrationType)
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiCalibration>();
                return ssiInterface.GetCalibration((CalibrationType)calibrationType).ListSupportedParameterTypes();
            }
            catch (Exception e)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Returns the idle-angle interface's streaming state boxed, or null when not ready or when
        /// reading fails.
        /// </summary>
        public object IdleAnglesStreamingState
        {
            get
            {
                try
                {
                    if (IsReady)
                    {
                        var ssiInterface = sensor.GetInterface<ISsiIdleAngles>();
                        return ssiInterface.CurrentStreamingState;

                    }
                    return null;
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Starts streaming first and subscribes second, so events raised before the subscription
        /// lines run are not forwarded. Each call adds the handlers again. Two Starts without a
        /// Stop forward every event twice, and one Stop removes only one copy.
        /// </summary>
        public ReturnCode StartStreamingIdleAngle()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiIdleAngles>();
                    ssiInterface.StartStreamingIdleAngles();
                    ssiInterface.IdleAnglesChanged += SsiInterface_IdleAnglesChanged; ;
                    // The same handler is also subscribed by StartStreamingTilt, and both feed
                    // OnStreamingStateChanged.
                    ssiInterface.StreamingStateChanged += SsiInterface_StreamingStateChanged;
                    return ReturnCode.Success;
                }
                return ReturnCode.OTHER_FAILURE;
            }
            catch (Exception e)
            {
                return ReturnCode.OTHER_FAILURE;
            }
        }

        /// <summary>
        /// Stops streaming and then removes one subscription of each handler. It returns
        /// OTHER_FAILURE when not ready, in which case the handlers stay attached.
        /// </summary>
        public ReturnCode StopStreamingIdleAngle()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiIdleAngles>();
                    ssiInterface.StopStreamingIdleAngles();
                    ssiInterface.IdleAnglesChanged -= SsiInterface_IdleAnglesChanged; ;
                    ssiInterface.StreamingStateChanged -= SsiInterface_StreamingStateChanged;
                    return ReturnCode.Success;
                }
                return ReturnCode.OTHER_FAILURE;
            }
            catch (Exception e)
            {
                return ReturnCode.OTHER_FAILURE;
            }
        }

        /// <summary>
        /// Forwards only the Angles member of the event args.
        /// </summary>
        private void SsiInterface_IdleAnglesChanged(object sender, IdleAnglesEventArgs e)
        {
            OnIdleAnglesChanged?.Invoke(e.Angles);
        }
        private void SsiInterface_StreamingStateChanged(object sender, StreamingStateChangedEventArgs e)
        {
            OnStreamingStateChanged?.Invoke(e.StreamingState);
        }
        /// <summary>
        /// Async single read of idle angles. The task completes with null when not ready, on a
        /// synchronous exception or on a failed End call.
        /// </summary>
        public Task<object> GetIdleAngleAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<object>();
                    var ssiInterface = sensor.GetInterface<ISsiIdleAngles>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginGetIdleAngles,
                            ssiInterface.EndGetIdleAngles, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(t.Result);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(null);
                            }
                        });
                    return tcs_getpressure.Task;


                }
                return Task.FromResult<object>(null);
            }
            catch (Exception e)
            {
                return Task.FromResult<object>(null);
            }
        }

        /// <summary>
        /// Performs the interface's blocking GetIdleAngles call and returns its result. It returns
        /// null when not ready or when the call throws.
        /// </summary>
        public object StartGetIdleAngle()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiIdleAngles>();
                    return ssiInterface.GetIdleAngles();


                }
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Tilt streaming state boxed, or null when not ready or when reading fails.
        /// </summary>
        public object TiltStreamingState
        {
            get
            {
                try
                {
                    if (IsReady)
                    {
                        var ssiInterface = sensor.GetInterface<ISsiTilt>();
                        return ssiInterface.StreamingState;
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Subscribes three handlers after streaming starts. As with idle angles, repeated calls
        /// without StopStreamingTilt add duplicate handlers and forward each event more than once.
        /// </summary>
        public ReturnCode StartStreamingTilt()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTilt>();
                    ssiInterface.StartStreamingTiltValues();
                    ssiInterface.TiltChanged += SsiInterface_TiltChanged;

                    ssiInterface.TiltStateChanged += SsiInterface_TiltStateChanged;

                    ssiInterface.StreamingStateChanged += SsiInterface_StreamingStateChanged;
                    return ReturnCode.Success;
                }
                return ReturnCode.OTHER_FAILURE;
            }
            catch (Exception e)
            {
                return ReturnCode.OTHER_FAILURE;
            }
        }

        /// <summary>
        /// Removes one subscription of each of the three handlers. It returns OTHER_FAILURE when
        /// not ready, without stopping the stream.
        /// </summary>
        public ReturnCode StopStreamingTilt()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTilt>();
                    ssiInterface.StopStreamingTiltValues();
                    ssiInterface.TiltChanged -= SsiInterface_TiltChanged;

                    ssiInterface.TiltStateChanged -= SsiInterface_TiltStateChanged;

                    ssiInterface.StreamingStateChanged -= SsiInterface_StreamingStateChanged;
                    return ReturnCode.Success;
                }
                return ReturnCode.OTHER_FAILURE;
            }
            catch (Exception e)
            {
                return ReturnCode.OTHER_FAILURE;
            }
        }
        private void SsiInterface_TiltChanged(object sender, TiltChangedEventArgs e)
        {
            OnTileChanged?.Invoke(e.Tilt);
        }
        private void SsiInterface_TiltStateChanged(object sender, TiltStateChangedEventArgs e)
        {
            OnTileStateChanged?.Invoke(e.TiltState);
        }

        /// <summary>
        /// Async single tilt read. The result is the library's tilt object boxed, or null on any
        /// failure.
        /// </summary>
        public Task<object> GetTiltAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<object>();
                    var ssiInterface = sensor.GetInterface<ISsiTilt>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginGetTilt,
                            ssiInterface.EndGetTilt, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(t.Result);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(null);
                            }
                        });
                    return tcs_getpressure.Task;

                }
                return Task.FromResult<object>(null);
            }
            catch (Exception e)
            {
                return Task.FromResult<object>(null);
            }
        }

        /// <summary>
        /// Blocking tilt read through GetTilt. It returns null when not ready or when the call
        /// throws.
        /// </summary>
        public object StartGetTilt()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTilt>();
                    return ssiInterface.GetTilt();

                }
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Success only means EndEnableCompensator completed without fault. Not ready, a
        /// synchronous exception and a faulted call all give OTHER_FAILURE.
        /// </summary>
        public Task<ReturnCode> EnableCompensatorAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiTiltCompensator>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginEnableCompensator,
                            ssiInterface.EndEnableCompensator, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;


                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Fire-and-forget form. Exceptions are swallowed and nothing is returned, so a caller that
        /// needs the outcome should use EnableCompensatorAsync.
        /// </summary>
        public void EnableCompensator()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTiltCompensator>();
                    ssiInterface.EnableCompensator();
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Mirror of EnableCompensatorAsync for disabling, with the same mapping of results.
        /// </summary>
        public Task<ReturnCode> DisableCompensatorAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiTiltCompensator>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginDisableCompensator,
                            ssiInterface.EndDisableCompensator, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;

                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Swallows every exception and reports nothing, so failure is invisible to the caller.
        /// </summary>
        public void DisableCompensator()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTiltCompensator>();
                    ssiInterface.DisableCompensator();
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Has no IsReady check and no catch. A null sensor throws NullReferenceException.
        /// </summary>
        public bool IsCompensatorEnabled => sensor.GetInterface<ISsiTiltCompensator>().IsCompensatorEnabled;

        /// <summary>
        /// Async track-light read. The boxed state is suitable to pass back to
        /// SetTrackLightStateAsync, and failures give null.
        /// </summary>
        public Task<object> GetTrackLightStateAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<object>();
                    var ssiInterface = sensor.GetInterface<ISsiTrackLight>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginGetTrackLightState,
                            ssiInterface.EndGetTrackLightState, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(t.Result);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(null);
                            }
                        });
                    return tcs_getpressure.Task;


                }
                return Task.FromResult<object>(null);
            }
            catch (Exception e)
            {
                return Task.FromResult<object>(null);
            }
        }

        public object GetTrackLightState()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTrackLight>();
                    return ssiInterface.GetTrackLightState();


                }
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// state must box TrackLightState. The cast happens while the FromAsync arguments are built
        /// inside the try, so a wrong type gives OTHER_FAILURE rather than an exception.
        /// </summary>
        public Task<ReturnCode> SetTrackLightStateAsync(object state)
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiTrackLight>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginSetTrackLightState,
                            ssiInterface.EndSetTrackLightState, (TrackLightState)state, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;

                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Blocking setter. It uses the same cast as the async form, but any failure is swallowed
        /// silently.
        /// </summary>
        public void setTrackLightState(object state)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTrackLight>();
                    ssiInterface.SetTrackLightState((TrackLightState)state);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Uses -1 as its failure value in every failure path. Callers must treat -1 as no reading.
        /// </summary>
        public Task<int> GetGetReticleBrightnessAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<int>();
                    var ssiInterface = sensor.GetInterface<ISsiReticle>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginGetReticleBrightness,
                            ssiInterface.EndGetReticleBrightness, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(t.Result);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(-1);
                            }
                        });
                    return tcs_getpressure.Task;

                }
                return Task.FromResult<int>(-1);
            }
            catch (Exception e)
            {
                return Task.FromResult<int>(-1);
            }
        }

        /// <summary>
        /// Blocking read that returns -1 when not ready or when the call throws.
        /// </summary>
        public int GetReticleBrightness()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiReticle>();
                    return ssiInterface.GetReticleBrightness();


                }
                return -1;
            }
            catch (Exception e)
            {
                return -1;
            }
        }
        /// <summary>
        /// level is passed to the reticle interface as given, with no range check here. Success
        /// means only that the End call completed.
        /// </summary>
        public Task<ReturnCode> SetReticleBrightnessAsync(int level)
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiReticle>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginSetReticleBrightness,
                            ssiInterface.EndSetReticleBrightness, level, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;

                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        public void SetReticleBrightness(int level)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiReticle>();
                    ssiInterface.SetReticleBrightness(level);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// slopeDistance goes to the servo-focus interface unchanged. Not ready, an exception or a
        /// faulted call all give OTHER_FAILURE.
        /// </summary>
        public Task<ReturnCode> SetSetFocusDistanceAsync(double slopeDistance)
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiServoFocus>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginSetFocusDistance,
                            ssiInterface.EndSetFocusDistance, slopeDistance, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;

                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }

        public void SetFocusDistance(double slopeDistance)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiServoFocus>();
                    ssiInterface.SetFocusDistance(slopeDistance);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// turnToSettings must box TurnToSettings. The cast's static type picks which BeginTurnTo
        /// overload FromAsync binds, so this method and TurnToByParameterAsync reach different
        /// overloads.
        /// </summary>
        public Task<ReturnCode> TurnToBySettingsAsync(object turnToSettings)
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiServo>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginTurnTo,
                            ssiInterface.EndTurnTo, (TurnToSettings)turnToSettings, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;

                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// parameter must implement ITurnToParameter, which selects the parameter-based BeginTurnTo
        /// overload.
        /// </summary>
        public Task<ReturnCode> TurnToByParameterAsync(object parameter)
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiServo>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginTurnTo,
                            ssiInterface.EndTurnTo, (ITurnToParameter)parameter, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;
                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Cancels a running turn. Success means only that EndCancelTurnTo completed without fault.
        /// </summary>
        public Task<ReturnCode> CancelTurnToAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiServo>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginCancelTurnTo,
                            ssiInterface.EndCancelTurnTo, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;
                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Blocking turn by settings. A bad cast or a library error is swallowed.
        /// </summary>
        public void TurnToBySettings(object turnToSettings)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiServo>();
                    ssiInterface.TurnTo((TurnToSettings)turnToSettings);

                }
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Blocking turn by parameter object. Failures are swallowed.
        /// </summary>
        public void TurnToByParameter(object parameter)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiServo>();

                    ssiInterface.TurnTo((ITurnToParameter)parameter);
                }
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Blocking cancel of a turn. Failures are swallowed.
        /// </summary>
        public void CancelTurnTo()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiServo>();
                    ssiInterface.CancelTurnTo();

                }
            }
            catch (Exception e)
            {

            }
        }
        public void CreateTurnToParameter(object turnToParameterType)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiServo>();


                    ssiInterface.CreateTurnToParameter((TurnToParameterType)turnToParameterType);


                }
            }
            catch (Exception e)
            {

            }
        }
        public void CreateTurnToFeature(object turnToFeatureType)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiServo>();


                    ssiInterface.CreateTurnToFeature((TurnToFeatureType)turnToFeatureType);


                }
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// No IsReady check. Cast&lt;object&gt; boxes the library's enum values lazily, and an
        /// exception while fetching gives an empty List&lt;string&gt;.
        /// </summary>
        public IEnumerable<object> ListSupportedTurnToParameterTypes()
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiServo>();
                var supportList = ssiInterface.ListSupportedTurnToParameterTypes();

                return supportList.Cast<object>();
            }
            catch (Exception e)
            {

                return new List<string>();
            }
        }
        /// <summary>
        /// turnToParameterType must box TurnToParameterType. Feature types depend on that parameter
        /// type.
        /// </summary>
        public IEnumerable<object> ListSupportedTurnToFeatureTypes(object turnToParameterType)
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiServo>();
                var supportList = ssiInterface.ListSupportedTurnToFeatureTypes((TurnToParameterType)turnToParameterType);

                return supportList.Cast<object>();
            }
            catch (Exception e)
            {

                return new List<string>();
            }
        }

        /// <summary>
        /// Current servo turn state boxed, or null when not ready or when reading fails.
        /// </summary>
        public object TurnToState
        {
            get
            {
                try
                {
                    if (IsReady)
                    {
                        var ssiInterface = sensor.GetInterface<ISsiServo>();
                        return ssiInterface.TurnToState;

                    }
                    return null;
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The returned task carries only a ReturnCode. Success means EndGetFace completed without
        /// fault.
        /// </summary>
        public Task<ReturnCode> GetFaceAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiFace>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginGetFace, ssiInterface.EndGetFace, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;


                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Success means only that EndChangeFace completed without fault. Not ready or any failure
        /// gives OTHER_FAILURE.
        /// </summary>
        public Task<ReturnCode> ChangeFaceAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiFace>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginChangeFace, ssiInterface.EndChangeFace, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;
                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }


        /// <summary>
        /// Blocking face query. Failures are swallowed.
        /// </summary>
        public void GetFace()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiFace>();

                    ssiInterface.GetFace();

                }
            }
            catch (Exception e)
            {

            }
        }

        public void ChangeFace(object parameter)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiFace>();

                    ssiInterface.ChangeFace();

                }
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// No IsReady check. It returns the supported faces boxed, or an empty List&lt;string&gt;
        /// on failure.
        /// </summary>
        public IEnumerable<object> ListSupportedInstrumentFaces()
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiFace>();
                var supportList = ssiInterface.ListSupportedInstrumentFaces();
                return supportList.Cast<object>();
            }
            catch (Exception e)
            {

                return new List<string>();
            }
        }

        /// <summary>
        /// turn must implement IJoystickTurn. A wrong type is caught during argument setup and
        /// returns OTHER_FAILURE.
        /// </summary>
        public Task<ReturnCode> StartJoystickAsync(object turn)
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiJoystick>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginStartJoystick,
                            ssiInterface.EndStartJoystick, (IJoystickTurn)turn, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;
                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Stops joystick motion. Success means only that EndStopJoystick completed.
        /// </summary>
        public Task<ReturnCode> StopJoystickAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiJoystick>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginStopJoystick, ssiInterface.EndStopJoystick, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;
                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Blocking joystick start. Casts and library errors are swallowed.
        /// </summary>
        public void StartJoystick(object turn)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiJoystick>();

                    ssiInterface.StartJoystick((IJoystickTurn)turn);

                }
            }
            catch (Exception e)
            {

            }
        }
        public void StopJoystick()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiJoystick>();

                    ssiInterface.StopJoystick();

                }
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// turnType must box JoystickTurnType. Failures are swallowed.
        /// </summary>
        public void CreateTurn(object turnType)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiJoystick>();
                    ssiInterface.CreateTurn((JoystickTurnType)turnType);
                }
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// No IsReady check. It returns the supported turn types boxed, or an empty
        /// List&lt;string&gt; on failure.
        /// </summary>
        public IEnumerable<object> ListSupportedTurnTypes()
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiJoystick>();
                var supportList = ssiInterface.ListSupportedTurnTypes();
                return supportList.Cast<object>();
            }
            catch (Exception e)
            {

                return new List<string>();
            }
        }

        /// <summary>
        /// Joystick turning state boxed, or null when not ready or when reading fails.
        /// </summary>
        public object TurningState
        {
            get
            {
                try
                {
                    if (IsReady)
                    {
                        var ssiInterface = sensor.GetInterface<ISsiJoystick>();
                        return ssiInterface.TurningState;
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Async read of the current target. The boxed result can be passed back to SetTargetAsync,
        /// and failures give null.
        /// </summary>
        public Task<object> GetTargetAsync()
        {
            try
            {
                if (IsReady)
                {
                    TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
                    var ssiInterface = sensor.GetInterface<ISsiTargets>();
                    Task.Factory.FromAsync(ssiInterface.BeginGetTarget, ssiInterface.EndGetTarget, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs.TrySetResult(t.Result);
                            }
                            else
                            {
                                tcs.TrySetResult(null);
                            }
                        });
                    return tcs.Task;
                }
                return Task.FromResult<object>(null);
            }
            catch (Exception e)
            {
                return Task.FromResult<object>(null);
            }
        }


        /// <summary>
        /// target must implement ITarget, for example an object returned by CreateTarget. A wrong
        /// type yields OTHER_FAILURE.
        /// </summary>
        public Task<ReturnCode> SetTargetAsync(object target)
        {
            try
            {
                if (IsReady)
                {
                    TaskCompletionSource<ReturnCode> tcs = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiTargets>();
                    Task.Factory.FromAsync(ssiInterface.BeginSetTarget, ssiInterface.EndSetTarget, (ITarget)target, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs.Task;
                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Blocking target read. It returns null when not ready or when the call throws.
        /// </summary>
        public object GetTarget()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTargets>();
                    return ssiInterface.GetTarget();

                }
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }
        /// <summary>
        /// Blocking target set with the same ITarget cast. Failures are swallowed.
        /// </summary>
        public void SetTarget(object target)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTargets>();
                    ssiInterface.SetTarget((ITarget)target);


                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// targetType must box TargetType. The returned object is the library target, ready for
        /// SetTarget or SetTargetAsync.
        /// </summary>
        public object CreateTarget(object targetType)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTargets>();
                    return ssiInterface.CreateTarget((TargetType)targetType);


                }
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }



        /// <summary>
        /// No IsReady check. The boxed values are what CreateTarget accepts as targetType.
        /// </summary>
        public IEnumerable<object> ListSupportedTargetTypes()
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiTargets>();

                var supportList = ssiInterface.ListSupportedTargetTypes();

                return supportList.Cast<object>();
            }
            catch (Exception e)
            {

                return new List<string>();
            }
        }


        /// <summary>
        /// parameter must box TargetAimingParameterType. The result is the library's parameter
        /// object boxed, or null on any failure.
        /// </summary>
        public Task<object> GetTargetAimingParameterAsync(object parameter)
        {
            try
            {
                if (IsReady)
                {
                    TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
                    var ssiInterface = sensor.GetInterface<ISsiTargetAimingBeta>();
                    Task.Factory.FromAsync(ssiInterface.BeginGetTargetAimingParameter, ssiInterface.EndGetTargetAimingParameter, (TargetAimingParameterType)parameter, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs.TrySetResult(t.Result);
                            }
                            else
                            {
                                tcs.TrySetResult(null);
                            }
                        });
                    return tcs.Task;
                }
                return Task.FromResult<object>(null);
            }
            catch (Exception e)
            {
                return Task.FromResult<object>(null);
            }



        }
        /// <summary>
        /// parameter must implement ITargetAimingParameter, typically from
        /// CreateTargetAimingParameter. A wrong type gives OTHER_FAILURE.
        /// </summary>
        public Task<ReturnCode> SetTargetAimingParameterAsync(object parameter)
        {
            try
            {
                if (IsReady)
                {
                    TaskCompletionSource<ReturnCode> tcs = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiTargetAimingBeta>();
                    Task.Factory.FromAsync(ssiInterface.BeginSetTargetAimingParameter, ssiInterface.EndSetTargetAimingParameter, (ITargetAimingParameter)parameter, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs.Task;
                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Blocking form of the aiming-parameter read. It returns null when not ready or when the
        /// call throws.
        /// </summary>
        public object GetTargetAimingParameter(object parameter)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTargetAimingBeta>();
                    return ssiInterface.GetTargetAimingParameter((TargetAimingParameterType)parameter);

                }
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }
        /// <summary>
        /// Blocking aiming-parameter set. Failures are swallowed.
        /// </summary>
        public void SetTargetAimingParameter(object parameter)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTargetAimingBeta>();
                    ssiInterface.SetTargetAimingParameter((ITargetAimingParameter)parameter);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// parameterType must box TargetAimingParameterType. It returns a fresh parameter for
        /// SetTargetAimingParameter, or null.
        /// </summary>
        public object CreateTargetAimingParameter(object parameterType)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTargetAimingBeta>();
                    return ssiInterface.CreateParameter((TargetAimingParameterType)parameterType);
                }
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }



        /// <summary>
        /// No IsReady check. The boxed values are what CreateTargetAimingParameter accepts.
        /// </summary>
        public IEnumerable<object> ListTargeAimingSupportedParameterTypes()
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiTargetAimingBeta>();

                var supportList = ssiInterface.ListSupportedParameterTypes();

                return supportList.Cast<object>();
            }
            catch (Exception e)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// parameter must implement ISearchParameter, for example from CreateSearchParameter.
        /// Success means only that EndSearch completed without fault.
        /// </summary>
        public Task<ReturnCode> SearchAsync(object parameter)
        {
            try
            {
                if (IsReady)
                {
                    var tcs_search = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiSearch>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginSearch, ssiInterface.EndSearch, (ISearchParameter)parameter, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_search.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_search.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_search.Task;
                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Cancels a single-target search. Success means only that EndCancelSearch completed.
        /// </summary>
        public Task<ReturnCode> CancelSearchAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiSearch>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginCancelSearch, ssiInterface.EndCancelSearch, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;
                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Blocking single-target search. Failures are swallowed.
        /// </summary>
        public void Search(object parameter)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiSearch>();
                    ssiInterface.Search((ISearchParameter)parameter);


                }
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Blocking cancel of a single-target search. Failures are swallowed.
        /// </summary>
        public void CancelSearch()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiSearch>();

                    ssiInterface.CancelSearch();

                }
            }
            catch (Exception e)
            {

            }
        }


        /// <summary>
        /// parameterType must box SearchParameterType. It returns the library's search parameter or
        /// null.
        /// </summary>
        public object CreateSearchParameter(object parameterType)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiSearch>();
                    return ssiInterface.CreateParameter((SearchParameterType)parameterType);
                }
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }



        /// <summary>
        /// No IsReady check. The boxed values are what CreateSearchParameter accepts.
        /// </summary>
        public IEnumerable<object> ListSearchSupportedParameterTypes()
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiSearch>();
                var supportList = ssiInterface.ListSupportedParameterTypes();
                return supportList.Cast<object>();
            }
            catch (Exception e)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Reads SearchState from the multi-target search interface, boxed. It returns null when
        /// not ready or when reading fails.
        /// </summary>
        public object SearchState
        {
            get
            {
                try
                {
                    if (IsReady)
                    {
                        var ssiInterface = sensor.GetInterface<ISsiMultiTargetSearch>();
                        return ssiInterface.SearchState;
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// parameter must be castable to IEnumerable&lt;ISearchParameter&gt;. A
        /// List&lt;ISearchParameter&gt; works, and so does a list of a derived element type through
        /// covariance. A List&lt;object&gt; fails the cast, which gives OTHER_FAILURE.
        /// </summary>
        public Task<ReturnCode> SearchMultiTargetAsync(object parameter)
        {
            try
            {
                if (IsReady)
                {
                    var tcs_search = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiMultiTargetSearch>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginSearch, ssiInterface.EndSearch, (IEnumerable<ISearchParameter>)parameter, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_search.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_search.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_search.Task;
                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Cancels a multi-target search. Success means only that EndCancelSearch completed.
        /// </summary>
        public Task<ReturnCode> CancelSearchMultiTargetAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiMultiTargetSearch>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginCancelSearch, ssiInterface.EndCancelSearch, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;

                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }

        /// <summary>
        /// Blocking multi-target search with the same sequence cast. Failures are swallowed.
        /// </summary>
        public void SearchMultiTarget(object parameter)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiMultiTargetSearch>();
                    ssiInterface.Search((IEnumerable<ISearchParameter>)parameter);


                }
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Blocking cancel of a multi-target search. Failures are swallowed.
        /// </summary>
        public void CancelSearchMultiTarget()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiMultiTargetSearch>();

                    ssiInterface.CancelSearch();

                }
            }
            catch (Exception e)
            {

            }
        }


        /// <summary>
        /// Creates a parameter through the multi-target interface. Collect the results into a
        /// sequence for SearchMultiTarget or SearchMultiTargetAsync.
        /// </summary>
        public object CreateMultiTargetParameter(object parameterType)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiMultiTargetSearch>();
                    return ssiInterface.CreateParameter((SearchParameterType)parameterType);
                }
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }



        /// <summary>
        /// No IsReady check. It returns the multi-target parameter types boxed, or an empty
        /// List&lt;string&gt; on failure.
        /// </summary>
        public IEnumerable<object> ListMultiTargetSupportedParameterTypes()
        {
            try
            {

                var ssiInterface = sensor.GetInterface<ISsiMultiTargetSearch>();
                var supportList = ssiInterface.ListSupportedParameterTypes();
                return supportList.Cast<object>();
            }
            catch (Exception e)
            {
                return new List<string>();
            }
        }

        public object SearchStateMultiTarget
        {
            get
            {
                try
                {
                    if (IsReady)
                    {
                        var ssiInterface = sensor.GetInterface<ISsiMultiTargetSearch>();
                        return ssiInterface.SearchState;
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The settings are built before BeginMeasure, inside the try, so a failed enum mapping in
        /// GetMeasurementSettings gives a null result. A successful observation container is
        /// converted with getOpticalPositionReading. A faulted or cancelled measurement completes
        /// the task with null.
        /// </summary>
        public Task<IOpticalPositionReading> MeasureAsync(OpticalMeasureParam measureParam)
        {
            try
            {
                if (IsReady)
                {
                    var tcs_measurement = new TaskCompletionSource<IOpticalPositionReading>();
                    var ssiInterface = sensor.GetInterface<ISsiMeasurement>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginMeasure, ssiInterface.EndMeasure, GetMeasurementSettings(ssiInterface, measureParam), null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_measurement.TrySetResult(getOpticalPositionReading(t.Result));
                            }
                            else
                            {
                                tcs_measurement.TrySetResult(null);
                            }
                        });
                    return tcs_measurement.Task;
                }
                return Task.FromResult<IOpticalPositionReading>(null);
            }
            catch (Exception e)
            {
                return Task.FromResult<IOpticalPositionReading>(null);
            }
        }

        /// <summary>
        /// Maps the caller's parameters onto library measurement settings. An optional parameter is
        /// added only when the instrument supports it for this measurement type and the caller
        /// enabled it. For example, asking for distance precision on a type that does not support
        /// it silently leaves that parameter out. The result holds between zero and three
        /// parameters.
        /// </summary>
        MeasurementSettings GetMeasurementSettings(ISsiMeasurement ssiInterface , OpticalMeasureParam measureParam)
        {
            List<IMeasurementParameter> lstParameter = new List<IMeasurementParameter>();
            // Converts the application enum to the library enum by member name with a
            // case-sensitive Enum.Parse. A name missing from the library enum throws
            // ArgumentException, which the calling methods catch.
            MeasurementType measurementType = (MeasurementType)Enum.Parse(typeof(MeasurementType), measureParam.MeasurementType.ToString());

            // Support is queried for each parameter type against this specific measurement type,
            // because the supported set can differ between measurement types.
            bool isDistancePrecision = ssiInterface.IsSupported(measurementType, MeasurementParameterType.DistancePrecision);
            bool isDirectionPrecision = ssiInterface.IsSupported(measurementType, MeasurementParameterType.DirectionalPrecision);
            bool isMeasureMode = ssiInterface.IsSupported(measurementType, MeasurementParameterType.Mode);

            if (isDistancePrecision && measureParam.IsDistancePrecision)
            {
                IMeasurementParameterDistancePrecision distancePrecisionParam = (IMeasurementParameterDistancePrecision)ssiInterface.CreateMeasurementParameter(MeasurementParameterType.DistancePrecision);
                distancePrecisionParam.StandardDeviation = measureParam.DistancePrecisionStdDev;
                lstParameter.Add(distancePrecisionParam);
            }

            if (isDirectionPrecision && measureParam.IsDirectionPrecision)
            {
                IMeasurementParameterDirectionalPrecision directionPrecisionParam = (IMeasurementParameterDirectionalPrecision)ssiInterface.CreateMeasurementParameter(MeasurementParameterType.DirectionalPrecision);
                directionPrecisionParam.StandardDeviation = measureParam.DirectionPrecisionStdDev;
                lstParameter.Add(directionPrecisionParam);
            }

            if (isMeasureMode && measureParam.IsMeasureMode)
            {
                IMeasurementParameterMode modeParam = (IMeasurementParameterMode)ssiInterface.CreateMeasurementParameter(MeasurementParameterType.Mode);
                // The mode is mapped by name in the same way as the measurement type. An unmatched
                // name throws before any settings are returned.
                modeParam.Mode = (MeasurementMode)Enum.Parse(typeof(MeasurementMode), measureParam.MeasurementMode.ToString());
                lstParameter.Add(modeParam);
            }

            return new MeasurementSettings(measurementType, lstParameter);
        }
        /// <summary>
        /// Cancels an in-progress measurement. Success means only that EndCancelMeasure completed.
        /// </summary>
        public Task<ReturnCode> CancelMeasureAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiMeasurement>();
                    Task.Factory.FromAsync(ssiInterface.BeginCancelMeasure, ssiInterface.EndCancelMeasure, null)
                        .ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;

                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Blocks until the measurement interface returns an observation container, then converts
        /// it. Not ready, a bad mapping or a library error gives null.
        /// </summary>
        public IOpticalPositionReading Measure(OpticalMeasureParam measureParam)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiMeasurement>();
                    IObservationContainer observationContainer = ssiInterface.Measure(GetMeasurementSettings(ssiInterface, measureParam));
                    return getOpticalPositionReading(observationContainer);
                }
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }
        /// <summary>
        /// Blocking cancel of a measurement. Failures are swallowed.
        /// </summary>
        public void CancelMeasure()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiMeasurement>();
                    ssiInterface.CancelMeasure();
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// measurementParameterType must box the library's MeasurementParameterType. Failures are
        /// swallowed.
        /// </summary>
        public void CreateMeasurementParameter(object measurementParameterType)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiMeasurement>();
                    ssiInterface.CreateMeasurementParameter((MeasurementParameterType)measurementParameterType);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// No IsReady check. It returns the library's measurement types boxed, or an empty
        /// List&lt;string&gt; on failure.
        /// </summary>
        public IEnumerable<object> ListSupportedMeasurementTypes()
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiMeasurement>();
                var supportList = ssiInterface.ListSupportedMeasurementTypes();
                return supportList.Cast<object>();
            }
            catch (Exception e)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// measurementType must box the library enum that the using alias names MeasurementType,
        /// not the application's own measurement type.
        /// </summary>
        public IEnumerable<object> ListSupportedMeasurementParameterTypes(object measurementType)
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiMeasurement>();
                var supportList = ssiInterface.ListSupportedMeasurementParameterTypes((MeasurementType)measurementType);
                return supportList.Cast<object>();
            }
            catch (Exception e)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Current measurement state boxed, or null when not ready or when reading fails.
        /// </summary>
        public object MeasurementState
        {
            get
            {
                try
                {
                    if (IsReady)
                    {
                        var ssiInterface = sensor.GetInterface<ISsiMeasurement>();
                        return ssiInterface.MeasurementState;
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Every observation kind is optional. A missing one leaves its fields at 0, so a container
        /// holding only angles yields SlopeDistance 0 and zero precisions. Angle values, including
        /// their precision and accuracy, go through Radian.ToDegree. Slope distance, its precision
        /// and accuracy, trunnion and sighting are copied unchanged.
        /// </summary>
        OpticalPositionReading getOpticalPositionReading(IObservationContainer observationContainer)
        {

            double angleHz = 0;
            double angleV = 0;
            double slopeDistance = 0;
            double angleHzPrecision = 0;
            double angleVPrecision = 0;
            double slopeDistancePrecision = 0;
            double angleHzAccuracy = 0;
            double angleVAccuracy = 0;
            double slopeDistanceAccuracy = 0;
            double trunnion = 0;
            double sighting = 0;
            // Local DateTime.Now is the fallback. It is replaced by the instrument's TimeUtc when
            // a time observation is present, so the Kind of the time depends on which source was
            // used.
            var time = DateTime.Now;
            if (observationContainer.HasObservation<IAngleObservation>())
            {
                var angleObserv = observationContainer.GetObservation<IAngleObservation>();
                angleHz = angleObserv.Angles.HorizontalAngle;
                angleV = angleObserv.Angles.VerticalAngle;
            }
            if (observationContainer.HasObservation<IDistanceObservation>())
            {
                slopeDistance = observationContainer.GetObservation<IDistanceObservation>().SlopeDistance;
            }
            if (observationContainer.HasObservation<IAnglePrecisionObservation>())
            {
                var angleObserv = observationContainer.GetObservation<IAnglePrecisionObservation>();
                angleHzPrecision = angleObserv.HorizontalAnglePrecision;
                angleVPrecision = angleObserv.VerticalAnglePrecision;
            }
            if (observationContainer.HasObservation<IDistancePrecisionObservation>())
            {
                slopeDistancePrecision = observationContainer.GetObservation<IDistancePrecisionObservation>().SlopeDistancePrecision;
            }
            if (observationContainer.HasObservation<IAngleAccuracyObservation>())
            {
                var angleObserv = observationContainer.GetObservation<IAngleAccuracyObservation>();
                angleHzAccuracy = angleObserv.HorizontalAngleAccuracy;
                angleVAccuracy = angleObserv.VerticalAngleAccuracy;
            }
            if (observationContainer.HasObservation<IDistanceAccuracyObservation>())
            {
                slopeDistanceAccuracy = observationContainer.GetObservation<IDistanceAccuracyObservation>().SlopeDistanceAccuracy;
            }
            if (observationContainer.HasObservation<IDirectionalPrecisionObservation>())
            {
                var directionalPrecision = observationContainer.GetObservation<IDirectionalPrecisionObservation>().DirectionalPrecision;
            }
            // Trunnion and sighting are copied without the degree conversion that the angles above
            // receive.
            if (observationContainer.HasObservation<ITiltObservation>())
            {
                var tiltObserv = observationContainer.GetObservation<ITiltObservation>();
                trunnion = tiltObserv.Trunnion;
                sighting = tiltObserv.Sighting;
            }
            if (observationContainer.HasObservation<ITimeObservation>())
            {
                time = observationContainer.GetObservation<ITimeObservation>().TimeUtc;
            }

            // The same time is passed for both timestamp arguments of the reading.
            return new OpticalPositionReading(time, time, true) {
                HorizontalAngle = Radian.ToDegree(angleHz),
                VerticalAngle = Radian.ToDegree(angleV),
                SlopeDistance = slopeDistance,
                HorizontalAnglePrecision = Radian.ToDegree(angleHzPrecision),
                VerticalAnglePrecision = Radian.ToDegree(angleVPrecision),
                SlopeDistancePrecision = slopeDistancePrecision,
                HorizontalAngleAccuracy = Radian.ToDegree(angleHzAccuracy),
                VerticalAngleAccuracy = Radian.ToDegree(angleVAccuracy),
                SlopeDistanceAccuracy = slopeDistanceAccuracy,
                Trunnion = trunnion,
                Sighting = sighting
            };
        }

        /// <summary>
        /// Parses with the invariant culture. An unparsable string returns default(DateTimeOffset).
        /// SpecifyKind relabels the parsed value as UTC without shifting its clock value, so an
        /// input of 12:00:00 becomes 12:00:00 with a zero offset.
        /// </summary>
        private DateTimeOffset GetDateTimeFromPosition(string time)
        {
            DateTime instrumentTime;
            if (!DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.None, out instrumentTime))
                return default(DateTimeOffset);
            return new DateTimeOffset(DateTime.SpecifyKind(instrumentTime, DateTimeKind.Utc));
        }

        #endregion

        #region Layered Tracking
        private void SsiInterface_NewTrackingObservations(object sender, TrackingObservationsEventArgs e)
        {
            // Forwards the whole tracking args object, boxed as object.
            OnNewTrackingObservations?.Invoke(e);
        }
        /// <summary>
        /// mode must box a TrackingMode, or be null for the first mode the instrument lists. The
        /// cast happens before tracking starts, so an unusable mode leaves tracking off and is
        /// swallowed.
        /// </summary>
        public void StartTracking(object mode = null)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTracking>();
                    ssiInterface.StartTracking(mode != null ? (TrackingMode)mode : ssiInterface.ListSupportedTrackingModes().First());
                    // The subscription happens after StartTracking succeeds. Each successful call
                    // adds another handler, so two calls without StopTracking forward every batch
                    // twice.
                    ssiInterface.NewTrackingObservations += SsiInterface_NewTrackingObservations;
                }
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Stops tracking and then removes one handler subscription. When not ready, nothing is
        /// stopped or removed.
        /// </summary>
        public void StopTracking()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiTracking>();
                    ssiInterface.StopTracking();
                    ssiInterface.NewTrackingObservations -= SsiInterface_NewTrackingObservations;
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// No IsReady check. The boxed values can be passed straight back to StartTracking as its
        /// mode.
        /// </summary>
        public IEnumerable<object> ListSupportedTrackingModes()
        {
            try
            {
                var ssiInterface = sensor.GetInterface<ISsiTracking>();

                var supportList = ssiInterface.ListSupportedTrackingModes();

                return supportList.Cast<object>();
            }
            catch (Exception e)
            {

                return new List<string>();
            }
        }

        /// <summary>
        /// Current tracking state boxed, or null when not ready or when reading fails.
        /// </summary>
        public object TrackingState
        {
            get
            {
                try
                {
                    if (IsReady)
                    {
                        var ssiInterface = sensor.GetInterface<ISsiTracking>();

                        return ssiInterface.TrackingState;


                    }
                    return null;
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }

        #endregion


        /// <summary>
        /// angle goes to the reference-circle interface unchanged. No degree conversion is applied
        /// here, unlike the angles getOpticalPositionReading returns.
        /// </summary>
        public Task<ReturnCode> SetHorizontalAngleAsync(double angle)
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiReferenceCircle>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginSetHorizontalAngle,
                            ssiInterface.EndSetHorizontalAngle, angle, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;

                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Blocking form of setting the horizontal angle. Failures are swallowed.
        /// </summary>
        public void SetHorizontalAngle(double angle)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiReferenceCircle>();
                    ssiInterface.SetHorizontalAngle(angle);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Uses NaN as its failure value. The offset is returned exactly as the adjustment
        /// interface reports it.
        /// </summary>
        public Task<double> GetHorizontalAngleOffsetAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getAngleOffset = new TaskCompletionSource<double>();
                    var ssiInterface = sensor.GetInterface<ISsiHorizontalAngleAdjustment>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginGetHorizontalAngleOffset,
                            ssiInterface.EndGetHorizontalAngleOffset, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getAngleOffset.TrySetResult(t.Result);
                            }
                            else
                            {
                                tcs_getAngleOffset.TrySetResult(double.NaN);
                            }
                        });
                    return tcs_getAngleOffset.Task;


                }
                return Task.FromResult(double.NaN);
            }
            catch (Exception e)
            {
                return Task.FromResult(double.NaN);
            }
        }

        /// <summary>
        /// angleOffset is passed through unconverted. Success means only that
        /// EndSetHorizontalAngleOffset completed.
        /// </summary>
        public Task<ReturnCode> SetHorizontalAngleOffsetAsync(double angleOffset)
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getpressure = new TaskCompletionSource<ReturnCode>();
                    var ssiInterface = sensor.GetInterface<ISsiHorizontalAngleAdjustment>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginSetHorizontalAngleOffset,
                            ssiInterface.EndSetHorizontalAngleOffset, angleOffset, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.Success);
                            }
                            else
                            {
                                tcs_getpressure.TrySetResult(ReturnCode.OTHER_FAILURE);
                            }
                        });
                    return tcs_getpressure.Task;

                }
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
            catch (Exception e)
            {
                return Task.FromResult(ReturnCode.OTHER_FAILURE);
            }
        }
        /// <summary>
        /// Blocking offset read. It returns NaN when not ready or when the call throws.
        /// </summary>
        public double GetHorizontalAngleOffset()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiHorizontalAngleAdjustment>();
                    return ssiInterface.GetHorizontalAngleOffset();


                }
                return double.NaN;
            }
            catch (Exception e)
            {
                return double.NaN;
            }
        }
        /// <summary>
        /// Blocking offset set. Failures are swallowed.
        /// </summary>
        public void SetHorizontalAngleOffset(double angleOffset)
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiHorizontalAngleAdjustment>();
                    ssiInterface.SetHorizontalAngleOffset(angleOffset);
                }
            }
            catch (Exception e)
            {

            }
        }


        #region Partial Corrections Interfaces

        /// <summary>
        /// The generic Begin/End pair is closed over IInstrumentError, so the result is that error
        /// object boxed. Failures give null.
        /// </summary>
        public Task<object> GetInstrumentErrorAsync()
        {
            try
            {
                if (IsReady)
                {
                    var tcs_getInstrumentError = new TaskCompletionSource<object>();
                    var ssiInterface = sensor.GetInterface<ISsiCorrectionValues>();
                    Task.Factory
                        .FromAsync(ssiInterface.BeginGetError<IInstrumentError>,
                            ssiInterface.EndGetError<IInstrumentError>, null).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            {
                                tcs_getInstrumentError.TrySetResult(t.Result);
                            }
                            else
                            {
                                tcs_getInstrumentError.TrySetResult(null);
                            }
                        });
                    return tcs_getInstrumentError.Task;
                }
                return Task.FromResult<object>(null);
            }
            catch (Exception e)
            {
                return Task.FromResult<object>(null);
            }
        }

        /// <summary>
        /// Blocking read of the same IInstrumentError value. It returns null when not ready or when
        /// the call throws.
        /// </summary>
        public object GetInstrumentError()
        {
            try
            {
                if (IsReady)
                {
                    var ssiInterface = sensor.GetInterface<ISsiCorrectionValues>();
                    return ssiInterface.GetError<IInstrumentError>();
                }
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }






        #endregion

        #region prop

        /// <summary>
        /// ReconNected counts as ready, and it is the status OnSensorConnectionStateChanged sets
        /// when the sensor reports Connected. Disconnected, NotStarted and ConnectFailed all make
        /// the guarded operations return their failure values.
        /// </summary>
        public bool IsReady => InstrumentStatus == InstrumentStatus.Ready || InstrumentStatus == InstrumentStatus.ReConnected;

        #endregion
    }
}
