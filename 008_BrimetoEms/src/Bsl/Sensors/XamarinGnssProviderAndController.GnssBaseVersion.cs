/*
 * Maps receiver-file, logging, radio, correction, login, Bluetooth and survey operations of the
 * GNSS provider onto SSI receiver services held in fields of this partial class. Most methods run
 * one SSI call on the thread pool with Task.Run. A ContinueWith then completes a
 * TaskCompletionSource: a run to completion becomes ReturnCode.Ok, and a fault or cancellation
 * becomes ReturnCode.InternalProviderError, so SSI exceptions reach callers as codes rather than
 * throws. The surveyLogSession field is shared state: StartLog sets it, StopLog ends the session,
 * and GetCurrentlyRecordedLogFileInfo reads it and clears it once the log is no longer active.
 * GetInstrumentCapability also rewrites Bluetooth pairing options as a side effect, and
 * GetBluetoothDevice builds on GetBluetoothDevices.
 */
namespace Brimeto.Ems.Bsl.Sensors {
    using System;
    using System.Collections.Generic;
    using System.Composition;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Brimeto.Ems.Bsi.Device;
    using Brimeto.Ems.Bsi.Exceptions;
    using Brimeto.Ems.Bsi.Sensors;
    using Brimeto.Ems.Bsl.Device;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Cross.Logging;
    using Brimeto.Ems.Definition;
    using Brimeto.Ssi;
    // SSI Core interfaces
    using Brimeto.Ssi.Core;
    using Brimeto.Ssi.DriverCommon.Core.Android;
    using Brimeto.Ssi.DriverManagement.Android;
    using Brimeto.Ssi.Interfaces.Gnss.DataLog;
    using Brimeto.Ssi.Interfaces.Gnss.GnssBase;
    using Brimeto.Ssi.Interfaces.Gnss.GnssBase.BluetoothPairing;
    using Brimeto.Ssi.Interfaces.Gnss.GnssBase.Ntrip;
    using Brimeto.Ssi.Interfaces.Gnss.RadioConfigurationGnss;
    using Brimeto.Ssi.Interfaces.Gnss.ReceiverFiles;
    using Brimeto.Ssi.Interfaces.Gnss.Rtk;
    using Brimeto.Ssi.Interfaces.Gnss.RtxQuickStart;
    using Brimeto.Ssi.Interfaces.Gnss.Satellites;
    using Brimeto.Ssi.Interfaces.Gnss.UserLogin;
    using Brimeto.Ssi.Interfaces.TotalStation;
    using Brimeto.Ssi.Logging;
    using ReceiverFileInfo = Brimeto.Ems.Definition.ReceiverFileInfo;

