/*
 * Drives a scanning instrument as a sensor over USB or Wi-Fi TCP. Connect points the instrument's
 * link layer at a host and port, checks that the instrument answers, builds the interface objects
 * its hardware reports, and then starts a long-running polling loop. The polling loop turns
 * status, task, error, tilt, position and battery readings into events and feeds task changes to
 * the scanner interface. The loop shares _lastTask and _lastError with CheckSensorBusy. Disconnect
 * and CancelConnect stop the loop before tearing down the interfaces and the link layer. The
 * remaining methods turn the instrument's scan, panorama and project records into driver file
 * infos and download project files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Connection;
using Brimeto.Ssi.DriverCommon.Interfaces.Files;
using Brimeto.Ssi.DriverCommon.MemoryWipe;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Files;
using Brimeto.Ssi.Interfaces.Tilt;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.Vision;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Vision;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries
{
    internal sealed class XSeriesSensorImpl : SensorBase
    {
        /// <summary>
        /// Supplies the license name that each logger is created with.
        /// </summary>
        private readonly DriverBase _xSeriesDriver;

        /// <summary>
        /// Default hosts and port returned by CreateConnectionParameter; Connect uses whatever the
        /// settings finally carry.
        /// </summary>
        private const string IPWifi = "192.168.43.1";
        private const string IPUsb = "192.168.42.1";
        private const int Port = 34567;

        /// <summary>
        /// Filled by InitInterfaces on a successful connect and emptied by RollBack. GetInterface
        /// returns the first entry of a matching type, so insertion order decides which object is
        /// found.
        /// </summary>
        private readonly List<ISsiInterface> _interfaces = new List<ISsiInterface>();

        /// <summary>
        /// Typed references to the interfaces that the polling loop and RollBack call directly.
        /// Each stays null until InitInterfaces creates it, which is why every use goes through a
        /// null check.
        /// </summary>
        private SsiPower _ssiPower;
        private SsiScanner _ssiScanner;
        private SsiTargets _ssiTargets;
        private SsiInstrumentFiles _ssiInstrumentFiles;
        private SsiIdleAngles _ssiIdleAngles;
        private SsiServo _ssiServo;
        private SsiJoystick _ssiJoystick;
        private SsiFace _ssiFace;
        private SsiMeasurement _ssiMeasurement;
        private SsiInternalMotionSensor _ssiMotion;
        private SsiTilt _ssiTilt;
        private SsiCalibration _ssiCalibration;
        private SsiTiltCompensator _ssiTiltCompensator;
        private SsiDiagnostics _ssiDiagnostics;
        
        /// <summary>
        /// _cmdThreadRunning is both the loop condition and the stop request. The event is set once
        /// the loop has exited, so StopCmdThread can wait for it.
        /// </summary>
        private Task _cmdThread;
        private bool _cmdThreadRunning;
        private readonly AutoResetEvent _areCmdThreadTerminated = new AutoResetEvent(false);
        
        public XSeriesInstrument Instrument { get; }

        /// <summary>
        /// Latest scan or image task seen by the polling loop, or null when the current task is of
        /// another kind. CheckSensorBusy reads it.
        /// </summary>
        private ScanTaskInfo _lastTask;
        /// <summary>
        /// Last error raised as an event; an error of the same type is not raised again until the
        /// instrument reports no error.
        /// </summary>
        private SsiException _lastError;
        /// <summary>
        /// While true, the next movement reading raises an error event. It is reset once the
        /// instrument stops reporting movement.
        /// </summary>
        private bool _newMovementError = true;

        public event EventHandler<IdleAnglesEventArgs> IdleAnglesChanged;
        public event EventHandler<TiltChangedEventArgs> TiltChanged;
        public event EventHandler<PositionInfo> PositionChanged;

        /// <summary>
        /// The logger starts without a file path; Connect replaces it when the diagnostic settings
        /// carry a log file path.
        /// </summary>
        public XSeriesSensorImpl(DriverBase xSeriesDriver)
        {
            _xSeriesDriver = xSeriesDriver;
            Logger = new MyLogger(_xSeriesDriver.LicenseName);
            Instrument = new XSeriesInstrument(InfoLog);
        }

        protected override void Dispose(bool disposing)
        {
           
        }

        /// <summary>
        /// Guarded by the running flag, so a second call while the loop runs starts nothing. The
        /// flag is only set inside the task, so two calls made before the task starts could both
        /// start a loop.
        /// </summary>
        private void StartCmdThread()
        {
            if (!_cmdThreadRunning)
            {
                _cmdThread = Task.Factory.StartNew(() => CmdWorkThread(), TaskCreationOptions.LongRunning);
            }
        }

        /// <summary>
        /// Clears the flag, then blocks until the loop signals that it has ended.
        /// </summary>
        private void StopCmdThread()
        {
            if (_cmdThreadRunning)
            {
                _cmdThreadRunning = false;
                // If this runs on the polling task itself, for example from an event handler it
                // raised, waiting would never end because the signal is only set after the loop
                // returns. The wait is skipped in that case. A null CurrentId means the caller is
                // not inside a task, so it does wait.
                if (Task.CurrentId == null || Task.CurrentId != _cmdThread?.Id)
                {
                    _areCmdThreadTerminated.WaitOne();
                }
            }
        }

        /// <summary>
        /// Each pass checks status, then angles, laser, tilt, task, movement, error, position and
        /// battery, in that order. A failed status check or an unreadable task skips everything
        /// after it for that pass.
        /// </summary>
        private void CmdWorkThread()
        {
            _cmdThreadRunning = true;
            // Never set, so WaitOne with a timeout works as an interruptible sleep.
            var connErrTimer = new ManualResetEvent(false);

            while (_cmdThreadRunning)
            {
                // While the instrument reports itself busy, each pass is slowed by 500 ms.
                var calibrationMode = Instrument.CheckInstrumentBusyState();
                if (calibrationMode)
                {
                    connErrTimer.WaitOne(500);
                }

                try
                {
                    // The status result drives ConnectionState: success moves Error back to Open,
                    // failure moves Open to Error and retries after 1 s. Other states, such as
                    // Connecting or Disconnecting, are left unchanged.
                    if (Instrument.UpdateStatusInfo())
                    {
                        if (ConnectionState == ConnectionState.Error)
                        {
                            ConnectionState = ConnectionState.Open;
                        }
                    }
                    else
                    {
                        if (ConnectionState == ConnectionState.Open)
                        {
                            ConnectionState = ConnectionState.Error;
                        }
                        connErrTimer.WaitOne(1000);
                        continue;
                    }

                    // Every successful pass raises IdleAnglesChanged, whether or not the angles
                    // changed.
                    Instrument.GetIdleAngles(out var horiz, out var verti, out var laserOn);
                    var sphericalAngles = new SphericalAngles(horiz, verti);

                    IdleAnglesChanged?.Invoke(this, new IdleAnglesEventArgs(sphericalAngles));

                    if (_ssiTargets != null)
                    {
                        _ssiTargets.HandleLaserChange(laserOn);
                    }

                    // Tilt is only read when someone subscribes. Without a tilt interface, the
                    // event still fires with a null tilt.
                    if (TiltChanged != null)
                    {
                        var tilt = _ssiTilt?.GetTilt();
                        TiltChanged.Invoke(this, new TiltChangedEventArgs(tilt));    
                    }

                    // A null ID means the task could not be read, so the pass ends here. An ID of
                    // -1 means no task; currentTask then stays null and scanTask stays null.
                    var taskId = Instrument.GetTaskID();
                    if (taskId == null)
                    {
                        continue;
                    }

                    TaskInfo currentTask = null;
                    ScanTaskInfo scanTask = null;
                    if (taskId.Value != -1)
                    {
                        var task = Instrument.UpdateCurrentTask();
                        if (task == null)
                        {
                            continue;
                        }
                        currentTask = task;
                    }

                    // Only scan and image tasks are fetched as ScanTaskInfo. Other task kinds
                    // leave scanTask null, which the scanner interface receives as "no scan".
                    if (currentTask?.TaskType == TaskType.scan || currentTask?.TaskType == TaskType.image)
                    {
                        scanTask = Instrument.GetCurrentTask(currentTask.Id);
                    }

                    // The diagnostics interface is running only while a calibration-report or
                    // diagnostic task is in the running state; in every other case it is told it
                    // is not running.
                    if (currentTask?.TaskType == TaskType.calibrationReport ||
                              currentTask?.TaskType == TaskType.diagnostic)
                    {
                        _ssiDiagnostics?.UpdateRunState(currentTask.State == InternalState.running);
                    }
                    else
                    {
                        _ssiDiagnostics?.UpdateRunState(false);
                    }

                    _ssiScanner?.HandleScanStateChange(scanTask);

                    // The scanner is told about a change when the task differs from the recorded
                    // one or when a recorded task has disappeared. _lastTask then records
                    // scanTask, so it is null for any non-scan, non-image task.
                    if (!Equals(_lastTask, currentTask) || (_lastTask != null && currentTask == null))
                    {
                        var lastScanTask = _lastTask;
                        _lastTask = scanTask;
                        _ssiScanner?.HandleTaskChange(lastScanTask, scanTask);
                    }

                    // A movement error is raised once per movement episode: the flag clears on the
                    // first report and is set again when movement is no longer reported.
                    if (Instrument.GetMovement())
                    {
                        if (_newMovementError)
                        {
                            OnErrorOccurred(new SensorErrorEventArgs(this, new MovementException()));
                            _newMovementError = false;
                        }
                    }
                    else
                    {
                        _newMovementError = true;
                    }

                    // Errors are deduplicated by exception type. For example, two consecutive
                    // EnvironmentExceptions raise one event, but an error of another type, or the
                    // same type after a pass with no error, raises again.
                    var error = Instrument.GetLastError();
                    if (error != null)
                    {
                        if (_lastError == null || error.GetType() != _lastError.GetType())
                        {
                            _lastError = error;
                            OnErrorOccurred(new SensorErrorEventArgs(this, _lastError));

                            // A dark-environment report is also forwarded to the scanner, but only
                            // when the error is newly raised.
                            if (_lastError is EnvironmentException enex)
                            {
                                if (enex.IsDarkEnvironment)
                                {
                                    _ssiScanner?.HandleDarkEnvironment();
                                }
                            }
                        }
                    }
                    else
                    {
                        _lastError = null;
                    }

                    // Position and battery are pushed on every successful pass. The battery event
                    // only exists if _ssiPower was created, which InitInterfaces does only when
                    // the battery level read at connect time was non-zero.
                    PositionChanged?.Invoke(this, Instrument.GetImuData());

                    _ssiPower?.FireTSBatteryEvent(Instrument.GetBatteryLevel());
                }
                catch (Exception ex)
                {
                    // Any exception in a pass is logged and polling continues with the next pass.
                    ErrorLog(ILogger.GetMethodName("CmdWorkThread"), ex);
                }
            }
            // Releases a StopCmdThread caller waiting for the loop to end.
            _areCmdThreadTerminated.Set();
        }

        /// <summary>
        /// Builds the interface list from what the instrument reports at connect time. The
        /// hardware-info and capability queries must run first, because later checks such as
        /// Capabilities.IsDiagnosticSupported read their results.
        /// </summary>
        private void InitInterfaces()
        {
            _interfaces.Clear();

            var hardwareInfoSuccess = Instrument.InitHardwareInfo();
            if (hardwareInfoSuccess)
            {
                _interfaces.Add(new SsiSensorProperties(this));
            }

            Instrument.InitCapabilities();

            var checkWifiInterface = Instrument.CheckWifiInterface();
            if (checkWifiInterface)
            {
                _interfaces.Add(new SsiWifiConfiguration(this));
            }

            _ssiInstrumentFiles = new SsiInstrumentFiles(this);
            _interfaces.Add(_ssiInstrumentFiles);

            // A battery level of exactly zero is taken as "no power interface"; that level is read
            // only once, here.
            if (Instrument.GetBatteryLevel() != 0)
            {
                _ssiPower = new SsiPower(this);
                _interfaces.Add(_ssiPower);
            }

            _ssiTargets = new SsiTargets(this);
            _interfaces.Add(_ssiTargets);

            _ssiScanner = new SsiScanner(this);
            _interfaces.Add(_ssiScanner);

            _ssiMeasurement = new SsiMeasurement(this);
            _interfaces.Add(_ssiMeasurement);

            _interfaces.Add(new SsiVision(this));

            _ssiIdleAngles = new SsiIdleAngles(this);
            _interfaces.Add(_ssiIdleAngles);

            // Tilt, calibration and tilt-compensator interfaces all depend on the same tilt check.
            var checkTiltInterface = Instrument.CheckTiltInterface();
            if (checkTiltInterface)
            {
                _ssiTilt = new SsiTilt(this);
                _interfaces.Add(_ssiTilt);
            }

            _ssiServo = new SsiServo(this);
            _interfaces.Add(_ssiServo);

            _ssiJoystick = new SsiJoystick(this);
            _interfaces.Add(_ssiJoystick);

            _ssiFace = new SsiFace(this);
            _interfaces.Add(_ssiFace);

            _ssiMotion = new SsiInternalMotionSensor(this);
            _interfaces.Add(_ssiMotion);

            if (Instrument.CheckTiltInterface())
            {
                _ssiCalibration = new SsiCalibration(this);
                _interfaces.Add(_ssiCalibration);

                _ssiTiltCompensator = new SsiTiltCompensator(this);
                _interfaces.Add(_ssiTiltCompensator);
            }

            // Diagnostics is added only when supported. Otherwise _ssiDiagnostics stays null and
            // the polling loop's diagnostics updates do nothing.
            if (Instrument.Capabilities.IsDiagnosticSupported)
            {
                _ssiDiagnostics = new SsiDiagnostics(this);
                _interfaces.Add(_ssiDiagnostics);
            }
        }

        /// <summary>
        /// Returns the first interface assignable to T, or the default (null) when none matches.
        /// </summary>
        private T GetInterfaceInternal<T>() where T : ISsiInterface
        {
            return _interfaces.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Throws NotConnectedException unless the state is Open or Disconnecting.
        /// </summary>
        public override T GetInterface<T>()
        {
            CheckConnection();
            return GetInterfaceInternal<T>();
        }

        /// <summary>
        /// Deferred query over the live list, so it reflects the interfaces present when it is
        /// enumerated, which is none after a disconnect.
        /// </summary>
        public override IEnumerable<InterfaceType> ListSupportedInterfaceTypes()
        {
            return _interfaces.Select(x => x.InterfaceType);
        }

        protected override ILogger Logger { get; set; }

        /// <summary>
        /// Unwraps one level of AggregateException, then maps NotSupportedException to
        /// OperationNotSupportedException with the same message. Every other exception,
        /// SsiException included, is passed to the base handler unchanged.
        /// </summary>
        public void LogAndThrowException(string tag, Exception ex, string format, params object[] args)
        {
            if (ex is AggregateException)
                ex = ex.InnerException;

            switch (ex)
            {
                case SsiException _:
                    base.LogAndThrowException(tag, ex, format, args);
                    break;
                case NotSupportedException _:
                    base.LogAndThrowException(tag, new OperationNotSupportedException(ex.Message), format, args);
                    break;
                default:
                    base.LogAndThrowException(tag, ex, format, args);
                    break;
            }
        }

        /// <summary>
        /// Only Off is listed; Disconnect takes the same path for every mode.
        /// </summary>
        public override IEnumerable<DisconnectMode> ListSupportedDisconnectModes() => new List<DisconnectMode>
        {
            DisconnectMode.Off
        };

        public override IEnumerable<ConnectionType> ListSupportedConnectionTypes() => new List<ConnectionType>
        {
            ConnectionType.UsbTcpConnection,
            ConnectionType.WifiServerConnection
        };

        /// <summary>
        /// Each connection type accepts its own address parameter plus diagnostic settings; any
        /// other type yields an empty list.
        /// </summary>
        public override IEnumerable<ConnectionParameterType> ListSupportedConnectionParameterTypes(
            ConnectionType connectionType) => connectionType switch
            {
                ConnectionType.UsbTcpConnection => new List<ConnectionParameterType>
                {
                    ConnectionParameterType.UsbIPSettings,
                    ConnectionParameterType.DiagnosticSettings
                },
                ConnectionType.WifiServerConnection => new List<ConnectionParameterType>
                {
                    ConnectionParameterType.WifiSettings,
                    ConnectionParameterType.DiagnosticSettings
                },
                _ => new List<ConnectionParameterType>()
            };
        
        /// <summary>
        /// Address parameters are pre-filled with the class's default host and port; diagnostic
        /// settings start empty. Any other parameter type throws NotSupportedException.
        /// </summary>
        public override IConnectionParameter CreateConnectionParameter(
            ConnectionParameterType connectionParameterType)
        {
            switch (connectionParameterType)
            {
                case ConnectionParameterType.UsbIPSettings:
                    return new ConnectionParameterIPSettings {Host = IPUsb, Port = Port};
                case ConnectionParameterType.WifiSettings:
                    return new ConnectionParameterWifiSettings {Host = IPWifi, Port = Port};
                case ConnectionParameterType.DiagnosticSettings:
                    return new ConnectionParameterDiagnosticSettings();
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Null settings throw, as does connecting while already Open. The state is set to
        /// Connecting before any parameter is read.
        /// </summary>
        public override void Connect(ConnectionSettings connectionSettings)
        {
            if (connectionSettings == null)
            {
                throw new ArgumentNullException();
            }

            if (ConnectionState == ConnectionState.Open)
            {
                throw new AlreadyConnectedException("Instrument is already connected.");
            }

            ConnectionState = ConnectionState.Connecting;

            var diagnosticSettings = connectionSettings.GetParameter<ConnectionParameterDiagnosticSettings>();

            // When a log path is given, it replaces the logger before any connection work, so the
            // rest of the connect is logged to that file.
            if (diagnosticSettings != null && diagnosticSettings.Contains("SSILogFilePath"))
            {
                Logger = new MyLogger(_xSeriesDriver.LicenseName, diagnosticSettings.Get<string>("SSILogFilePath"));
            }
            
            string host;
            int port;

            // Host and port come from the parameter matching the connection type; an unknown type
            // throws ArgumentOutOfRangeException.
            switch (connectionSettings.ConnectionType)
            {
                case ConnectionType.UsbTcpConnection:
                    var usbSettings = connectionSettings.GetParameter<IConnectionParameterIPSettings>();
                    host = usbSettings.Host;
                    port = usbSettings.Port;
                    break;

                case ConnectionType.WifiServerConnection:
                    var wifiSettings = connectionSettings.GetParameter<IConnectionParameterWifiSettings>();
                    host = wifiSettings.Host;
                    port = wifiSettings.Port;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            Instrument.SetLinkLayer(host, port);

            // A first status query decides success. Interfaces are built before the state becomes
            // Open, and the polling loop starts last so that it finds them.
            if (Instrument.UpdateStatusInfo())
            {
                InitInterfaces();
                ConnectionState = ConnectionState.Open;
                StartCmdThread();
            }
            else
            {
                // On failure, the state is set back to Close before the ConnectionException is
                // thrown.
                ConnectionState = ConnectionState.Close;
                LogAndThrowException(ILogger.GetMethodName("Connect"),
                    new Connection.ConnectionException("Not Connected", 0), "");
            }
        }

        /// <summary>
        /// Same teardown as Disconnect, except that the state goes straight to Close without
        /// passing through Disconnecting.
        /// </summary>
        public override void CancelConnect()
        {
            RollBack(false);
        }

        public override void Disconnect()
        {
            Disconnect(DisconnectMode.Off);
        }

        /// <summary>
        /// The mode argument is not used.
        /// </summary>
        public override void Disconnect(DisconnectMode disconnectMode)
        {
            RollBack(true);
        }

        /// <summary>
        /// The polling loop is stopped first, so it no longer reads the instrument or calls
        /// interfaces while they are cancelled and cleared and the link layer is cleaned up.
        /// </summary>
        private void RollBack(bool disconnect)
        {
            StopCmdThread();

            if (disconnect)
            {
                ConnectionState = ConnectionState.Disconnecting;
            }

            _ssiServo?.CancelTurnTo();
            _ssiMeasurement?.CancelMeasure();
            _interfaces?.Clear();

            Instrument.Cleanup(); // cleanup the link layer
            
            ConnectionState = ConnectionState.Close;
        }

        internal void CheckConnection()
        {
            if (ConnectionState != ConnectionState.Open && ConnectionState != ConnectionState.Disconnecting)
            {
                LogAndThrowException(ILogger.GetMethodName("CheckConnection"), new NotConnectedException("No Connection"), "");
            }
        }

        /// <summary>
        /// Refreshes status first so that the storage readings are current. forceWritable skips
        /// both the writability check and the free-space check. For example, 100 MB free with
        /// forceWritable false is below 128*1024*1024 bytes, so InternalStorageException is thrown
        /// with the free-space flag set.
        /// </summary>
        internal void CheckSDCard(bool forceWritable = false)
        {
            Instrument.UpdateStatusInfo();
            var cardNotPresent = !Instrument.StorageIsPresent();
            var cardNotWritable = !Instrument.StorageIsWritable() && !forceWritable;
            var fileSystemNotSupported = Instrument.FileSystem() == FileSystem.notSupported || Instrument.FileSystem() == FileSystem.undefined;
            var cardFreeSpace = !forceWritable && Instrument.SdCardFreeSpace() < 128*1024*1024; // 128MB
            if (cardNotPresent || cardNotWritable || fileSystemNotSupported || cardFreeSpace)
            {
                var internalStorageException = new InternalStorageException(cardNotPresent, cardNotWritable, fileSystemNotSupported, cardFreeSpace);
                LogAndThrowException(ILogger.GetMethodName("CheckSDCard"), internalStorageException, "");
            }
        }

        /// <summary>
        /// Busy when the recorded task has an ID other than -1 and is not paused, or when the
        /// instrument itself reports busy. setInstrumentBusy is passed on to that check;
        /// ReleaseInstrumentBusy is the matching release.
        /// </summary>
        public void CheckSensorBusy(bool setInstrumentBusy = false)
        {

            if (_lastTask != null && _lastTask.Id != -1 && _lastTask.State != InternalState.paused)
            {
                LogAndThrowException(ILogger.GetMethodName("CheckSensorBusy"), new SensorBusyException(), "");
            }

            if (Instrument.InstrumentIsBusy(setInstrumentBusy))
            {
                LogAndThrowException(ILogger.GetMethodName("CheckSensorBusy"), new SensorBusyException(), "");
            }

        }

        public void ReleaseInstrumentBusy()
        {
            Instrument.ReleaseInstrumentBusy();
        }

        /// <summary>
        /// Reaches the panorama through the matching scan record's ImageId, and returns null when
        /// no scan matches.
        /// </summary>
        private ImageInfo FindImageInfoFromTask(string fileName)
        {
            var scanInfo = FindScanInfoFromTask(fileName);
            if (scanInfo == null)
            {
                return null;
            }
            return Instrument.ReadPanoramaFile(scanInfo.ImageId);
        }

        /// <summary>
        /// Strips the extension, then returns the last file-list entry whose Tzf path contains the
        /// base name. For "12.tzf" that is any entry containing "12", and the latest such entry
        /// wins.
        /// </summary>
        private ScanInfo FindScanInfoFromTask(string fileName)
        {
            var scanFileName = fileName;
            var extensionIndex = scanFileName.LastIndexOf(".", StringComparison.Ordinal);
            if (extensionIndex != -1)
            {
                scanFileName = scanFileName.Substring(0, extensionIndex);
            }
            return Instrument.ReadFileList().FindLast(si => si.Tzf.File.Contains(scanFileName));
        }

        /// <summary>
        /// Returns null when the record or its file path is missing. The capture count, mosaic
        /// layout and HDR flag are inferred from the file size.
        /// </summary>
        internal XSeriesPanoramaFileInfo XSeriesFileInfoFromImageInfo(ImageInfo panoramaFileInfo)
        {
            if (string.IsNullOrEmpty(panoramaFileInfo?.File))
            {
                return null;
            }

            var camDef = new CameraDefault(this, CameraInformation.OutputEqualsInput);

            var para = new List<ICaptureParameter>();
            var isHdr = panoramaFileInfo.ColorMode == ColorMode.HDR;

            SplitFileAndPathName(panoramaFileInfo.File, out var fileName, out var path, out var extension);

            // A non-numeric file name leaves the panorama ID at 0.
            int.TryParse(fileName, out var panoramaId);

            var capture = NumberOfMosaicImages._6Pos_15Pics;
            var numCaptures = 0;
            // Six ascending size bands: the first three are non-HDR and the next three HDR, each
            // with 15, 20 or 30 captures. For example, 100,000,000 bytes is past the third limit
            // but under the fourth, giving 15 captures with HDR. At 254803968 bytes or more,
            // numCaptures stays 0, the layout stays at 15 pictures, and HDR keeps its value from
            // ColorMode.
            if (panoramaFileInfo.FileSize < 42991616)
            {
                numCaptures = 15;
                capture = NumberOfMosaicImages._6Pos_15Pics;
                isHdr = false;
            }
            else if (panoramaFileInfo.FileSize < 56623104)
            {
                numCaptures = 20;
                capture = NumberOfMosaicImages._8_Pos_20Pics;
                isHdr = false;
            }
            else if (panoramaFileInfo.FileSize < 84934656)
            {
                numCaptures = 30;
                capture = NumberOfMosaicImages._12_Pos_30Pics;
                isHdr = false;
            }
            else if (panoramaFileInfo.FileSize < 127926272)
            {
                numCaptures = 15;
                capture = NumberOfMosaicImages._6Pos_15Pics;
                isHdr = true;
            }
            else if (panoramaFileInfo.FileSize < 169869312)
            {
                numCaptures = 20;
                capture = NumberOfMosaicImages._8_Pos_20Pics;
                isHdr = true;
            }
            else if (panoramaFileInfo.FileSize < 254803968)
            {
                numCaptures = 30;
                capture = NumberOfMosaicImages._12_Pos_30Pics;
                isHdr = true;
            }

            // The same layout and HDR flag are used for both the camera and the panorama
            // parameter.
            para.Add(camDef.CreateCaptureParameterInternal(CaptureParameterType.Camera,
                WhiteBalanceMode.mode_1, false, capture, isHdr));
            para.Add(camDef.CreateCaptureParameterInternal(CaptureParameterType.Panorama,
                WhiteBalanceMode.mode_1, false, capture, isHdr));

            var xsfileInfo = new XSeriesPanoramaFileInfo
            {
                Path = path,
                Name = fileName + "." + extension,
                Size = (uint) panoramaFileInfo.FileSize,
                PanoramaId = panoramaId,
                NumberOfCaptures = numCaptures,
                Id = panoramaFileInfo.Id,
                PanoramaParameter = para
            };

            // The thumbnail is fetched only when the function is invoked, using the captured
            // record ID.
            if (Instrument.Capabilities.IsPanoramaThumbnailsSupported)
            {
                xsfileInfo.ThumbnailFunction = i => Instrument.GetPanoramaThumbnail(panoramaFileInfo.Id, i);
            }

            return xsfileInfo;
        }

        /// <summary>
        /// Returns null for a null record or an empty Tzf path. Building the scan parameters needs
        /// _ssiScanner, which exists only after a successful connect. The color flag is on unless
        /// the image's ColorMode is OFF.
        /// </summary>
        internal XSeriesScanFileInfo XSeriesFileInfoFromScanInfo(ScanInfo instrFileInfo)
        {
            if (instrFileInfo == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(instrFileInfo.Tzf.File))
            {
                return null;
            }
            SplitFileAndPathName(instrFileInfo.Tzf.File, out var fileName, out var filePath, out var extension);

            var para =
                _ssiScanner.CreateScanParameterInternal(filePath,
                    instrFileInfo.ImageInfo.ColorMode != ColorMode.OFF, instrFileInfo.ScanMode, 0);
            // A non-numeric file name gives ScanId 0.
            int.TryParse(fileName, out var number);

            var xsfileInfo = new XSeriesScanFileInfo
            {
                Path = filePath,
                Name = fileName + "." + extension,
                Size = (uint) instrFileInfo.Tzf.FileSize,
                ScanId = number,
                Id = instrFileInfo.Id,
                ScanParameter = para,
                PreviewImageFunction = () => Instrument.GetScanThumbnail(instrFileInfo.Id)
            };

            return xsfileInfo;
        }

        /// <summary>
        /// Only "/" separates folders. For example, "proj/12.tzf" gives path "proj", name "12" and
        /// extension "tzf". "12" alone gives path "", name "12" and extension "".
        /// </summary>
        private static void SplitFileAndPathName(string fullPath, out string fileName, out string filePath, out string extension)
        {
            const string driveSeparator = @"/";
            const string extensionSep = @".";

            var index = fullPath.LastIndexOf(driveSeparator, StringComparison.Ordinal);

            if (index == -1)
            {
                fileName = fullPath;
                filePath = "";
            }
            else
            {
                filePath = fullPath.Substring(0, index);
                fileName = fullPath.Substring(index + 1, fullPath.Length - index - 1);
            }

            extension = "";
            var extensionIndex = fileName.LastIndexOf(extensionSep, StringComparison.Ordinal);

            if (extensionIndex != -1)
            {
                extension = fileName.Substring(extensionIndex + 1, fileName.Length - extensionIndex - 1);
                fileName = fileName.Substring(0, extensionIndex);
            }
        }

        /// <summary>
        /// Only scan and image tasks produce a file info; a null task or any other kind returns
        /// null.
        /// </summary>
        public XSeriesFileInfo CreateFileFromTask(ScanTaskInfo lastTask)
        {
            switch (lastTask?.TaskType)
            {
                case TaskType.scan:
                    {
                        var instrFileInfo = FindScanInfoFromTask(lastTask.File);
                        if (instrFileInfo != null)
                        {
                            // The task's requested color mode overwrites the record's, so the scan
                            // parameters reflect what was requested.
                            instrFileInfo.ImageInfo.ColorMode = lastTask.ScanRequest.ColorMode;
                        }
                        return XSeriesFileInfoFromScanInfo(instrFileInfo);
                    }
                case TaskType.image:
                    {
                        var imageInfo = FindImageInfoFromTask(lastTask.File);
                        return XSeriesFileInfoFromImageInfo(imageInfo);
                    }
            }

            return null;
        }

        /// <summary>
        /// Returns a new list holding the instrument's file records.
        /// </summary>
        internal IEnumerable<Info> InitialReadFileListInternal()
        {
            return new List<Info>(Instrument.ReadFileList());
        }

        /// <summary>
        /// With no folder, this lists the root: known projects plus one folder entry per file path,
        /// each accumulating its files' names and sizes. With a folder, it lists the scans whose
        /// path equals the folder name, each followed by its panorama when color is on. Progress is
        /// always reported with 0.
        /// </summary>
        internal IEnumerable<XSeriesFileInfo> ReadFileListInternal(IFolderInfo currentFolder,
            Action<int, IFileInfo> onReadFileListProgress)
        {
            var infos = new List<XSeriesFileInfo>();
            // for project we need to prepare an extra list, that we dont have folders is the main list
            if (currentFolder == null)
            {
                // Project entries start empty with size 0. Because files are later matched to
                // entries by name, files whose path equals a project name add to that project's
                // entry.
                var projectList = Instrument.ReadProjectList();
                foreach (var projectInfo in projectList)
                {
                    var fileInfo = new XSeriesProjectInfo
                    {
                        Name = projectInfo.ProjectName,
                        ProjectUuid = projectInfo.ProjectUUID,
                        NextProjectScanID = projectInfo.NextProjectScanID,
                        Path = "",
                        ProjectImageFunction = () => Instrument.GetProjectImage(projectInfo.ProjectName),
                        FilesInside = new List<string>(),
                        Size = 0
                    };
                    infos.Add(fileInfo);
                }
            }

            var fileList = Instrument.ReadFileList();
            foreach (var instrFileInfo in fileList)
            {
                SplitFileAndPathName(instrFileInfo.Tzf.File, out var fileName, out var filePath, out var extension);
                // The folder name must match the file's path exactly, using an ordinal comparison.
                if (currentFolder != null && string.Compare(currentFolder.Name, filePath,
                        StringComparison.Ordinal) == 0)
                {
                    var fileInfo = XSeriesFileInfoFromScanInfo(instrFileInfo);
                    infos.Add(fileInfo);
                    onReadFileListProgress?.Invoke(0, fileInfo);

                    var imageInfo = instrFileInfo.ImageInfo;

                    if (imageInfo == null || imageInfo.ColorMode == ColorMode.OFF) continue;
                    {
                        var panoramaFile = XSeriesFileInfoFromImageInfo(imageInfo);
                        if (panoramaFile == null) continue;
                        infos.Add(panoramaFile);
                        onReadFileListProgress?.Invoke(0, panoramaFile);
                    }
                }

                // for projects we additionally need to get the folder information. We must check all files and count the file size
                if (currentFolder != null) continue;
                // Looks up the entry named after the file's path. SingleOrDefault throws if two
                // entries share that name; when no project entry matches, a new folder entry is
                // created from this file.
                if (infos.SingleOrDefault(f => string.Compare(f.Name, filePath, StringComparison.Ordinal) == 0) is not
                    XSeriesProjectInfo projFolder)
                {
                    var projectFolder = new XSeriesProjectInfo
                    {
                        Name = filePath,
                        Path = "",
                        ProjectImageFunction = () => Instrument.GetProjectImage(filePath),
                        FilesInside = new[] {instrFileInfo.Tzf.File},
                        Size = (uint) instrFileInfo.Tzf.FileSize
                    };


                    // A file's panorama is counted toward its folder only when its color mode is
                    // not OFF.
                    if (instrFileInfo.ImageInfo.ColorMode != ColorMode.OFF)
                    {
                        projectFolder.Size += (uint) instrFileInfo.ImageInfo.FileSize;
                        projectFolder.FilesInside = projectFolder.FilesInside.Concat(new[] {instrFileInfo.ImageInfo.File});
                    }

                    // Project metadata is fetched by folder name only on instruments that support
                    // project structure.
                    if (Instrument.Capabilities.IsProjectStructureSupported)
                    {
                        var info = Instrument.GetProject(filePath);
                        projectFolder.Id = info.Id;
                        projectFolder.NextProjectScanID = info.NextProjectScanID;
                        projectFolder.ProjectUuid = info.ProjectUUID;
                    }

                    infos.Add(projectFolder);
                }
                else
                {
                    // Later files in the same path append their names and add their sizes to the
                    // existing folder. Sizes are summed as uint.
                    projFolder.FilesInside = projFolder.FilesInside.Concat(new[] {instrFileInfo.Tzf.File});
                    projFolder.Size += (uint) instrFileInfo.Tzf.FileSize;

                    if (instrFileInfo.ImageInfo.ColorMode != ColorMode.OFF)
                    {
                        projFolder.Size += (uint) instrFileInfo.ImageInfo.FileSize;
                        projFolder.FilesInside = projFolder.FilesInside.Concat(new[] {instrFileInfo.ImageInfo.File});
                    }
                }
            }

            // Show progress for folders
            infos
                .Where(file => file is IFolderInfo)
                .Cast<IFolderInfo>()
                .ToList()
                .ForEach(folder => onReadFileListProgress?.Invoke(0, folder));

            // Folder entries are reported to the progress callback only after all files have been
            // added.
            return infos.ToArray();
        }

        /// <summary>
        /// Two phases, each polling every 500 ms: first until the instrument's current task is
        /// taskInfoId, then until it no longer is. A null task ID never equals taskInfoId. Either
        /// phase stops early once the connection is not Open.
        /// </summary>
        public void WaitForTask(int taskInfoId)
        {
            // wait until we are sure that the requested task has started
            while (taskInfoId != Instrument.GetTaskID())
            {
                // check for the shutdown event, that has been fired
                if (ConnectionState != ConnectionState.Open)
                    break;
                // Blocks the calling thread for each polling interval.
                Task.Delay(500).Wait();
            }

            // wait until the task has finished
            while (taskInfoId == Instrument.GetTaskID())
            {
                // check for the shutdown event, that has been fired
                if (ConnectionState != ConnectionState.Open)
                    break;
                Task.Delay(500).Wait();
            }
        }

        /// <summary>
        /// Returns without doing anything when the source is not a folder.
        /// </summary>
        public void DownloadProject(string destFolderPath, IFileInfo srcFileInfo,
            CancellationToken token, Action<int, IFileInfo> onFileDownloadProgress)
        {
            if (!(srcFileInfo is IFolderInfo folderIInfo))
                return;

            // Each scan in the project is downloaded to destFolderPath plus "/" plus its file
            // name, followed by its panorama when that has color. The cancellation token is passed
            // to every download.
            foreach (var projectScanInfo in Instrument.ReadProjectFileList(folderIInfo.Name))
            {
                SplitFileAndPathName(projectScanInfo.Tzf.File, out var fileName, out var filePath, out var extension);
                var scanFile = new XSeriesFileInfo
                {
                    Path = filePath,
                    Name = fileName + "." + extension,
                    Size = (uint) projectScanInfo.Tzf.FileSize,
                    Id = projectScanInfo.Id
                };

                // Now download the scans
                Instrument.DownloadFile(destFolderPath + "/" + scanFile.Name, scanFile.Path, scanFile.Name, token,
                    progress => onFileDownloadProgress(progress, scanFile));

                // A missing or colorless panorama skips only that scan's image; the loop goes on
                // to the next scan.
                var imageInfo = Instrument.ReadPanoramaFile(projectScanInfo.ImageId);
                if (imageInfo == null || imageInfo.ColorMode == ColorMode.OFF) continue;
                {
                    SplitFileAndPathName(imageInfo.File, out var fileNameP, out var filePathP, out var extensionP);
                    var panoramaFile = new XSeriesFileInfo
                    {
                        Path = filePathP,
                        Name = fileNameP + "." + extensionP,
                        Size = (uint) imageInfo.FileSize,
                        Id = imageInfo.Id
                    };
                    // Progress for each download is reported against the file info of the file
                    // being downloaded.
                    Instrument.DownloadFile(destFolderPath + "/" + panoramaFile.Name, panoramaFile.Path,
                        panoramaFile.Name, token, progress => onFileDownloadProgress(progress, panoramaFile));
                }
            }
        }
    }
}
