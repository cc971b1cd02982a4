using System;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Scanner;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data;
using Brimeto.Ssi.Interfaces.Scanner;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    /// <summary>
    /// Scanner of the X-Series. A scan is set by a preset and a sub-level, which name one of the
    /// instrument's scan modes: Standard the high-speed modes (HS), Fine the standard modes (STD) and
    /// Superfine the high-precision modes (HP), each in levels 1 to 3. The scan goes into the project
    /// named by the parameter's manager. Whether a panorama is taken with the scan is the
    /// instrument's current setting, which the vision interface changes. The poll loop of the sensor
    /// reports the instrument's task to this scanner.
    /// </summary>
    internal class SsiScanner : SsiScannerBase
    {
        private static readonly ScanMode[] HighSpeedModes = { ScanMode.HS_L1, ScanMode.HS_L2, ScanMode.HS_L3 };
        private static readonly ScanMode[] StandardModes = { ScanMode.STD_L1, ScanMode.STD_L2, ScanMode.STD_L3 };
        private static readonly ScanMode[] HighPrecisionModes = { ScanMode.HP_L1, ScanMode.HP_L2, ScanMode.HP_L3 };

        private readonly XSeriesSensorImpl _sensor;

        public SsiScanner(XSeriesSensorImpl sensor)
            : base(sensor)
        {
            _sensor = sensor;
        }

        public override IScanParameter CreateScanParameter()
        {
            _sensor.CheckConnection();
            _sensor.Instrument.GetScanParameter(out var projectName, out var doPanorama, out var scanMode, out var nextScanId);
            return CreateScanParameterInternal(projectName, doPanorama, scanMode, nextScanId);
        }

        /// <summary>
        /// A parameter for the project and scan mode. A mode the presets do not name leaves the
        /// default preset. Whether a panorama was taken is not part of the X-Series parameter.
        /// </summary>
        internal ScanParameter CreateScanParameterInternal(string projectName, bool doPanorama, ScanMode scanMode, int nextScanId)
        {
            var parameter = new ScanParameter(this)
            {
                Manager = new ManagementInternalStorage { InstrumentFileFolder = projectName ?? string.Empty, NextScanId = nextScanId }
            };
            if (parameter.Resolution is IResolutionPreset preset && TryMapScanMode(scanMode, out var presetType, out var subLevel))
            {
                preset.SubLevel = subLevel;
                preset.PresetType = presetType;
            }
            return parameter;
        }

        public bool SupportSuperFine()
        {
            return _sensor.Instrument.GetScanModes().Any(m => HighPrecisionModes.Contains(m.ScanMode));
        }

        /// <summary>The instrument's scan mode for the preset and sub-level; one it lacks throws.</summary>
        public ScanModesInfo GetScanMode(PresetType presetType, int subLevel)
        {
            var scanMode = MapScanMode(presetType, subLevel);
            var mode = _sensor.Instrument.GetScanModes().FirstOrDefault(m => m.ScanMode == scanMode);
            if (mode == null)
            {
                throw new NotSupportedException($"The instrument has no scan mode {scanMode}.");
            }
            return mode;
        }

        /// <summary>Scan time and point count of the mode, plus the panorama time when one is taken.</summary>
        public IScanEstimate EstimateScan(ScanParameter scanParameter)
        {
            var preset = GetPreset(scanParameter);
            var mode = GetScanMode(preset.PresetType, preset.SubLevel);
            _sensor.Instrument.GetScanParameter(out _, out var doPanorama, out _, out _);
            var seconds = mode.ScanTime + (doPanorama ? _sensor.Instrument.GetCurrentPanoramaTime() : 0);
            LatestScanEstimate = new ScanEstimate(TimeSpan.FromSeconds(seconds), (int)mode.NbPoints);
            return LatestScanEstimate;
        }

        /// <summary>Sends the scan mode and project to the instrument for the next scan.</summary>
        public bool SaveParameter(ScanParameter scanParameter)
        {
            _sensor.CheckConnection();
            try
            {
                _sensor.Instrument.GetScanParameter(out _, out var doPanorama, out _, out _);
                _sensor.Instrument.SetScanSetting(GetScanMode(scanParameter), doPanorama, GetProjectName(scanParameter));
                _sensor.Instrument.ApplyScanConfiguration();
            }
            catch (Exception ex)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ex, "Failed to save the scan parameter.");
            }
            return true;
        }

        public override void StartScan(IScanParameter scanParameter)
        {
            if (scanParameter == null)
            {
                throw new ArgumentNullException(nameof(scanParameter));
            }
            _sensor.CheckConnection();
            _sensor.CheckSDCard();
            _sensor.CheckSensorBusy();
            var scanMode = GetScanMode(scanParameter);
            ScanningState = ScanState.Starting;
            try
            {
                _sensor.Instrument.GetScanParameter(out _, out var doPanorama, out _, out _);
                _sensor.Instrument.StartScan(scanMode, doPanorama, GetProjectName(scanParameter));
            }
            catch (Exception ex)
            {
                ScanningState = ScanState.Idle;
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ex, "Failed to start the scan.");
            }
        }

        public override void StopScan()
        {
            _sensor.CheckConnection();
            ChangeTask(ScanState.Stopping, _sensor.Instrument.StopScan);
        }

        public override void SuspendScan()
        {
            _sensor.CheckConnection();
            ChangeTask(ScanState.Suspending, _sensor.Instrument.SuspendScan);
        }

        public override void ResumeScan()
        {
            _sensor.CheckConnection();
            ChangeTask(ScanState.Resuming, _sensor.Instrument.ResumeScan);
        }

        /// <summary>Follows the instrument's scan task: its run state and its progress.</summary>
        public void HandleScanStateChange(ScanTaskInfo scanTask)
        {
            if (scanTask == null)
            {
                return;
            }
            switch (scanTask.State)
            {
                case InternalState.running:
                    if (ScanningState != ScanState.Streaming && ScanningState != ScanState.Stopping)
                    {
                        ScanningState = ScanState.Running;
                    }
                    // The instrument counts in percent; the progress event takes a fraction.
                    FireScanStatusUpdateEvent(LatestScanEstimate, scanTask.Percentage / 100.0);
                    break;
                case InternalState.paused:
                    ScanningState = ScanState.Suspended;
                    break;
            }
        }

        /// <summary>
        /// A scan or image task that has ended (or given way to another one) completes the scan; its
        /// file is reported first.
        /// </summary>
        public void HandleTaskChange(ScanTaskInfo lastTask, ScanTaskInfo currentTask)
        {
            if (lastTask == null || (currentTask != null && currentTask.Id == lastTask.Id))
            {
                return;
            }
            try
            {
                var fileInfo = _sensor.CreateFileFromTask(lastTask);
                if (fileInfo != null)
                {
                    FireScanFileEvent(fileInfo);
                }
            }
            finally
            {
                FireScanComplete();
            }
        }

        /// <summary>
        /// Too dark for the panorama: the sensor has reported the error to its listeners, and the
        /// instrument pauses the task, which HandleScanStateChange passes on.
        /// </summary>
        public void HandleDarkEnvironment()
        {
            _sensor.InfoLog(ILogger.GetMethodName(), "Dark environment while scanning in state {0}.", ScanningState);
        }

        private void ChangeTask(ScanState transition, Action command)
        {
            var previous = ScanningState;
            ScanningState = transition;
            try
            {
                command();
            }
            catch (Exception ex)
            {
                ScanningState = previous;
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ex, "Failed to change the scan task.");
            }
        }

        private static IResolutionPreset GetPreset(IScanParameter scanParameter)
        {
            if (!(scanParameter?.Resolution is IResolutionPreset preset))
            {
                throw new ArgumentException("The X-Series scans with preset resolutions only.", nameof(scanParameter));
            }
            return preset;
        }

        private static ScanMode GetScanMode(IScanParameter scanParameter)
        {
            var preset = GetPreset(scanParameter);
            return MapScanMode(preset.PresetType, preset.SubLevel);
        }

        private static string GetProjectName(IScanParameter scanParameter)
        {
            return (scanParameter.Manager as IManagementInternalStorage)?.InstrumentFileFolder;
        }

        private static ScanMode MapScanMode(PresetType presetType, int subLevel)
        {
            if (subLevel < 1 || subLevel > 3)
            {
                throw new ArgumentOutOfRangeException(nameof(subLevel), subLevel, "Sub-levels run from 1 to 3.");
            }
            switch (presetType)
            {
                case PresetType.Standard:
                    return HighSpeedModes[subLevel - 1];
                case PresetType.Fine:
                    return StandardModes[subLevel - 1];
                case PresetType.SuperFine:
                    return HighPrecisionModes[subLevel - 1];
                default:
                    throw new ArgumentOutOfRangeException(nameof(presetType), presetType, null);
            }
        }

        private static bool TryMapScanMode(ScanMode scanMode, out PresetType presetType, out int subLevel)
        {
            var modes = new[] { HighSpeedModes, StandardModes, HighPrecisionModes };
            var presets = new[] { PresetType.Standard, PresetType.Fine, PresetType.SuperFine };
            for (var i = 0; i < modes.Length; i++)
            {
                var index = Array.IndexOf(modes[i], scanMode);
                if (index >= 0)
                {
                    presetType = presets[i];
                    subLevel = index + 1;
                    return true;
                }
            }
            presetType = PresetType.Standard;
            subLevel = 1;
            return false;
        }
    }
}