    internal partial class XamarinGnssProviderAndController
        : DisposableObject, IGnssPositionProvider, IGnssInstrumentController, IGnssInstrumentMonitor {
        /// <summary>
        ///     Get receiver file.
        /// </summary>
        /// <param name="filename"> </param>
        /// <returns> </returns>
        public async Task<IReadOnlyList<ReceiverFileInfo>> GetReceiverFiles(
            string filename)
        {
            // Lists every file on the receiver through one awaited SSI call; an exception from it
            // propagates to the caller unchanged, unlike in the code-returning methods below.
            var result = await ssiGnssReceiverFiles.GetReceiverFileList();
            // Each SSI entry is copied field by field into the EMS ReceiverFileInfo type, keeping
            // the receiver's order; an empty receiver list gives an empty result.
            var resultInfos = result
                              .ReceiverFiles
                              .Select(f => new ReceiverFileInfo {
                                  FileName = f.FileName, 
                                  Created  = f.Created, 
                                  Size     = f.Size
                              })
                              .ToList();

            return resultInfos;
        }

        /// <summary>
        ///     Download receiver file
        /// </summary>
        /// <param name="filename"> </param>
        /// <param name="dest_path"> </param>
        /// <returns> </returns>
        public async Task<ReturnCode> DownloadReceiverFile(
            string filename, 
            string dest_path)
        {
            var files = await ssiGnssReceiverFiles.GetReceiverFileList();
            // The name must match exactly through string.Equals, so case and any path prefix
            // count; for example "a.txt" does not match "A.txt".
            var file = files.ReceiverFiles.FirstOrDefault(x => x.FileName.Equals(filename));
            // A name that is not on the receiver returns InternalProviderError without any
            // download being attempted.
            if (file == null) {
                return ReturnCode.InternalProviderError;
            }

            var sourceFilename = file.FileName;
            // FileInfo is used only to take the file-name part of dest_path; for
            // "/sdcard/logs/a.txt" the SSI download receives "a.txt", and the directory part is
            // not passed on.
            var destinationFile = new FileInfo(dest_path);
            // An exception from the download propagates; once it completes, the method returns Ok
            // without further checks.
            await ssiGnssReceiverFiles.DownloadReceiverFile(sourceFilename, destinationFile.Name);
            return ReturnCode.Ok;
        }

        /// <summary>
        ///     Upload receiver file.
        /// </summary>
        /// <param name="filename"> </param>
        /// <returns> </returns>
        public async Task<ReturnCode> UploadReceiverFile(
            string filename)
        {
            // The SSI upload runs on the thread pool; if it throws, the exception surfaces from
            // this await rather than as a ReturnCode.
            await Task.Run(() => ssiGnssReceiverFiles.UploadReceiverFile(filename));
            return ReturnCode.Ok;
        }

        /// <summary>
        /// Sends a satellite tracking mask of one type to the receiver as a one-element tracking
        /// list, mapping success to Ok and any failure to InternalProviderError.
        /// </summary>
        public async Task<ReturnCode> SetReceiverSatelliteMask(
            string type, 
            byte[] maskArray)
        {
            // The TaskCompletionSource lets the continuation below choose the return code, so an
            // exception from the SSI call does not escape to the caller.
            var tcs = new TaskCompletionSource<ReturnCode>();
            // type and maskArray are passed through as given, with no validation here.
            var tk = new SatelliteTrack { Type = type, Value = maskArray };
            var trackList = new List<SatelliteTrack> { tk };

            var t = Task.Run(() => ssiGnssSatellites.SetSatelliteTrackingSettings(trackList));
            t.ContinueWith(
                task => {
                    // IsCompleted is also true for faulted and cancelled tasks, so the Status test
                    // alone decides; only RanToCompletion counts as success, here and in every
                    // continuation of this pattern below.
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });

            // Awaiting tcs.Task rather than t means the method's result comes only from the
            // continuation's mapping.
            return await tcs.Task;
        }

        /// <summary>
        /// Returns details of the file the survey log is writing, or null when there is no session,
        /// the session is no longer Active, or its state cannot be read.
        /// </summary>
        public async Task<ReceiverFileInfo> GetCurrentlyRecordedLogFileInfo()
        {
            // LogState is read inside try because the read can throw once the session has gone;
            // both a non-Active state and a throw clear surveyLogSession, so later calls go
            // straight to null.
            if (surveyLogSession != null) {
                try {
                    var st = surveyLogSession.LogState;
                    if (st != LogState.Active) {
                        surveyLogSession = null;
                        return null;
                    }
                }
                catch {
                    Cross.Logger.Log(TraceLevel.Info, "Survey log state is no longer available.");

                    // reset session and result.
                    surveyLogSession = null;
                }
            }

            // Reached with null both when no session was ever started and when the checks above
            // have just cleared it.
            if (surveyLogSession == null) {
                return null;
            }

            // CurrentLogFile is read on the thread pool.
            var currLogFile = await Task.Run(() => surveyLogSession.CurrentLogFile);
            var rc = new ReceiverFileInfo {
                                              FileName = currLogFile.FileName, 
                                              Created = currLogFile.Created, 
                                              Size = currLogFile.Size
                                          };

            // The state is read a second time after the file read, so a log that stopped while
            // CurrentLogFile was being read returns null instead of describing a finished file.
            var st2 = surveyLogSession.LogState;

            if (st2 != LogState.Active) {
                surveyLogSession = null;
                return null;
            }

            return rc;
        }

        /// <summary>
        /// Starts a survey log session, continuous or not according to IsContinuous, and keeps it
        /// in surveyLogSession for StopLog and GetCurrentlyRecordedLogFileInfo.
        /// </summary>
        public async Task<ReturnCode> StartLog()
        {
            var tcs = new TaskCompletionSource<ReturnCode>();

            // Task.Run unwraps a delegate that returns a task, so t1's Result is the session
            // returned by StartLogSession rather than a nested task.
            var t1 = Task.Run(() => Task.Run(() => ssiGnssSurveyLogging.StartLogSession(IsContinuous)));
            t1.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        // The field and the LogInfoUpdate subscription are set before tcs
                        // completes, so when the caller resumes, the session is already stored and
                        // its updates go to SurveyLogSession_LogInfoUpdate.
                        surveyLogSession = task.Result;
                        surveyLogSession.LogInfoUpdate += SurveyLogSession_LogInfoUpdate;
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });

