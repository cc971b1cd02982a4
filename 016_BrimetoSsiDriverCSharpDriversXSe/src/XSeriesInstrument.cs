using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries
{
    /// <summary>
    ///     This module is the main part of the XSeries driver, it interfaces with the instrument and ties together all other
    ///     modules.
    /// </summary>
    internal class XSeriesInstrument
    {
        /// <summary>
        /// The web service consumer instance
        /// </summary>
        private readonly XSeriesWebServiceConsumer _webServiceConsumer;

        /// <summary>
        /// The hardware information
        /// </summary>
        private HardwareInfo _hardwareInfo;

        /// <summary>
        /// The status information
        /// </summary>
        private StatusInfo _statusInfo;

        /// <summary>
        /// The current task information
        /// </summary>
        private TaskInfo _currentTask;

        /// <summary>
        /// The scan modes information
        /// </summary>
        private List<ScanModesInfo> _scanModes;

        /// <summary>
        /// Indicates if the instrument is busy
        /// </summary>
        private bool _busyInstrument;

        /// <summary>
        /// Indicates if the instrument should use auto exposure
        /// </summary>
        private bool _autoExposure = true;

        /// <summary>
        /// Defines the white balance
        /// </summary>
        private WhiteBalanceMode _whiteBalance = WhiteBalanceMode.mode_1;

        /// <summary>
        /// The default project name
        /// </summary>
        private static readonly string DefaultProjectName = "ScanData";

        /// <summary>
        /// Defines the scan mode
        /// </summary>
        private ScanMode _scanMode = ScanMode.STD_L1;

        /// <summary>
        /// Stores the project name.
        /// </summary>
        private string _projectName = DefaultProjectName;

        /// <summary>
        /// Signals if the instrument is busy
        /// </summary>
        private readonly AutoResetEvent _busyActive = new AutoResetEvent(false);

        /// <summary>
        /// The instrument capabilities
        /// </summary>
        private readonly XSeriesCapabilities _capabilities = new XSeriesCapabilities();

        /// <summary>
        /// The number of images
        /// </summary>
        private NumberOfMosaicImages _numberOfImages;

        /// <summary>
        /// Turn on or off the Distance Calibration
        /// </summary>
        private bool _distanceCalibration = true;

        /// <summary>
        /// Turn on or off the Angular Calibration
        /// </summary>
        private bool _angularCalibration = true;

        /// <summary>
        /// Defines if the panorama scan setting is active
        /// </summary>
        private bool _doPanorama;

        /// <summary>
        /// Defines if the hdr setting is active
        /// </summary>
        private bool _hdr;

        /// <summary>
        /// Turn on or off Measure Tilt
        /// </summary>
        private bool _measureTilt = true;

        /// <summary>
        /// Define the log function
        /// </summary>
        private readonly Action<string, string, object[]> _debugLog;

        /// <summary>
        /// Store the cancellation of a measurement.
        /// </summary>
        private bool _cancelMeasurement;

        /// <summary>
        /// Stores the instrument limits
        /// </summary>
        private readonly InstrumentLimits _instrumentLimits;

        /// <summary>
        /// Sets the function of debugLog
        /// </summary>
        /// <param name="debugLog">debugLog action function</param>
        public XSeriesInstrument(Action<string, string, object[]> debugLog) {
            _debugLog = debugLog;
            _webServiceConsumer = new XSeriesWebServiceConsumer(debugLog);

            // These vertical angle limits, in radians, are what TurnTo clamps to for face 1 and
            // face 2.
            _instrumentLimits.PositionLimitVerticalAngleF1Min = 0.0012;
            _instrumentLimits.PositionLimitVerticalAngleF1Max = 3.1415366535897933;
            _instrumentLimits.PositionLimitVerticalAngleF2Min = 3.141648653589793;
            _instrumentLimits.PositionLimitVerticalAngleF2Max = 6.281985307179586;
        }

        /// <summary>
        /// Initializes the capabilities for the Driver
        /// </summary>
        internal void InitCapabilities()
        {
            // The capabilities keep the package version reported by the device's hardware info.
            var version = _webServiceConsumer.GetHardwareInfo().PackageVersion;
            _capabilities.InstrumentVersion = version;
        }

        /// <summary>
        /// Cleans up all states.
        /// </summary>
        public void Cleanup( ) {
            // Cached device data is dropped, and the settings go back to their start values. The
            // one exception is the project name, which becomes empty; ApplyScanConfiguration turns
            // it into the default again.
            _hardwareInfo = null;
            _statusInfo = null;
            _currentTask = null;
            _scanModes = null;
            _busyInstrument = false;

            _autoExposure = true;
            _whiteBalance = WhiteBalanceMode.mode_1;
            _numberOfImages = NumberOfMosaicImages._6Pos_15Pics;
            _hdr = false;
            _measureTilt = true;
            _scanMode = ScanMode.STD_L1;
            _doPanorama = false;
            _projectName = "";
            _cancelMeasurement = false;
            _angularCalibration = true;
            _distanceCalibration = true;
        }

        /// <summary>
        /// Set the link layer information to the web service consumer.
        /// </summary>
        /// <param name="host">The host address</param>
        /// <param name="port">The port number</param>
        public void SetLinkLayer(string host, int port) {
            _webServiceConsumer.SetLinkLayer(host, port);
        }

        #region Instrument busy check

        /// <summary>
        /// Checks if the instrument is currently busy
        /// </summary>
        /// <param name="setInstrumentBusy">If true the method sets the instrument busy</param>
        /// <returns>True if the instrument is busy</returns>
        public bool InstrumentIsBusy(bool setInstrumentBusy = false) {
            // If the instrument is already busy, the caller gets true and the flag is left as it
            // is.
            if (_busyInstrument) {
                return true;
            }

            if (setInstrumentBusy) {
                // The event is reset before the flag is raised, so only a CheckInstrumentBusyState
                // call made after this point can release the wait. The wait lasts up to one second
                // and then returns false either way; the caller now owns the busy flag.
                _busyActive.Reset();
                _busyInstrument = true;
                _busyActive.WaitOne(1000);
            }

            return false;
        }

        /// <summary>
        /// Releases the instrument busy flags
        /// </summary>
        public void ReleaseInstrumentBusy() {
            _busyInstrument = false;
        }

        /// <summary>
        /// Checks if the instrument is busy
        /// </summary>
        /// <returns>True if the instrument is busy</returns>
        public bool CheckInstrumentBusyState() {
            // This wakes a caller blocked in InstrumentIsBusy. It then reports the flag, which
            // only ReleaseInstrumentBusy or Cleanup clear.
            _busyActive.Set();
            return _busyInstrument;
        }

        #endregion

        #region Scan Configure

        private void InitScanModes() {
            // Scan modes are fetched from the device once, then served from the cache until
            // Cleanup.
            if (_scanModes == null) {
                _scanModes = _webServiceConsumer.GetScanModes();
            }
        }

        /// <summary>
        /// Gets the supported scan modes.
        /// </summary>
        /// <returns>A list of ScanModesInfo</returns>
        public List<ScanModesInfo> GetScanModes() {
            InitScanModes();
            return _scanModes;
        }

        /// <summary>
        /// Starts the scan with the specific prepared scan configuration.
        /// </summary>
        /// <param name="scanMode">The scan mode.</param>
        /// <param name="doPanorama">Activate or deactivate the panorama scan.</param>
        /// <param name="projectName">The name of the project.</param>
        public void StartScan(ScanMode scanMode, bool doPanorama, string projectName) {
            // The settings are stored first because ApplyScanConfiguration builds the
            // configuration from these fields, not from the arguments.
            SetScanSetting(scanMode, doPanorama, projectName);

            var scanConfigurationInfo = ApplyScanConfiguration();
            _webServiceConsumer.StartScan(scanConfigurationInfo);
        }

        /// <summary>
        /// Stores the scan settings.
        /// </summary>
        /// <param name="scanMode">The scan mode.</param>
        /// <param name="doPanorama">Activate or deactivate the panorama scan.</param>
        /// <param name="projectName">The name of the project.</param>
        public void SetScanSetting(ScanMode scanMode, bool doPanorama, string projectName)
        {
            _scanMode = scanMode;
            _doPanorama = doPanorama;
            _projectName = projectName;
        }

        private ScanConfigurationInfo CreateScanConfiguration()
        {
            // With auto exposure off, the exposure mode is off whatever the white balance is. With
            // it on, white balance modes 1 to 3 choose outdoor exposure and every other mode
            // chooses indoor.
            var autoExp = ColorAutoExpoMode.off;
            if (_autoExposure) {
                switch (_whiteBalance) {
                    case WhiteBalanceMode.mode_1:
                    case WhiteBalanceMode.mode_2:
                    case WhiteBalanceMode.mode_3:
                        autoExp = ColorAutoExpoMode.outdoor;
                        break;
                    default:
                        autoExp = ColorAutoExpoMode.indoor;
                        break;
                }
            }

            int imagesCount;
            // Only the three known mosaic settings map to 6, 8 or 12 positions. Any other value
            // throws, which also stops ApplyScanConfiguration and every setter that calls it.
            switch (_numberOfImages) {
                case NumberOfMosaicImages._8_Pos_20Pics:
                    imagesCount = 8;
                    break;
                case NumberOfMosaicImages._12_Pos_30Pics:
                    imagesCount = 12;
                    break;
                case NumberOfMosaicImages._6Pos_15Pics:
                    imagesCount = 6;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // These scene distance and leveling method values are fixed here and are sent with
            // every scan configuration.
            var sceneBaseDistance = 200000;
            var levelingMethod = LevelingMethod.coarse;

            return XSeriesWebServiceConsumer.CreateScanConfigurationInfo(_scanMode, _doPanorama, _measureTilt, _angularCalibration, _distanceCalibration, autoExp, _whiteBalance, imagesCount, sceneBaseDistance, _projectName, levelingMethod, _hdr);
        }

        /// <summary>
        /// Cleanups the input string.
        /// </summary>
        /// <param name="strIn">The input string.</param>
        /// <returns>The cleaned string</returns>
        private static string CleanInput(string strIn)
        {
            try {
                // Every character outside word characters, whitespace and the listed punctuation
                // is removed. If matching takes longer than 1.5 seconds, the name becomes empty
                // instead of throwing.
                return Regex.Replace(strIn, @"[^\w\s\.,;_\-!\$§%&\(\){}\[\]]", "", RegexOptions.None, TimeSpan.FromSeconds(1.5));
            }
            catch (RegexMatchTimeoutException) {
                return String.Empty;
            }
        }

        /// <summary>
        /// Applies the scan configuration.
        /// </summary>
        public ScanConfigurationInfo ApplyScanConfiguration()
        {
            // Cleanup sets the project name to an empty string. Here an empty or null name is
            // replaced by the default, so the device never gets a configuration without a project.
            if (String.IsNullOrEmpty(_projectName)) {
                _projectName = DefaultProjectName;
            }

            var scanConfigurationInfo = CreateScanConfiguration();
            // The configuration is pushed to the device before the project check. The project
            // fields used there come from the configuration object just built.
            _webServiceConsumer.SetScanConfigurationInfo(scanConfigurationInfo);

            // The project is looked up and created only when the capabilities say project
            // structure is supported.
            if (Capabilities.IsProjectStructureSupported) {
                CreateProjectIfNeed(scanConfigurationInfo);
            }

            return scanConfigurationInfo;
        }

        /// <summary>
        /// Receives the calibration setting.
        /// </summary>
        /// <param name="measureTilt">Out: set if the <see cref="ScanConfigurationInfo.AutoLeveling"/> is active.</param>
        /// <param name="angularCalibration">Out: set if the <see cref="ScanConfigurationInfo.AutoAngularCalibration"/> is active.</param>
        /// <param name="distanceCalibration">Out: set if the <see cref="ScanConfigurationInfo.AutoDistanceCalibration"/> is active.</param>
        public void GetCalibrationSetting(out bool measureTilt, out bool angularCalibration, out bool distanceCalibration) {
            measureTilt = _measureTilt;
            angularCalibration = _angularCalibration;
            distanceCalibration = _distanceCalibration;
        }

        /// <summary>
        /// Checks the existence of project and creates it.
        /// </summary>
        /// <param name="scanConfigurationInfo">Scan configuration information.</param>
        private void CreateProjectIfNeed(ScanConfigurationInfo scanConfigurationInfo) {
            var projectInfo = new ProjectInfo
            {
                ProjectName = scanConfigurationInfo.ProjectName,
                ProjectUUID = scanConfigurationInfo.ProjectUUID
            };

            // LastProjectName and LastNextScanId are updated on every apply. A newly created
            // project starts at scan id 1; an existing one continues from the device's next scan
            // id.
            LastProjectName = projectInfo.ProjectName;

            var existingProject = _webServiceConsumer.GetProject(projectInfo);

            if (existingProject == null)
            {
                _webServiceConsumer.CreateNewProject(projectInfo);

                LastNextScanId = 1;
            }
            else
            {
                LastNextScanId = existingProject.NextProjectScanID;
            }
        }

        /// <summary>
        /// Gets or sets the last project name.
        /// </summary>
        /// <value>
        /// The last project name.
        /// </value>
        public string LastProjectName { get; set; }

        /// <summary>
        /// Gets or sets the last next scan identifier.
        /// </summary>
        /// <value>
        /// The last next scan identifier.
        /// </value>
        public int LastNextScanId { get; set; }

        #endregion

        #region Scan Control

        /// <summary>
        /// Suspends the measurement task
        /// </summary>
        public void SuspendScan() {
            // Suspend, resume and stop act only on the task last read by UpdateCurrentTask.
            // Without one, they do nothing.
            if (_currentTask != null) {
                _webServiceConsumer.SuspendTask(_currentTask.Id);
            }
        }

        /// <summary>
        /// Resumes the current task.
        /// </summary>
        public void ResumeScan() {
            if (_currentTask != null) {
                _webServiceConsumer.ResumeTask(_currentTask.Id);
            }
        }

        /// <summary>
        /// Stops the measurement task.
        /// </summary>
        public void StopScan() {
            if (_currentTask != null) {
                _webServiceConsumer.StopTask(_currentTask.Id);
            }
        }

        /// <summary>
        /// Retrieves the most current scan task from the instrument
        /// </summary>
        /// <param name="id">Id of the most current scan task</param>
        /// <returns>The scan task information</returns>
        public ScanTaskInfo GetCurrentTask(int id)
        {
            return _webServiceConsumer.GetScanTask(id);
        }

        /// <summary>
        /// Get the current configured scan parameters.
        /// </summary>
        /// <param name="projectName"></param>
        /// <param name="doPanorama"></param>
        /// <param name="scanMode"></param>
        /// <param name="nextScanId"></param>
        public void GetScanParameter(out string projectName, out bool doPanorama, out ScanMode scanMode, out int nextScanId)
        {
            var scanConfigurationInfo = _webServiceConsumer.GetScanConfigurationInfo();

            // When the device returns no configuration, the scan mode, project name and next scan
            // id fall back to STD_L1, an empty string and 0. The comparison with OFF is then false
            // != OFF, so doPanorama comes out true.
            scanMode = scanConfigurationInfo?.ScanMode ?? ScanMode.STD_L1;
            doPanorama = scanConfigurationInfo?.ColorMode != ColorMode.OFF;
            projectName = scanConfigurationInfo?.ProjectName ?? "";
            nextScanId = scanConfigurationInfo?.NextProjectScanID ?? 0;
        }

        /// <summary>
        /// Updates the current scan task info discription
        /// </summary>
        /// <returns>The most current task information</returns>
        public TaskInfo UpdateCurrentTask()
        {
            _currentTask = _webServiceConsumer.GetCurrentTask();
            return _currentTask;
        }

        /// <summary>
        /// Gets the scan thumbnail.
        /// </summary>
        /// <param name="id">Id of the scan thumbnail</param>
        /// <returns>The scan thumbnail in a stream</returns>
        public Stream GetScanThumbnail(int id) {
            return _webServiceConsumer.GetScanThumbnail(id);
        }

        /// <summary>
        ///     Sets the Autoexposure state and the white balance mode for panorama scan.
        /// </summary>
        /// <param name="exposureMode"></param>
        /// <param name="mode"></param>
        /// <param name="number"></param>
        public void SetImagingSettings(bool exposureMode, WhiteBalanceMode mode, NumberOfMosaicImages number, bool hdr) {
            _autoExposure = exposureMode;
            _whiteBalance = mode;
            _numberOfImages = number;
            _hdr = hdr;

            // Every imaging setting change is pushed straight to the device, together with the
            // whole current configuration and a project check.
            ApplyScanConfiguration();
        }

        /// <summary>
        /// Gets the Autoexposure state and the white balance mode for panorama scan.
        /// </summary>
        /// <param name="exposureMode"></param>
        /// <param name="mode"></param>
        /// <param name="number"></param>
        public void GetImagingSettings(out bool exposureMode, out WhiteBalanceMode mode, out NumberOfMosaicImages number, out bool hdr) {
            exposureMode = _autoExposure;
            mode = _whiteBalance;
            number = _numberOfImages;
            hdr = _hdr;
        }

        /// <summary>
        /// Gets the current panorama time in seconds,so the estimated time that elapsed for the scan process.
        /// </summary>
        /// <returns>Gets the current panorama time in seconds.</returns>
        public int GetCurrentPanoramaTime() {
            // HDR triples the estimate. For example, 8 positions with HDR give 90 × 3 = 270
            // seconds. An unknown mosaic setting gives 0.
            var multiplier = _hdr ? 3 : 1;

            switch (_numberOfImages)
            {
                case NumberOfMosaicImages._6Pos_15Pics:
                    return 60 * multiplier;

                case NumberOfMosaicImages._8_Pos_20Pics:
                    return 90 * multiplier;

                case NumberOfMosaicImages._12_Pos_30Pics:
                    return 120 * multiplier;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Updates the status information of the calibration setting.
        /// </summary>
        public void UpdateCalibrationSetting() {
            var scanConfigurationInfo = _webServiceConsumer.GetScanConfigurationInfo();

            // When the device returns no configuration, the cached calibration flags keep their
            // last values.
            if (scanConfigurationInfo == null)
            {
                return;
            }

            _measureTilt = scanConfigurationInfo.AutoLeveling;
            _angularCalibration = scanConfigurationInfo.AutoAngularCalibration;
            _distanceCalibration = scanConfigurationInfo.AutoDistanceCalibration;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [angular calibration].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [angular calibration]; otherwise, <c>false</c>.
        /// </value>
        public bool AngularCalibration {
            get {
                // Each read fetches the configuration from the device first. Each write pushes the
                // whole configuration back, so a setter can throw for reasons unrelated to this
                // flag.
                UpdateCalibrationSetting();
                return _angularCalibration;
            }
            set {
                _angularCalibration = value;
                ApplyScanConfiguration();
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [distance calibration].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [distance calibration]; otherwise, <c>false</c>.
        /// </value>
        public bool DistanceCalibration {
            get {
                UpdateCalibrationSetting();
                return _distanceCalibration;
            }
            set {
                _distanceCalibration = value;
                ApplyScanConfiguration();
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [measure tilt].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [measure tilt]; otherwise, <c>false</c>.
        /// </value>
        public bool MeasureTilt {
            get {
                UpdateCalibrationSetting();
                return _measureTilt;
            }
            set {
                _measureTilt = value;
                ApplyScanConfiguration();
            }
        }

        /// <summary>
        /// Updates the vision parameters.
        /// </summary>
        public void UpdateVisionParameter() {
            var scanConfigurationInfo = _webServiceConsumer.GetScanConfigurationInfo();

            if (scanConfigurationInfo == null)
            {
                return;
            }

            // The mosaic setting falls back to 6 positions for any position count other than 8 or
            // 12.
            _numberOfImages = NumberOfMosaicImages._6Pos_15Pics;

            switch (scanConfigurationInfo.ColorNbPosition)
            {
                case 8:
                    _numberOfImages = NumberOfMosaicImages._8_Pos_20Pics;
                    break;

                case 12:
                    _numberOfImages = NumberOfMosaicImages._12_Pos_30Pics;
                    break;
            }

            // Any exposure mode other than off, whether indoor or outdoor, counts as auto
            // exposure. HDR is on only when the colour mode is exactly HDR.
            _autoExposure = scanConfigurationInfo.ColorAutoExpositionMode != ColorAutoExpoMode.off;

            _whiteBalance = scanConfigurationInfo.WhiteBalanceMode;

            _hdr = (scanConfigurationInfo.ColorMode == ColorMode.HDR);
        }
        #endregion

        #region Scan Files

        /// <summary>
        /// Gets the panorama thumbnail.
        /// </summary>
        /// <param name="id">Id of the panorama thumbnail</param>
        /// <param name="i">Number of the panorama thumbnail</param>
        /// <returns>The panorama thumbnail in a stream</returns>
        public Stream GetPanoramaThumbnail(int id, int i) {
            return _webServiceConsumer.GetPanoramaThumbnail(id, i);
        }

        #endregion

        #region Instrument Info

        /// <summary>
        /// Gets the instrument capabilities
        /// </summary>
        public XSeriesCapabilities Capabilities => _capabilities;

        /// <summary>
        /// Updates the status information of the instrument
        /// </summary>
        /// <returns>True if it was successfully done</returns>
        public bool UpdateStatusInfo() {
            // A null status leaves the previous cached status in place. The getters below read
            // only this cache.
            var info = _webServiceConsumer.GetStatusInfo();

            if (info == null) {
                return false;
            }

            _statusInfo = info;
            return true;
        }

        /// <summary>
        /// Gets the current battery level
        /// </summary>
        /// <returns>Battery level in percentage</returns>
        public int GetBatteryLevel() {
            return _statusInfo?.BatteryLevel ?? 0;
        }

        /// <summary>
        /// Retriebes the IMU data from the current status resource.
        /// </summary>
        /// <returns>The <see cref="PositionInfo"/>, otherwise NULL.</returns>
        public PositionInfo GetImuData()
        {
            return _statusInfo?.ImuData;
        }

        /// <summary>
        /// Gets the current task ID
        /// </summary>
        /// <returns></returns>
        public int? GetTaskID() {
            return _statusInfo?.CurrentTaskID;
        }

        /// <summary>
        /// Gets the available space on the Sd-Card
        /// </summary>
        /// <returns>The free space on the Sd-Card</returns>
        public ulong SdCardFreeSpace() {
            // The cached size is cast to ulong. Without any cached status this gives 0.
            return (ulong)(_statusInfo?.StorageInfo.AvailableSize ?? 0);
        }

        /// <summary>
        /// Gets the total size of the storage
        /// </summary>
        /// <returns></returns>
        public ulong TotalSize()
        {
            var info = _statusInfo?.StorageInfo;
            if (info == null) {
                return 0;
            }
            return (ulong)info.TotalSize;
        }

        public FileSystem FileSystem()
        {
            return _statusInfo?.StorageInfo?.Filesystem ?? Data.FileSystem.undefined;
        }

        /// <summary>
        /// Gets the information if storage device is present.
        /// </summary>
        /// <returns>Returns <code>true</code> if the device is present, otherwise <code>false</code></returns>
        public bool StorageIsPresent() {
            return _statusInfo?.StorageInfo?.IsPresent ?? false;
        }

        /// <summary>
        /// Gets the information if storage device is writable.
        /// </summary>
        /// <returns>Returns <code>true</code> if the device is writable, otherwise <code>false</code></returns>
        public bool StorageIsWritable()
        {
            // This is true only when the read-only flag is explicitly false. Missing status or
            // storage info counts as not writable.
            return (_statusInfo?.StorageInfo?.IsReadOnly == false);
        }

        /// <summary>
        /// Initializes the instrument information
        /// </summary>
        /// <returns>True if it was successfully done</returns>
        public bool InitHardwareInfo() {
            // Hardware info is fetched once and then cached until Cleanup. The getters below read
            // it after this call.
            if (_hardwareInfo == null) {
                _hardwareInfo = _webServiceConsumer.GetHardwareInfo();
            }

            return _hardwareInfo != null;
        }

        /// <summary>
        /// Gets the firmware version
        /// </summary>
        /// <returns>The firmware version in a string</returns>
        public string GetFirmware() {
            InitHardwareInfo();
            return _hardwareInfo.PackageVersion.ToString();
        }

        /// <summary>
        /// Gets the instrument name
        /// </summary>
        /// <returns>The instrument name</returns>
        public string GetInstrumentName() {
            InitHardwareInfo();
            return _hardwareInfo.InstrumentName;
        }
        
        /// <summary>
        /// Gets the serialnumber
        /// </summary>
        /// <returns></returns>
        public string GetSerialNumber() {
            InitHardwareInfo();
            return _hardwareInfo.InstrumentSerialNumber;
        }

        /// <summary>
        /// Gets the warranty date
        /// </summary>
        /// <returns>The warranty date</returns>
        public DateTime GetWarrantyDate() {
            InitHardwareInfo();
            return DateTime.Now;
        }
        #endregion

        #region Motion control

        /// <summary>
        /// Gets the maximum speed of the joystick (rad/s)
        /// </summary>
        /// <returns>Speed in rad/s</returns>
        public double MaximumJoystickSpeed() {
            const double fractionSpeedRadians = 0.9424777960769379;
            return fractionSpeedRadians;
        }

        /// <summary>
        /// Starts the joystick movement
        /// </summary>
        /// <param name="speedHa">Ha speed as fraction of max value (-1.0 to 1.0)</param>
        /// <param name="speedVa">Va speed as fraction of max value (-1.0 to 1.0)</param>
        public void StartJoystick(double speedHa, double speedVa) {
            // The input is a fraction of full speed. It is divided by MaximumJoystickSpeed and
            // then halved before being sent. For example, 0.5 becomes about 0.5 / 0.9425 / 2 ≈
            // 0.265.
            var speedHaScale = speedHa / MaximumJoystickSpeed() / 2;
            var speedVaScale = speedVa / MaximumJoystickSpeed() / 2;

            _webServiceConsumer.StartJoystick(speedHaScale, speedVaScale);
        }

        /// <summary>
        /// Turns the instrument to the specified values (in radians)
        /// </summary>
        /// <param name="ha">Horizontal angle in radians</param>
        /// <param name="va">Vertical angle in radians</param>
        public void TurnTo(double ha, double va)
        {
            // A VA below π is treated as face 1 and clamped to the face-1 limits. Anything else is
            // clamped to the face-2 limits. The small gaps around 0, π and 2π are never commanded.
            if (va < Math.PI)  //Face1
            {
                if (va < _instrumentLimits.PositionLimitVerticalAngleF1Min)
                {
                    va = _instrumentLimits.PositionLimitVerticalAngleF1Min;
                }

                if (va > _instrumentLimits.PositionLimitVerticalAngleF1Max)
                {
                    va = _instrumentLimits.PositionLimitVerticalAngleF1Max;
                }
            }
            else                //Face2
            {
                if (va < _instrumentLimits.PositionLimitVerticalAngleF2Min)
                {
                    va = _instrumentLimits.PositionLimitVerticalAngleF2Min;
                }

                if (va > _instrumentLimits.PositionLimitVerticalAngleF2Max)
                {
                    va = _instrumentLimits.PositionLimitVerticalAngleF2Max;
                }
            }

            // The laser pointer is switched off before the move. Its earlier state is passed to
            // TurnTo so the move can restore it.
            var laserWasActivated = _webServiceConsumer.GetLaserActive();
            if (laserWasActivated)
            {
                _webServiceConsumer.SetLaserActive(false);
            }

            _webServiceConsumer.TurnTo(ha, va, laserWasActivated);
        }

        /// <summary>
        /// Stops the servo motors of the instrument
        /// </summary>
        public void StopServo() {
            _webServiceConsumer.StopServo();
        }

        /// <summary>
        /// Sets the laser pointer
        /// </summary>
        /// <param name="active">True if the laser pointer is needed</param>
        public void SetLaserActive(bool active) {
            _webServiceConsumer.SetLaserActive(active);
        }

        /// <summary>
        /// Gets the whether the laser pointer is active or not
        /// </summary>
        /// <returns>True if the laser pointer is active</returns>
        public bool GetLaserActive() {
            return _webServiceConsumer.GetLaserActive();
        }
        #endregion

        #region File management

        /// <summary>
        /// Reads the files from the instrument file system
        /// </summary>
        /// <returns>A list of files with additional information</returns>
        public List<ScanInfo> ReadFileList() {
            return _webServiceConsumer.ReadFileList();
        }

        /// <summary>
        /// Reads the projects from the instrument file system
        /// </summary>
        /// <returns>A list of projects with additional information</returns>
        public IList<ProjectInfo> ReadProjectList()
        {
            var fileList = _webServiceConsumer.GetAllProjects();

            // sort the list, most probably the exact project name will be used
            var sortedList = new List<ProjectInfo>();
            // The project whose name matches the current project is moved to the front, and the
            // rest keep the device's order. The match is removed from the list the consumer
            // returned.
            var found = fileList.FirstOrDefault(p => p.ProjectName == this._projectName);

            if (found != null)
            {
                sortedList.Add(found);

                fileList.Remove(found);
            }

            sortedList.AddRange(fileList);

            return sortedList;
        }

        /// <summary>
        /// Reads the project file from the instrument file system
        /// </summary>
        /// <param name="projectName">The project name.</param>
        /// <returns>A list of files with additional information</returns>
        public IList<ProjectScanInfo> ReadProjectFileList(string projectName)
        {
            return _webServiceConsumer.GetScans(projectName);
        }

        /// <summary>
        /// Reads a panorama file from instrument
        /// </summary>
        /// <param name="imageId">The image id.</param>
        /// <returns>The panorama file information to enclose the stream.</returns>
        public ImageInfo ReadPanoramaFile(int imageId)
        {
            return _webServiceConsumer.ReadPanoramaFile(imageId);
        }

        /// <summary>
        /// Reads the panorama thumbnail information.
        /// </summary>
        /// <param name="imageId">The image identifier.</param>
        /// <returns>A <see cref="PanoramaThumbnailInfo"/> entry, otherwise NULL.</returns>
        public PanoramaThumbnailInfo ReadPanoramaThumbnailInfo(int imageId)
        {
            return _webServiceConsumer.ReadPanoramaThumbnailInfo(imageId);
        }

        /// <summary>
        /// Downloads a scan from the instrument
        /// </summary>
        /// <param name="destinationPath">Destination path</param>
        /// <param name="path">Source path</param>
        /// <param name="file">Source file</param>
        /// <param name="token">The cancellation token.</param>
        /// <param name="progressCallback">The progress callback.</param>
        public void DownloadFile(string destinationPath, string path, string file, CancellationToken token, Action<int> progressCallback)
        {
            _webServiceConsumer.GetFile(destinationPath, path, file, token, progressCallback);
        }

        /// <summary>
        /// Deletes the specified scan file.
        /// </summary>
        /// <param name="id">Delete a measurement file.</param>
        public void DeleteScanFile(int id)
        {
            _webServiceConsumer.DeleteScanFile(id);
        }

        /// <summary>
        /// Deletes a error file.
        /// </summary>
        /// <param name="id">Delete a error instance, sending other id will retrieve all.</param>
        private void DeleteError(int id)
        {
            _webServiceConsumer.DeleteError(id);
        }

        /// <summary>
        /// Erases the sd card storage.
        /// </summary>
        public void EraseSdCardStorage()
        {
            _webServiceConsumer.RunStorageCommand(StorageRequestType.erase);
        }

        /// <summary>
        /// Renames the project.
        /// </summary>
        /// <param name="newName">The new project name.</param>
        /// <param name="id">The project id.</param>
        public void RenameProject(string newName, int id)
        {
            // The new project name is cleaned before it is sent. A name made only of disallowed
            // characters is sent as an empty string.
            newName = CleanInput(newName);

            _webServiceConsumer.RenameProject(newName, id);
        }

        /// <summary>
        /// Deletes the project.
        /// </summary>
        /// <param name="id">The project id.</param>
        public void DeleteProject(int id) {
            _webServiceConsumer.RemoveProject(id);
        }

        /// <summary>
        /// Ftps the file date time.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        public DateTime FileDateTime(string path, string file) {
            // This blocks the calling thread until the asynchronous lookup finishes.
            return _webServiceConsumer.GetDataInfoFtp(path, file).Result;
        }

        /// <summary>
        /// Gets the project image.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <returns>
        /// The project thumbnail in a stream
        /// </returns>
        public Stream GetProjectImage(string projectName)
        {
            // The first scan's thumbnail stands for the project. With no scans, an empty stream is
            // returned instead of null.
            var list = _webServiceConsumer.GetScans(projectName);

            if (list.Count > 0)
            {
                return GetScanThumbnail(list[0].ImageId);
            }

            // return an empty stream because no pictures are present
            return Stream.Null;
        }

        /// <summary>
        /// Gets the project information.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <returns>The Project information for the specified Project, otherwise NULL.</returns>
        public ProjectInfo GetProject(string projectName)
        {
            var projectInfo = new ProjectInfo
            {
                ProjectName = projectName
            };

            return _webServiceConsumer.GetProject(projectInfo);
        }
        #endregion

        #region WiFi

        /// <summary>
        /// Checks if the instrument supports WiFi
        /// </summary>
        /// <returns>True if it supports WiFi</returns>
        public bool CheckWifiInterface() {
            var wifiInfo = _webServiceConsumer.GetWifiInfo();
            return wifiInfo != null;
        }

        /// <summary>
        /// Checks the WiFi restrictions for the instrument. If true the instrument only use default wifi settings.
        /// </summary>
        /// <returns>True if it has no WiFi restriction</returns>
        public bool CheckWifiInterfaceRestriction() {
            var wifiInfo = _webServiceConsumer.GetWifiInfo();
            // With no Wi-Fi info at all, this reports no restriction, the same as when a band
            // value is present.
            return wifiInfo == null || wifiInfo.WifiBand.HasValue;
        }

        /// <summary>
        /// Gets the WiFi info
        /// </summary>
        /// <param name="ssid">The SSID</param>
        /// <param name="channel">The channel</param>
        /// <param name="currentChannel">Current used channel</param>
        /// <param name="key">The key</param>
        /// <param name="securityMode">Security mode</param>
        /// <param name="regionCode">The user region code for WiFi setting</param>
        /// /// <param name="wifiBand">The band of wifi</param>
        /// /// <param name="indoorOnly">The indoor only setting</param>
        /// /// <param name="useDf60S">Use 60s DFS setting</param>
        public void GetWifiInfo(out string ssid, out int channel, out int currentChannel, out string key, out SecurityMode securityMode, out string regionCode, out WifiBand wifiBand, out bool indoorOnly, out bool useDf60S) {
            // Values come from the cached status, so they are only as fresh as the last
            // UpdateStatusInfo. Without status, numbers read 0, strings null, security open and
            // band 5 GHz.
            var info = _statusInfo?.WifiConfiguration;

            ssid = info?.SSID;
            channel = info?.Channel ?? 0;
            key = info?.Key;
            securityMode = info?.SecurityMode ?? SecurityMode.open;
            regionCode = info?.RegionCode;
            wifiBand = info?.WifiBand ?? WifiBand.only_5_GHz;
            indoorOnly = info?.IndoorOnly ?? false;
            currentChannel = info?.CurrentChannel ?? 0;
            useDf60S = info?.UseDFS60s ?? false;
        }

        /// <summary>
        /// Sets the WiFi info
        /// </summary>
        /// <param name="ssid">The SSID</param>
        /// <param name="channel">The channel</param>
        /// <param name="key">The key</param>
        /// <param name="securityMode">Security mode</param>
        /// <param name="regionCode">The user region code for WiFi setting</param>
        /// <param name="wifiBand">The band of wifi</param>
        /// <param name="indoorOnly">The indoor only setting</param>
        /// <param name="useDf60S">Use 60s DFS setting</param>
        public void SetWifiInfo(string ssid, int channel, string key, SecurityMode securityMode, string regionCode, WifiBand wifiBand, bool indoorOnly, bool useDf60S) {
            var info = new WifiInfo
            {
                Channel = channel,
                Key = key,
                SSID = ssid,
                SecurityMode = securityMode,
                RegionCode = regionCode,
                WifiBand = wifiBand,
                IndoorOnly = indoorOnly,
                UseDFS60s = useDf60S,
            };

            _webServiceConsumer.SetWifiInfo(info);
        }
        #endregion

        #region Angles and distances measurement

        /// <summary>
        /// Gets the idle angles
        /// </summary>
        /// <param name="ha">HA</param>
        /// <param name="va">Va</param>
        /// <param name="laserState">The state of the laser.</param>
        public void GetIdleAngles(out double ha, out double va, out bool laserState) {
            var pointingInfo = _webServiceConsumer.GetPointingInfo();

            // When pointing info is missing, the angles come out as NaN and the laser as off
            // instead of throwing.
            if (pointingInfo == null)
            {
                ha = Double.NaN;
                va = Double.NaN;
                laserState = false;
                return;
            }

            ha = pointingInfo.HA;
            va = pointingInfo.VA;
            laserState = pointingInfo.LaserEnabled;
        }

        /// <summary>
        /// Determines whether [is instrument on face1].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is instrument on face1]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsInstrumentOnFace1() {
            var info = _webServiceConsumer.GetPointingInfo();
            // normalize to 360 degree circle
            return (int)(info.VA / Math.PI) % 2 == 0;
        }

        /// <summary>
        /// Turns the instrument by 180 degrees horizontally and vertically around the 360 degree circle
        /// </summary>
        public void ChangeFace() {
            var info = _webServiceConsumer.GetPointingInfo();
            // Changing face turns HA by π and mirrors VA around 2π. For example, HA 0.5 and VA 1.2
            // become about 3.64 and 5.08. TurnTo then clamps the new VA into the face-2 limits.
            var ha0 = info.HA + Math.PI;
            var va0 = 2 * Math.PI - info.VA;

            TurnTo(ha0, va0);
        }

        /// <summary>
        /// Measures the angles and distance to the specified targets
        /// </summary>
        /// <param name="ha">HA</param>
        /// <param name="va">VA</param>
        /// <param name="measurementInfo">[Out] Contains the results of the measurement</param>
        /// <returns>Zero if the measurement was successfully completed, otherwise an error code.</returns>
        public int Measure(double ha, double va, out MeasurementInfo measurementInfo)
        {
            // Resets the cancel flag so a cancel left over from an earlier measurement cannot
            // abort this one. The out value stays null on every failure path.
            measurementInfo = null;
            _cancelMeasurement = false;
            try
            {
                // The id of the newest stored result is taken before the measurement starts. Only
                // a result with a higher id counts as this measurement's result. When nothing is
                // stored yet, -1 lets any first result qualify.
                var lastMeasId = GetLastMeasurementId();

                var measurementTask = _webServiceConsumer.StartMeasurement(new PointingInfo
                {
                    HA = ha,
                    VA = va
                });

                if (measurementTask == null)
                {
                    _debugLog.Invoke("Failed to measure angles and distance.", "", null);
                    // Return code 1001 means the measurement task could not be started. The other
                    // codes are 3 for a user cancel, 1002 for a timeout or no new result, and 0
                    // for success.
                    return 1001;
                }

                if (!WaitForMeasurement(lastMeasId, measurementTask.Id, out measurementInfo))
                {
                    // The cancel flag tells a user cancel (3) apart from a wait that ran out
                    // without a new result (1002).
                    return _cancelMeasurement ? 3 : 1002;
                }
            }
            finally
            {
                if (!_cancelMeasurement)
                {
                    // This runs in the finally block, so it also runs when WaitForMeasurement
                    // throws a device error. Unless the user cancelled, the instrument waits one
                    // second and then turns back to the requested angles, leaving it pointed where
                    // the caller asked.
                    Task.Delay(1000).Wait();
                    TurnTo(ha, va);
                }
            }

            return 0;
        }

        /// <summary>
        /// Cancels the measurement
        /// </summary>
        public void CancelMeasurement()
        {
            _cancelMeasurement = true;
        }

        /// <summary>
        /// Gets the latest measurement results
        /// </summary>
        /// <returns>The latest measurement results</returns>
        private int GetLastMeasurementId()
        {
            var info = _webServiceConsumer.GetLastMeasurement();
            return info?.Id ?? -1;
        }

        /// <summary>
        /// Waits until the measurement is done
        /// </summary>
        /// <param name="lastMeasId">Id of the last measurement result</param>
        /// <param name="taskId">Measurement task id</param>
        /// <param name="measurementInfo">The measurement information</param>
        /// <returns>If the result could be retrieved, it will return <code>true</code>, otherwise <code>false</code></returns>
        private bool WaitForMeasurement(int lastMeasId, int taskId, out MeasurementInfo measurementInfo)
        {
            measurementInfo = null;

            var checkMeasurementInfo = 0;

            // The loop polls about once a second for up to 200 rounds, so a measurement can take
            // roughly 200 seconds before it gives up.
            for (var i = 0; i < 200; i++)
            {
                SsiException ssiException;
                // A pending device error is thrown at once as a typed exception. Reading it also
                // clears the device's error list, so the same error is not thrown again on the
                // next round.
                if ((ssiException = GetLastErrorException()) != null)
                {
                    throw ssiException;
                }

                if (_cancelMeasurement)
                {
                    // On cancel, the device task is stopped and the method waits a second before
                    // returning false. It does not look for a result after that.
                    _webServiceConsumer.StopTask(taskId);

                    Task.Delay(1000).Wait();
                    return false;
                }

                Task.Delay(1000).Wait();

                if (CheckMeasurement(lastMeasId, out measurementInfo))
                {
                    return true;
                }

                // The counter goes up on every round in which the device reports another task as
                // current, meaning the measurement task has ended or been replaced. After 11 such
                // rounds with no new result, the wait gives up before the 200-round limit. The
                // rounds do not need to be consecutive.
                var statusInfo = _webServiceConsumer.GetStatusInfo();
                if (statusInfo == null)
                {
                    continue;
                }

                if (statusInfo.CurrentTaskID != taskId)
                {
                    checkMeasurementInfo += 1;
                }

                if (checkMeasurementInfo > 10)
                {
                    break;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the measurement
        /// </summary>
        /// <param name="lastMeasId">Id of the last measurement result</param>
        /// <param name="measurementInfo">The measurement information</param>
        /// <returns>If the result could be retrieved, it will return <code>true</code>, otherwise <code>false</code></returns>
        private bool CheckMeasurement(int lastMeasId, out MeasurementInfo measurementInfo) {
            measurementInfo = _webServiceConsumer.GetLastMeasurement();

            if (measurementInfo == null) {
                return false;
            }

            // A result only counts when its id is strictly greater than the id seen before the
            // measurement started. An older or equal id is a stale result and is ignored.
            if (measurementInfo.Id > lastMeasId) {
                return true;
            }

            return false;
        }
        #endregion

        #region Error Management
        /// <summary>
        /// Gets the last error
        /// </summary>
        /// <returns>The last error or NULL if none existing</returns>
        public SsiException GetLastError()
        {
            var lastErrorInfo = _webServiceConsumer.GetErrorInfo()?.LastOrDefault();
            return MapToSsiException(lastErrorInfo);
        }

        /// <summary>
        /// Gets the last error entry.
        /// </summary>
        /// <returns>The last error or NULL if none existing</returns>
        public SsiException GetLastErrorException()
        {
            // The error is taken from the end of the device's error list. A failure while clearing
            // the list is swallowed so the mapped exception is still returned.
            var lastErrorInfo = _webServiceConsumer.GetErrorInfo()?.LastOrDefault();
            var ssiException = MapToSsiException(lastErrorInfo);

            if (ssiException == null)
            {
                return null;
            }

            try {
                // Id 0 is passed to clear the stored errors.
                DeleteError(0);
            }
            catch {
                // ignored
            }

            return ssiException;
        }

        private static SsiException MapToSsiException(ErrorInfo errorInfo)
        {
            SsiException ssiException = null;

            if (errorInfo == null) {
                return null;
            }

            // NoError, and any type without a case here, map to null, which callers treat as no
            // error.
            switch (errorInfo.Type) {
                case ErrorType.UnknownError:
                    ssiException = new SsiException("A unknown error happens.");
                    break;
                case ErrorType.LevelingError:
                    ssiException = new CompensatorCalibrationException(false, false, false);
                    break;
                case ErrorType.FieldCalibrationError:
                    ssiException = new CalibrationException("An error occurred while doing field calibration");
                    break;
                case ErrorType.NoDistance:
                    ssiException = new NoTargetException("No distance could be retrieved");
                    break;
                case ErrorType.ScanningError:
                case ErrorType.MozaicError:
                case ErrorType.InstrumentInitializationError:
                    ssiException = new SsiException(errorInfo.Type + ": " + errorInfo.Description);
                    break;
                case ErrorType.InstrumentMovedDuringScan:
                case ErrorType.InstrumentMovedDuringImage:
                    ssiException = new MovementException();
                    break;
                case ErrorType.FileError:
                    ssiException = new SsiException(errorInfo.Type + ": " + errorInfo.Description);
                    break;
                case ErrorType.MozaicDarkEnvironmentError:
                    ssiException = new EnvironmentException(true);
                    break;
                case ErrorType.BatteryLow:                 
                    ssiException = new PowerException(true);
                    break;
                case ErrorType.SDCardMissing:
                    ssiException = new Brimeto.Ssi.Interfaces.InternalStorageException(true, false, false, false);
                    break;
                case ErrorType.SDCardNotSupported:
                    ssiException = new Brimeto.Ssi.Interfaces.InternalStorageException(false, false, true, false); 
                    break;
                case ErrorType.SDCardReadOnly:
                    ssiException = new Brimeto.Ssi.Interfaces.InternalStorageException(false, true, false, false); 
                    break;
                case ErrorType.SDCardFull:
                    ssiException = new Brimeto.Ssi.Interfaces.InternalStorageException(false, false, false, true); 
                    break;
                case ErrorType.NoError:
                    break;
            }

            return ssiException;
        }
        #endregion

        #region Tilt

        /// <summary>
        /// Gets if the instrument movement occured since last full scan.
        /// </summary>
        /// <returns><code>true</code>, if the instrument movement happend.</returns>
        public bool GetMovement()
        {
            // Without cached status, this reports no movement.
            return _statusInfo?.InstrumentMovedSinceLastScan ?? false;
        }

        /// <summary>
        /// Checks if the instrument supports tilt calibration
        /// </summary>
        /// <returns>True if it supports tilt calibration</returns>
        public bool CheckTiltInterface() {
            var info = _webServiceConsumer.GetLevelingInfo();
            return info != null;
        }

        /// <summary>
        /// Gets the tilt
        /// </summary>
        /// <param name="trunnion">Angle cross index direction</param>
        /// <param name="sighting">Angle in index direction</param>
        /// <param name="state">the state of leveling</param>
        public void GetTilt(out double trunnion, out double sighting, out LevelingStatus state) {
            // Tilt values come from the cached status. Without it, they read NaN with leveling
            // status none.
            var info = _statusInfo?.Leveling;

            trunnion = info?.Trunnion ?? Double.NaN;
            sighting = info?.Sighting ?? Double.NaN;
            state = info?.LevelingStatus ?? LevelingStatus.none;
        }

        /// <summary>
        /// Calibrates the tilt
        /// </summary>
        /// <returns>The Field calibration task Id.</returns>
        public TaskInfo CalibrateTilt() {
            return _webServiceConsumer.MeasureLevel();
        }

        /// <summary>
        /// Calibrate the field software
        /// </summary>
        /// <returns>The Field calibration task Id.</returns>
        public TaskInfo FieldCalibration() {
            // Field calibration runs for the scan mode currently stored.
            return _webServiceConsumer.FieldCalibration(_scanMode);
        }

        /// <summary>
        /// Gets the flag if field calibration is required.
        /// </summary>
        /// <returns><code>true</code> if calibration is required, otherwise <code>false</code>.</returns>
        public bool CalibrateRequired() {
            // When calibration info cannot be read, calibration is reported as required.
            var calibrationInfo = _webServiceConsumer?.GetCalibrationInfo();
            return calibrationInfo?.IsRequired ?? true;
       }


        /// <summary>
        /// Cancels the tilt calibration
        /// </summary>
        public void CancelTiltCalibration(int id) {
            _webServiceConsumer.StopTask(id);
        }

        /// <summary>
        /// Gets the state of the compensator
        /// </summary>
        /// <returns>True if the compensator is on</returns>
        public bool GetCompensator() {
            var info = _statusInfo?.Leveling;
            // Only an explicit on counts. Missing status reads as off.
            return info?.CompensatorStatus == Status.on;
        }
        #endregion

        #region Diagnostic and Calibration Reports

        /// <summary>
        /// Runs Diagnostics
        /// </summary>
        public void RunDiagnostics() {
            _webServiceConsumer.Diagnostic();
        }

        /// <summary>
        /// Gets the Diagnostics
        /// </summary>
        /// <returns>The diagnostics in a byte array</returns>
        public byte[] GetDiagnostics() {
            var diagnostics = _webServiceConsumer.GetDiagnostics();
            return TransformToByteArray(diagnostics);
        }

        /// <summary>
        /// Runs Calibration Report
        /// </summary>
        public void RunCalibrationReport() {
            _webServiceConsumer.CalibrationReport();
        }

        /// <summary>
        /// Gets the Calibration Report
        /// </summary>
        /// <returns>The calibration report in a byte array</returns>
        public byte[] GetCalibrationReport() {
            var report = _webServiceConsumer.GetCalibrationReport();
            return TransformToByteArray(report);
        }

        private byte[] TransformToByteArray(string content)
        {
            if (content == null) {
                return new byte[0];
            }
            // Each character is cast to its low 8 bits, one byte per character. Characters above
            // 255 lose their high bits. Null content gives an empty array.
            var array = new byte[content.Length];
            for (var i = 0; i < content.Length; i++) {
                array[i] = (byte)content[i];
            }

            return array;
        }

        #endregion

        #region LED settings

        /// <summary>
        /// Gets the status of the LEDs
        /// </summary>
        /// <param name="levelingGuide">[Out] LED for leveling guide</param>
        /// <param name="statusLight">[Out] LED for status light</param>
        public void GetStatusLights(out bool levelingGuide, out bool statusLight) {
            var info = _webServiceConsumer.GetStatusLights();
            levelingGuide = info?.LevelGuideMode == Status.on;
            statusLight = info?.StatusLightsMode == Status.on;
        }

        /// <summary>
        /// Sets the LED status
        /// </summary>
        /// <param name="levelingGuide">[In] LED for leveling guide</param>
        /// <param name="statusLight">[In] LED for status light</param>
        private void SetStatusLights(bool levelingGuide, bool statusLight) {
            var info = new StatusLights
            {
                LevelGuideMode = levelingGuide ? Status.on : Status.off,
                StatusLightsMode = statusLight ? Status.on : Status.off
            };

            _webServiceConsumer.SetStatusLights(info);
        }

        /// <summary>
        /// Sets the Spot LED status without regarding the leveling state
        /// </summary>
        /// <param name="statusLight">The state that has to set for the LED</param>
        public void SetStatusLightState(bool statusLight) {
            bool levelGuide, spotLightOld;

            // Both LEDs are read first so the one not being changed keeps its current state. If
            // the read returns nothing, both read as off.
            GetStatusLights(out levelGuide, out spotLightOld);
            SetStatusLights(levelGuide, statusLight);
        }

        /// <summary>
        /// Sets the Level LED status without regarding the spot laser state
        /// </summary>
        /// <param name="levelingGuide">The state that has to set for the leveling</param>
        public void SetLevelingGuideState(bool levelingGuide) {
            bool spotLightOld, levelGuide;
            GetStatusLights(out levelGuide, out spotLightOld);
            SetStatusLights(levelingGuide, spotLightOld);
        }
        #endregion
    }
}