            return await tcs.Task;
        }

        /// <summary>
        /// Ends the session that StartLog stored; the field stays set, and
        /// GetCurrentlyRecordedLogFileInfo drops it once its state is no longer Active.
        /// </summary>
        public async Task<ReturnCode> StopLog()
        {
            var tcs = new TaskCompletionSource<ReturnCode>();
            // With no stored session, the lambda throws a NullReferenceException on the pool
            // thread, and the continuation turns it into InternalProviderError.
            var t1 = Task.Run(() => surveyLogSession.EndLogSession());
            t1.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });

            return await tcs.Task;
        }

        /// <summary>
        /// Reads the receiver's radio settings into a GNSSRadio; on failure it returns a new
        /// GNSSRadio with default values rather than an error code.
        /// </summary>
        public async Task<GNSSRadio> GetRadioConfiguration()
        {
            var tcs = new TaskCompletionSource<GNSSRadio>();
            var t1 = Task.Run(() => ssiRadioConfigurationGnss.GetRadioConfiguration());
            t1.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        GNSSRadio radio;
                        IEnumerable<int> outputPowers;
                        IEnumerable<double> speeds;
                        IEnumerable<string> sensitivities;

                        // GetInternalRadioRelatedParameters derives a GNSSRadio from the name of
                        // the radio type, with Has flags saying which settings that type has; the
                        // three lists it also yields are not used here.
                        GetInternalRadioRelatedParameters(
                            task.Result.Type.ToString(), 
                            out radio, 
                            out outputPowers, 
                            out speeds, 
                            out sensitivities);
                        // Each Has flag gates a cast of the SSI result to the interface that holds
                        // that setting, so a setting is copied only for radio types that report
                        // it.
                        if (radio.HasPower) {
                            var withOutputPower = task.Result as IRadioConfigurationOutputPower;
                            radio.Power = withOutputPower.OutputPower;
                        }

                        if (radio.HasSpeed) {
                            var withSpeed = task.Result as IRadioConfigurationAirLinkSpeed;
                            radio.Speed = withSpeed.Speed;
                        }

                        if (radio.HasSensitivity) {
                            var withSensitivity = task.Result as IRadioConfigurationSensitivity;
                            // Sensitivity is kept as the enum value's name, such as its ToString
                            // text, which SetRadioConfiguration also accepts besides an integer index.
                            radio.Sensitivity = withSensitivity.Sensitivity.ToString();
                        }

                        if (radio.HasScrambler) {
                            var withScrambler = task.Result as IRadioConfigurationScrambler;
                            radio.Scrambler = withScrambler.ScramblerOn;
                        }

                        if (radio.HasFec) {
                            var withFec = task.Result as IRadioConfigurationForwardErrorCorrection;
                            radio.Fec = withFec.ErrorCorrectionOn;
                        }

                        tcs.TrySetResult(radio);
                    }
                    else {
                        tcs.TrySetResult(new GNSSRadio());
                    }
                });

            return await tcs.Task;
        }

        public async Task<ReturnCode> SetRadioConfiguration(
            GNSSRadio radio)
        {
            // radio.Sensitivity is taken as a RadioSensitivityMode name when it is one; otherwise
            // it is parsed as an integer and used as an index into the declared order of
            // RadioSensitivityMode. Index 0 maps to the first declared value. A value out of range
            // throws here, before any receiver call.
            var sensitivity = radio.Sensitivity != null && Enum.IsDefined(typeof(RadioSensitivityMode), radio.Sensitivity)
                                  ? (RadioSensitivityMode)Enum.Parse(typeof(RadioSensitivityMode), radio.Sensitivity)
                                  : Enum.GetValues(typeof(RadioSensitivityMode))
                                        .OfType<RadioSensitivityMode>()
                                        .ToArray()[radio.Sensitivity.ParseToInt()];

            // The config subtype depends on TimeDelaySupported, and only the timeslot-delay
            // variant carries radio.TimeDelay; Power, Speed, Scrambler and Fec are copied in both
            // cases, whatever the Has flags say.
            RadioConfigGnssBase config;
            // Any grsxRadioType other than Rx410 selects the GenericMsk protocol.
            var radioType = grsxRadioType == GrsRadioType.Rx410 
                                ? RadioProtocolType.Rx410
                                : RadioProtocolType.GenericMsk;

            if (TimeDelaySupported) {
                config = new RadioConfigurationGnssWithTimeslotDelay {
                                                                         Type = radioType, 
                                                                         OutputPower = radio.Power, 
                                                                         Speed = radio.Speed, 
                                                                         Sensitivity = sensitivity, 
                                                                         ScramblerOn = radio.Scrambler, 
                                                                         ErrorCorrectionOn = radio.Fec, 
                                                                         TimeDelay = radio.TimeDelay
                                                                     };
            }
            else {
                config = new RadioConfigurationGnss {
                                                        Type = radioType, 
                                                        OutputPower = radio.Power, 
                                                        Speed = radio.Speed, 
                                                        Sensitivity = sensitivity, 
                                                        ScramblerOn = radio.Scrambler, 
                                                        ErrorCorrectionOn = radio.Fec
                                                    };
            }

            var tcs = new TaskCompletionSource<ReturnCode>();
            var t1 = Task.Run(() => ssiRadioConfigurationGnss.SetRadioConfiguration(config));
            t1.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });

            return await tcs.Task;
        }

        /// <summary>
        /// Configures the RTK correction source named by correctionType, mapping the outcome to Ok
        /// or InternalProviderError.
        /// </summary>
        public async Task<ReturnCode> ConfigureRtkCorrectionProvider(
            string correctionType)
        {
            var tcs = new TaskCompletionSource<ReturnCode>();

            // Names are compared with Equals, exactly and case-sensitively; a string that names no
            // member leaves ct at default(CorrectionDataSourceType), the zero value, and that
            // source is configured instead of an error being returned.
            var ct = Enum.GetValues(typeof(CorrectionDataSourceType))
                         .OfType<CorrectionDataSourceType>()
                         .FirstOrDefault(x => x.ToString().Equals(correctionType));

            var t1 = Task.Run(() => ssiRtkSurvey.ConfigureRtkCorrectionProvider(ct));
            t1.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });

            return await tcs.Task;
        }

        /// <summary>
        /// Logs in through the SSI user-login service, passing all five arguments through
        /// unchanged; it is virtual, so a derived class can replace it.
        /// </summary>
        public virtual async Task<ReturnCode> PerformUserLogin(
            string userName, 
            string password, 
            string environment, 
            string cssUrl, 
            string env)
        {
            var tcs = new TaskCompletionSource<ReturnCode>();
            var t1 = Task.Run(() => ssiGnssUserLogin.PerformUserLogin(userName, password, environment, cssUrl, env));
            t1.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });

            return await tcs.Task;
        }

        /// <summary>
        /// Logs out through the same service, using the same Ok or InternalProviderError mapping.
        /// </summary>
        public virtual async Task<ReturnCode> PerformUserLogout()
        {
            var tcs = new TaskCompletionSource<ReturnCode>();
            var t1 = Task.Run(() => ssiGnssUserLogin.PerformUserLogout());
            t1.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });

            return await tcs.Task;
        }

        /// <summary>
        /// Switches the correction provider either to RTX data in SSI or to the internal source.
        /// </summary>
        public async Task<ReturnCode> ConfigureRtxCorrectionProvider(
            bool useRtx)
        {
            var tcs = new TaskCompletionSource<ReturnCode>();
            if (useRtx) {
                // The state-change handler is attached before RTX is enabled, so initialization
                // changes raised while enabling and configuring reach
                // SsiRtxQuickStart_RtxInitializationStateChanged.
                ssiRtxQuickStart.RtxInitializationStateChanged += SsiRtxQuickStart_RtxInitializationStateChanged;
                // This await sits outside the TaskCompletionSource pattern, so a throw while
                // enabling RTX propagates to the caller instead of becoming InternalProviderError.
                await Task.Run(() => ssiRtxQuickStart.EnableRtxCorrectionDataInSsi());

                var t1 = Task.Run(() => ssiRtkSurvey.ConfigureRtkCorrectionProvider(CorrectionDataSourceType.RtxInSsi));
                t1.ContinueWith(
                    task => {
                        if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                            // On success, the handler is detached before tcs completes.
                            ssiRtxQuickStart.RtxInitializationStateChanged -= SsiRtxQuickStart_RtxInitializationStateChanged;
                            tcs.TrySetResult(ReturnCode.Ok);
                        }
                        else {
                            tcs.TrySetResult(ReturnCode.InternalProviderError);
                        }
                    });
            }
            else {
                // With useRtx false, only the provider is switched to Internal; no RTX handler or
                // enable call is involved.
                var t1 = Task.Run(() => ssiRtkSurvey.ConfigureRtkCorrectionProvider(CorrectionDataSourceType.Internal));
                t1.ContinueWith(
                    task => {
                        if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                            tcs.TrySetResult(ReturnCode.Ok);
                        }
                        else {
                            tcs.TrySetResult(ReturnCode.InternalProviderError);
                        }
                    });
            }

            return await tcs.Task;
        }

        /// <summary>
        /// Builds a capability description from the receiver's stream input flags, fixed feature
        /// settings, the RTK correction formats SSI reports for each source, and two feature
        /// probes.
        /// </summary>
        public async Task<GnssInstrumentCapability> GetInstrumentCapability()
        {
            var cap = new GnssInstrumentCapability();

            // Each FileStreamInputTypes flag that is present maps to the matching
            // GnssStreamInputSource, added in a fixed order; for example, an Input of ReceivedData
            // and RinexData yields [ReceivedData, RinexData].
            var input = ssiGnssReceiverBase.Input;
            if (input.HasFlag(FileStreamInputTypes.ReceivedData)) {
                cap.supportedStreamInputSources.Add(GnssStreamInputSource.ReceivedData);
            }

            if (input.HasFlag(FileStreamInputTypes.LogFileData)) {
                cap.supportedStreamInputSources.Add(GnssStreamInputSource.LogFileData);
            }

            if (input.HasFlag(FileStreamInputTypes.RinexData)) {
                cap.supportedStreamInputSources.Add(GnssStreamInputSource.RinexData);
            }

            if (input.HasFlag(FileStreamInputTypes.RtcmFileData)) {
                cap.supportedStreamInputSources.Add(GnssStreamInputSource.RtcmFileData);
            }

            if (input.HasFlag(FileStreamInputTypes.RtkBaseData)) {
                cap.supportedStreamInputSources.Add(GnssStreamInputSource.RtkBaseData);
            }

            // Each capability query rewrites the Bluetooth pairing options: it takes the current
            // options, sets the OS name, sets the system pass code when one is returned, and sets
            // a 10 second timeout with automatic confirm and pass-code entry.
            await Task.Run(
                () => {
                    var options = ssiBtPairing.BtGetPairingOptions();
                    options.OperatingSystem = ssiBtPairing.BtDefaultOsName();
                    var sysPwd = ssiBtPairing.BtGetSystemPassCode();
                    // When the pass-code lookup fails, the options keep whatever SystemPassCode
                    // they already had.
                    if (sysPwd.Success) {
                        options.SystemPassCode = sysPwd.Pwd;
                    }

                    options.TimeoutSeconds = 10;
                    options.AutoConfirm = true;
                    options.AutoEnterPassCode = true;
                    ssiBtPairing.BtSetPairingOptions(options);
                });

            // The following flags are fixed on this path and do not depend on anything the
            // receiver reports.
            cap.supportsSwitchableRadioDataLink = true;
            cap.supportsSettingRadioSensitivity = true;

            // Each entry of MaskType is added in its string form.
            MaskType.ForEach(x => cap.supportedSatelliteMaskTypes.Add(x.ToString()));

            cap.supportsReceiverFileImportExport = true;
            cap.supportsListGpsFiles = true;
            cap.supportsReadGpsFiles = true;
            cap.supportsWriteGpsFiles = true;
            cap.supportsMarkerLogging = true;
            cap.supportsEvent14Logging = true;
            cap.supportsRecording = true;
            cap.supportsNMEA = true;

            cap.supportsRinexLogging = false;
            cap.supportsBinexLogging = false;

            cap.supportsBeidouGnss = true;
            cap.supportsBeidouGnssL2 = true;
            cap.supportsBeidouGnssL5 = true;

            cap.supportsSbasSatelliteWeights = false;

            cap.supportedHeightTypes.Add(HeightType.EllipsoidalHeight.ToString());
            cap.supportedHeightTypes.Add(HeightType.ElevationAmsl.ToString());

            cap.supportedRtkCorrectionsModes.Add(RTKCorrectionsMode.Auto.ToString());
            cap.supportedRtkCorrectionsModes.Add(RTKCorrectionsMode.ManualRtkBase.ToString());
            cap.supportedRtkCorrectionsModes.Add(RTKCorrectionsMode.ManualDirectRadioBrimetoGrsRtk.ToString());

            cap.supportsTxChannelActively = true;

            // The parameterless calls fill the radio format lists, and the overloads that take a
            // CorrectionDataSourceType fill the lists for direct IP, NTRIP and Bluetooth; rover
            // formats come for all three, base formats only for direct IP and Bluetooth.
            var corrs = ssiRtkSurvey.GetSupportedRoverRtkCorrectionFormats();
            corrs.ToList()
                 .ForEach(
                     x => {
                         cap.supportedRadioRoverDataFormats.Add(x.ToString());
                     });

            var corrs1 = ssiRtkSurvey.GetSupportedBaseRtkCorrectionFormats();
            corrs1.ToList()
                  .ForEach(
                      x => {
                          cap.supportedRadioBaseDataFormats.Add(x.ToString());
                      });

            var corrs2 = ssiRtkSurvey.GetSupportedRoverRtkCorrectionFormats(CorrectionDataSourceType.DirectIpInSsi);
            corrs2.ToList()
                  .ForEach(
                      x => {
                          cap.supportedDirectIPRoverDataFormats.Add(x.ToString());
                      });

            var corrs3 = ssiRtkSurvey.GetSupportedRoverRtkCorrectionFormats(CorrectionDataSourceType.NtripInSsi);
            corrs3.ToList()
                  .ForEach(
                      x => {
                          cap.supportedNtripRoverDataFormats.Add(x.ToString());
                      });

            var corrs4 = ssiRtkSurvey.GetSupportedBaseRtkCorrectionFormats(CorrectionDataSourceType.DirectIpInSsi);
            corrs4.ToList()
                  .ForEach(
                      x => {
                          cap.supportedDirectIPBaseDataFormats.Add(x.ToString());
                      });

            var corrs5 = ssiRtkSurvey.GetSupportedRoverRtkCorrectionFormats(CorrectionDataSourceType.BluetoothInSsi);
            corrs5.ToList()
                  .ForEach(
                      x => {
                          cap.supportedBluetoothRoverDataFormats.Add(x.ToString());
                      });

            var corrs6 = ssiRtkSurvey.GetSupportedBaseRtkCorrectionFormats(CorrectionDataSourceType.BluetoothInSsi);
            corrs6.ToList()
                  .ForEach(
                      x => {
                          cap.supportedBluetoothBaseDataFormats.Add(x.ToString());
                      });

            // Feature probe: if listing selected maps succeeds, background mapping is marked
            // supported; any exception is swallowed and leaves the flag untouched, and the
            // returned maps are not used.
            try {
                var dt1 = await ssiMapping.ListSelectedMaps();
                cap.supportsBackgroundMapping = true;
            }
            catch {
            }

            try {
                // Likewise, reading RTXDataStreamSupportsDownloadMethod only tests whether it
                // throws; its value is discarded.
                var dt2 = ssiRtkSurvey.RTXDataStreamSupportsDownloadMethod;
                cap.supportsRtxCorrections = true;
            }
            catch {
            }

            return cap;
        }

        /// <summary>
        /// Returns the first paired device whose Bluetooth address starts with a fixed prefix,
        /// compared ignoring case, or null when none matches or the device list could not be read.
        /// </summary>
        public async Task<IBluetoothDeviceDesc> GetBluetoothDevice()
        {
            var devices = await GetBluetoothDevices();
            var ours = devices.FirstOrDefault(d => d.AddressString.StartsWith("02:03:99:", StringComparison.OrdinalIgnoreCase));
            return ours;
        }

        /// <summary>
        ///     Gets the loaded mount point source table.
        /// </summary>
        /// <returns> </returns>
        public async Task<IReadOnlyList<string>> GetLoadedMountPointSourceTable()
        {
            // Gets the NTRIP mount point names by starting an autonomous survey just long enough
            // for SSI to raise RequestMountPoint, then stopping it.
            var tcsGetMountPoints = new TaskCompletionSource<IReadOnlyList<string>>();

            // d is declared first and assigned afterwards, so the lambda can refer to itself when
            // it unsubscribes.
            EventHandler<MountPointRequestedEventArgs> d = null;
            d = (o, e) => {
                ssiRtkSurvey.RequestMountPoint -= d;
                // Only the first field of each source-table row is kept; rows beginning "MP1" and
                // "MP2" give ["MP1", "MP2"].
                tcsGetMountPoints.TrySetResult(
                    e.LoadMountPointSourceTable()
                     .Select(x => x[0])
                     .ToList());
                // The survey only serves to obtain the table, so it is cancelled if still starting
                // or ended if already started; any other state is left alone.
                if (SurveyState.Starting == ssiRtkSurvey.SurveyState) {
                    ssiRtkSurvey.CancelStartSurvey();
                }
                else if (ssiRtkSurvey.SurveyState == SurveyState.Started) {
                    ssiRtkSurvey.EndSurvey();
                }
            };

            // The handler removes itself from RequestMountPoint when it runs or when the start
            // fails.
            ssiRtkSurvey.RequestMountPoint += d;
            var t1 = Task.Run(
                () => {
                    ssiRtkSurvey.ConfigureAutonomousMode();

                    // Both NTRIP overrides are set to true for this start.
                    var startSurveyParameterNtrip = new StartSurveyParametersNtrip {
                                                                                       NtripAuthorizationOverride = true, 
                                                                                       NtripChunkedEncodingOverride = true
                                                                                   };

                    ssiRtkSurvey.StartSurvey(startSurveyParameterNtrip);
                });
            t1.ContinueWith(
                task => {
                    // If configuring autonomous mode or starting the survey fails, the result is
                    // an empty list; because TrySetResult is used, only the first of this path and
                    // the handler to finish sets the result.
                    if (!task.IsCompleted || task.Status != TaskStatus.RanToCompletion) {
                        ssiRtkSurvey.RequestMountPoint -= d;
                        tcsGetMountPoints.TrySetResult(new List<string>());
                    }
                });

            return await tcsGetMountPoints.Task;
        }

        /// <summary>
        /// Stops the mouse function through ssiGnssBase, mapping the outcome to Ok or
        /// InternalProviderError.
        /// </summary>
        public async Task<ReturnCode> StopMouse()
        {
            var tcs = new TaskCompletionSource<ReturnCode>();
            var t = Task.Run(() => ssiGnssBase.StopMouse());
            t.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });
            return await tcs.Task;
        }

        /// <summary>
        /// Starts the mouse function through ssiGnssBase, with the same code mapping.
        /// </summary>
        public async Task<ReturnCode> StartMouse()
        {
            var tcs = new TaskCompletionSource<ReturnCode>();
            var t = Task.Run(() => ssiGnssBase.StartMouse());
            t.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });
            return await tcs.Task;
        }

        /// <summary>
        /// Calls GoToTx3 on the GRS device, with the same code mapping.
        /// </summary>
        public async Task<ReturnCode> GoToTx3()
        {
            var tcs = new TaskCompletionSource<ReturnCode>();
            var t = Task.Run(() => ssiGrsDevice.GoToTx3());
            t.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });

            return await tcs.Task;
        }

        /// <summary>
        ///     Start RTK Survey
        /// </summary>
        /// <returns> </returns>
        public async Task<ReturnCode> StartRtkSurvey()
        {
            // Starts the RTK survey with default parameters and maps known failure causes to
            // specific return codes.
            var tcs = new TaskCompletionSource<ReturnCode>();
            var t = Task.Run(() => ssiRtkSurvey.StartSurvey());
            t.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        // An exception thrown inside Task.Run arrives wrapped in an
                        // AggregateException, so each test inspects InnerException; the checks run
                        // in order, and the first match wins.
                        if (task.Exception?.InnerException is GSMModemException) {
                            tcs.TrySetResult(ReturnCode.GsmModemNotSetUp);
                            return;
                        }

                        if (task.Exception?.InnerException is InternetNotConnectedException) {
                            tcs.TrySetResult(ReturnCode.NtripInternetConnectionFail);
                            return;
                        }

                        // An NTRIP setup failure counts as an authentication failure only when its
                        // lowercased message contains "authorization"; "Authorization rejected"
                        // gives NtripAuthenticationFail, while other NTRIPSetupException messages
                        // fall through.
                        if (task.Exception?.InnerException is NTRIPSetupException &&
                            task.Exception.InnerException.Message.ToLowerInvariant()
                                .Contains("authorization")) {
                            tcs.TrySetResult(ReturnCode.NtripAuthenticationFail);
                            return;
                        }

                        // A failure while the survey state still reads Started is reported as
                        // RTCMMessagesNotReceived; any remaining failure becomes
                        // InternalProviderError.
                        if (ssiRtkSurvey.SurveyState == SurveyState.Started) {
                            tcs.TrySetResult(ReturnCode.RTCMMessagesNotReceived);
                            return;
                        }

                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });

            return await tcs.Task;
        }

        /// <summary>
        /// Ends the RTK survey, mapping the outcome to Ok or InternalProviderError.
        /// </summary>
        public async Task<ReturnCode> EndRtkSurvey()
        {
            var tcs = new TaskCompletionSource<ReturnCode>();
            var t = Task.Run(() => ssiRtkSurvey.EndSurvey());
            t.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        tcs.TrySetResult(ReturnCode.Ok);
                    }
                    else {
                        tcs.TrySetResult(ReturnCode.InternalProviderError);
                    }
                });

            return await tcs.Task;
        }

        #region non-bsi

        /// <summary>
        /// Lists paired Bluetooth devices; a failed query yields an empty list rather than an
        /// error.
        /// </summary>
        public async Task<IEnumerable<IBluetoothDeviceDesc>> GetBluetoothDevices()
        {
            var tcs = new TaskCompletionSource<IEnumerable<IBluetoothDeviceDesc>>();
            var t = Task.Run(() => ssiBluetoothManagement.GetPairedDevices());
            t.ContinueWith(
                task => {
                    if (task.IsCompleted && task.Status == TaskStatus.RanToCompletion) {
                        // The Select is passed on unevaluated, so the projection runs again on
                        // every enumeration of the result and creates new BluetoothDeviceDesc
                        // objects each time.
                        tcs.TrySetResult(
                            task.Result.BluetoothDevices.Select(
                                x => {
                                    return new BluetoothDeviceDesc(x.Name, x.Address, false);
                                }));
                    }
                    else {
                        tcs.TrySetResult(new List<IBluetoothDeviceDesc>());
                    }
                });
            return await tcs.Task;
        }

        #endregion
    }
}
