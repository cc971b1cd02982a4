/*
 * Reads a connected GNSS sensor through the interfaces it exposes and turns the answers into
 * application records: capability lists, instrument properties, power status, radio settings and
 * receiver files. The public file methods and GetRadioParamters check IsReady first and hand back
 * an empty result or RXSENSOR_CMD_FAILED when the sensor is not ready. The capability and property
 * builders create a record and pass it through small fill-in helpers, most of which catch and drop
 * every exception, so a failing query leaves only its own part empty. GetGnssInstrumentCapability
 * also sets receiverFilesHoster and hooks its progress event, which the receiver-file methods
 * depend on.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ssi;
using Brimeto.Ssi.Interfaces.Gnss.Antenna;
using Brimeto.Ssi.Interfaces.Gnss.DataLog;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.ReceiverFiles;
using Brimeto.Ssi.Interfaces.Gnss.RadioConfigurationGnss;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.Interfaces.Power;
using Brimeto.Ssi.Interfaces.SensorProperties;
using Brimeto.Ssi.Interfaces.TotalStation;
using IBrimetoSsi2Port = Brimeto.Ssi.Interfaces.IBrimetoSsi2Port;
using ReceiverFile = Brimeto.Ssi.Interfaces.Gnss.ReceiverFiles.ReceiverFile;
using Brimeto.Ems.Definition;
using Log = Brimeto.Ems.Cross.Log;
using Brimeto.Ssi.Interfaces.Gnss.SensorProperties;
using LinkParameterType = Brimeto.Ssi.Interfaces.Gnss.Rtk.LinkParameterType;

namespace Brimeto.Ems.Bsl.Sensors
{
    internal partial class XamarinGnssProviderAndController : DisposableObject, IGnssPositionProvider, ISensor<IGnssPositionReading>, IGnssInstrumentController, IGnssInstrumentMonitor
    {
        /// <summary>
        /// The names come from the whole MeasurementMethod enum, not from the sensor, so every
        /// connected sensor reports the same list. Callers get an empty list, never null, when the
        /// sensor is not ready or the call fails.
        /// </summary>
        public IReadOnlyList<string> GetMeasureMethod()
        {
            try
            {
                if (IsReady)
                {
                    return Enum.GetNames(typeof(MeasurementMethod)).ToList();
                }
                return new List<string>();
            }
            catch (Exception ex)
            {
                Log.Logger(this).Error("GetMeasureMethod failed " + ex.Message);
                return new List<string>();
            }
        }

        /// <summary>
        /// Runs on the thread pool and passes receiverFilesHoster.PendingFiles to the listing call,
        /// so receiverFilesHoster must already be set, as GetReceiverFilesHoster does. There is no
        /// catch, so an exception from the sensor surfaces when the task is awaited.
        /// </summary>
        public async Task<IReadOnlyList<ReceiverFileInfo>> GetReceiverFileInfos()
            => await Task.Run(() =>
            {
                if (IsReady)
                {
                    var filelist = sensor.GetInterface<ISsiReceiverFiles>().ListReceiverFiles(receiverFilesHoster.PendingFiles);
                    if(filelist != null)
                    {
                        // Each sensor file entry maps one to one: Date becomes Created, and the
                        // byte size is narrowed to uint for Size.
                        return filelist.Select(s => new ReceiverFileInfo
                        {
                            Created = s.Date,
                            FileName = s.FileName,
                            Size = (uint)s.FileSizeInBytes,
                            BytesAvailable = s.FileAvailableInBytes,
                        }).ToList();
                    }
                }
                // Reached when the sensor is not ready or the listing returned null, so callers
                // always receive a list.
                return new List<ReceiverFileInfo>();
            });

        /// <summary>
        /// The import runs on the shared receiverFilesHoster, and its progress arrives through
        /// receiverFilesHoster_FileImportProgress, not through this task. The return code comes
        /// from the hoster, or is RXSENSOR_CMD_FAILED when the sensor is not ready.
        /// </summary>
        public async Task<ReturnCode> DownloadReceiverFile(string filename, string dest_path)
            => await Task.Run(() =>
            {
                if (IsReady)
                {
                    return receiverFilesHoster.ImportFile(filename, dest_path);
                }
                return ReturnCode.RXSENSOR_CMD_FAILED;
            });

        /// <summary>
        /// Cancels whatever transfers the hoster has running, not one named file.
        /// </summary>
        public async Task<ReturnCode> CancelDownloadReceiverFile()
            => await Task.Run(() =>
            {
                if (IsReady)
                {
                    return receiverFilesHoster.CancelCurrentTransfers();
                }
                return ReturnCode.RXSENSOR_CMD_FAILED;
            });

        public async Task<ReturnCode> DeleteFile(string fileName)
            => await Task.Run(() =>
            {
                if (IsReady)
                {
                    return receiverFilesHoster.DeleteFile(fileName);
                }
                return ReturnCode.RXSENSOR_CMD_FAILED;
            });

        /// <summary>
        /// Fills only the disconnect modes; every other member of the capability keeps its default.
        /// </summary>
        InstrumentCapability GetInstrumentCapability()
        {
            var cap = new InstrumentCapability();
            GetDisconnectMode(cap);
            return cap;
        }

        void GetDisconnectMode(InstrumentCapability cap)
        {
            try
            {
                // If sensor is null, the null-conditional call adds nothing. An exception partway
                // through leaves the modes that were already added.
                sensor?.ListSupportedDisconnectModes().ForEach(x => cap.supportedDisconnectModes.Add(x.ToString()));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Order matters here. Link types are filled first because the correction data sources are
        /// derived from them and the radio channel scan runs only when they include InternalRadio.
        /// GetReceiverFilesHoster fills nothing in cap; it sets the hoster used by the file methods
        /// as a side effect.
        /// </summary>
        Brimeto.Ems.Definition.GnssInstrumentCapability GetGnssInstrumentCapability()
        {
            var cap = new Brimeto.Ems.Definition.GnssInstrumentCapability();
            GetSupportLinkType(cap);
            GetCorrectionDataSource(cap);
            GetBroadcastFormat(cap);
            GetSatelliteType(cap);
            GetPositionParameter(cap);
            GetDataLogType(cap);
            GetReceiverFilesHoster();
            // Exact, case-sensitive match against the string form of the sensor's link parameter
            // types, as stored by GetSupportLinkType.
            if (cap.supportedLinkTypes.IndexOf("InternalRadio") != -1)
            {
                GetRadioChannel(cap);
            }
            return cap;
        }

        void GetSupportLinkType(Brimeto.Ems.Definition.GnssInstrumentCapability cap)
        {
            try
            {
                if (sensor != null)
                {
                    var values = sensor.GetInterface<Brimeto.Ssi.Interfaces.Gnss.Rtk.ISsiRtkSurvey>().ListSupportedLinkParameterTypes();
                    // The list is cleared before filling, so it holds only what this sensor
                    // reports. If the query throws, the list stays cleared or partly filled.
                    cap.supportedLinkTypes.Clear();
                    foreach (var v in values)
                    {
                        cap.supportedLinkTypes.Add(v.ToString());
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void GetCorrectionDataSource(Brimeto.Ems.Definition.GnssInstrumentCapability cap)
        {
            try
            {
                // Uses the link types already stored in cap, so an empty link list gives an empty
                // source list.
                foreach (var v in cap.supportedLinkTypes)
                {
                    // Each source string for a link type is parsed into the definition's
                    // CorrectionDataSourceType and turned back into its name. Enum.Parse is
                    // case-sensitive here, so one unmatched name throws, and the catch then stops
                    // the loop for all remaining link types. A source shared by two link types is
                    // added twice.
                    cap.supportedCorrectionDataSource.AddRange(GetSupportedCorrectionDataSourceType(v).Select(x => ((Brimeto.Ems.Definition.CorrectionDataSourceType)Enum.Parse(typeof(Brimeto.Ems.Definition.CorrectionDataSourceType), x)).ToString()));
                }
            }
            catch (Exception)
            {
            }
        }

        void GetSatelliteType(Brimeto.Ems.Definition.GnssInstrumentCapability cap)
        {
            try
            {
                if (sensor != null)
                {
                    // Satellite types are stored as enum names, in the order the sensor lists
                    // them.
                    sensor.GetInterface<ISsiSatellites>().ListSupportedSatelliteTypes()
                        .ForEach(x => cap.supportedSatelliteTypes.Add(x.ToString()));
                }
            }
            catch (Exception)
            {
            }
        }

        void GetPositionParameter(Brimeto.Ems.Definition.GnssInstrumentCapability cap)
        {
            try
            {
                if (sensor != null)
                {
                    // Only two reported parameter types have an effect; any others are skipped.
                    var values = sensor.GetInterface<ISsiPositioning>().ListSupportedPositioningParameterTypes();
                    foreach (var v in values)
                    {
                        if (v == PositioningParameterType.MotionState)
                        {
                            // When motion state is supported, the whole MotionState name set is
                            // added, not values the sensor picks.
                            cap.supportedPositionMotions.AddRange(Enum.GetNames(typeof(MotionState)));
                        }

                        if (v == PositioningParameterType.PositionRate)
                        {
                            // For example, a sensor reporting PositionRate gets every name of the
                            // SSI PositionRate enum as its supported rates.
                            cap.supportedPositionRates.AddRange(Enum.GetNames(typeof(Brimeto.Ssi.Interfaces.Gnss.PositionRate)));
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void GetDataLogType(Brimeto.Ems.Definition.GnssInstrumentCapability cap)
        {
            try
            {
                if (sensor != null)
                {
                    // Same pattern as the satellite types: session types are copied as their
                    // string names.
                    sensor.GetInterface<ISsiDataLogSurvey>().ListSupportedSessionTypes()
                        .ForEach(x => cap.supportSurveyLogSessionType.Add(x.ToString()));
                }
            }
            catch (Exception)
            {
            }
        }

        void GetReceiverFilesHoster()
        {
            try
            {
                if (sensor != null)
                {
                    // Sets the field that every receiver-file method works through. If sensor is
                    // null, the field keeps its previous value.
                    receiverFilesHoster = sensor.GetInterface<ISsiReceiverFiles>();
                    if (receiverFilesHoster != null)
                    {
                        // This subscription is what makes download progress reach
                        // OnDownloadFileProgress.
                        receiverFilesHoster.FileImportProgress += receiverFilesHoster_FileImportProgress;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void receiverFilesHoster_FileImportProgress(object sender, Brimeto.Ssi.Interfaces.Gnss.ReceiverFiles.FileImportProgressEventArgs e)
        {
            // Forwards only the progress value. The null-conditional call lets progress arrive
            // with no listener attached.
            OnDownloadFileProgress?.Invoke(e.Progress);
        }


        /// <summary>
        /// Builds an InternalRadio link parameter, casts it to the internal radio settings and
        /// appends one RadioChannel per scanned channel. The return value is cap's own list, so a
        /// failure partway still returns the channels added before it.
        /// </summary>
        public List<Brimeto.Ems.Definition.RadioChannel> GetRadioChannel(Brimeto.Ems.Definition.GnssInstrumentCapability cap)
        {
            try
            {
                //Default to InternalRadio
                if (sensor != null)
                {
                    var RadioConfiguration = sensor.GetInterface<Brimeto.Ssi.Interfaces.Gnss.Rtk.ISsiRtkSurvey>().CreateLinkParameter(LinkParameterType.InternalRadio);

                    // A direct cast throws if the link parameter is not internal radio settings;
                    // the catch below then leaves the channel list as it was.
                    ILinkParameterInternalRadioSettings internalRadioSettings = (ILinkParameterInternalRadioSettings)RadioConfiguration;

                    // The scan runs while this method runs, so building the capability waits for
                    // it to finish.
                    foreach (var v in internalRadioSettings.ScanForChannels())
                    {
                        var radioChannel = new Brimeto.Ems.Definition.RadioChannel();
                        radioChannel.RadioChannelId = v.Id;
                        radioChannel.Frequency = v.Frequency;
                        radioChannel.InUse = v.InUse;
                        cap.supportedRadioChannels.Add(radioChannel);
                    }
                }
            }
            catch (Exception)
            {
            }

            return cap.supportedRadioChannels;
        }

        /// <summary>
        /// Identity data comes first, then the antenna. GetAntenna has no catch of its own, so its
        /// exceptions reach the caller of this method.
        /// </summary>
        InstrumentProperty GetInstrumentProperty()
        {
            var property = new InstrumentProperty();
            GetInstrumentInfo(property);
            GetAntenna(property);
            return property;
        }

        void GetInstrumentInfo(InstrumentProperty instrumentInfo)
        {
            try
            {
                // A null sensor throws here, and the catch leaves every property at its default.
                var properties = sensor.GetInterface<ISsiSensorProperties>();
                // Each value is read only if the sensor reports it. A throwing read skips all
                // properties after it, while those already set keep their values.
                if (properties.HasProperty(SensorPropertyType.Name))
                {
                    instrumentInfo.Name = properties.GetProperty<ISensorNameProperty>(SensorPropertyType.Name).Value.ToString();
                }
                if (properties.HasProperty(SensorPropertyType.Model))
                {
                    instrumentInfo.Model = properties.GetProperty<ISensorModelProperty>(SensorPropertyType.Model).Value.ToString();
                }
                if (properties.HasProperty(SensorPropertyType.SerialNumber))
                {
                    instrumentInfo.SerialNumber = properties.GetProperty<ISensorSerialNumberProperty>(SensorPropertyType.SerialNumber).Value.ToString();
                }
                if (properties.HasProperty(SensorPropertyType.Firmware))
                {
                    instrumentInfo.FirmwareVersion = properties.GetProperty<ISensorFirmwareProperty>(SensorPropertyType.Firmware).Value.ToString();
                }
                if (properties.HasProperty(SensorPropertyType.InstalledMemory))
                {
                    instrumentInfo.InstalledMemory = properties.GetProperty<ISensorInstalledMemoryProperty>(SensorPropertyType.InstalledMemory).Value;
                }
                if (properties.HasProperty(SensorPropertyType.FirmwareExpireDate))
                {
                    instrumentInfo.FirmwareExpireDate = properties.GetProperty<ISensorFirmwareExpireDateProperty>(SensorPropertyType.FirmwareExpireDate).Value;
                }
                if (properties.HasProperty(SensorPropertyType.FirmwareWarrantyDate))
                {
                    instrumentInfo.FirmwareWarrantyDate = properties.GetProperty<ISensorFirmwareWarrantyDateProperty>(SensorPropertyType.FirmwareWarrantyDate).Value;
                }
                // ReceiverId and NumberOfChannels use the GNSS-specific property keys rather than
                // the general sensor ones.
                if (properties.HasProperty(SensorPropertyTypeGnss.ReceiverId))
                {
                    instrumentInfo.ReceiverId = properties.GetProperty<ISensorReceiverIdProperty>(SensorPropertyTypeGnss.ReceiverId).Value;
                }
                if (properties.HasProperty(SensorPropertyTypeGnss.NumberOfChannels))
                {
                    instrumentInfo.NumberOfChannels = properties.GetProperty<ISensorNumberOfChannelsProperty>(SensorPropertyTypeGnss.NumberOfChannels).Value;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Every supported antenna type is read in the order the sensor lists them. Internal and
        /// External each fill their own ID, but both write AntennaSerialNumber, so when both are
        /// present the one listed later wins.
        /// </summary>
        void GetAntenna(InstrumentProperty info)
        {
            ISsiAntenna antennaInterface = sensor.GetInterface<ISsiAntenna>();
            IReadOnlyList<AntennaType> antennaTypes = antennaInterface.ListSupportedAntennaTypes();

            foreach (var antennaType in antennaTypes)
            {
                var antenna = antennaInterface.GetAntenna(antennaType);
                if (antenna != null)
                {
                    if (antennaType == AntennaType.Internal)
                    {
                        var internalAntenna = antenna as IAntennaInternal;
                        info.AntennaSerialNumber = internalAntenna.SerialNumber.ToString();
                        info.InternalAntennaId = internalAntenna.ID;
                    }
                    else if (antennaType == AntennaType.External)
                    {
                        var externalAntenna = antenna as IAntennaExternal;
                        info.AntennaSerialNumber = externalAntenna.SerialNumber.ToString();
                        info.ExternalAntennaId = externalAntenna.ID;
                    }
                }
            }
        }

        /// <summary>
        /// A battery source reports its own level and charging state as an internal source. An
        /// external source takes its State from the external supply, but its percentage from the
        /// sensor's internal batteries. A source of neither kind returns a default PowerStatus.
        /// </summary>
        PowerStatus GetPowerStatus(IPowerSource powerSource)
        {
            var status = new PowerStatus();            

            var battery = powerSource as IBattery;
            if (battery != null)
            {
                status.PowerSource = Brimeto.Ems.Definition.PowerSourceType.Internal;
                status.State = battery.State.ToString();
                status.PowerPercent = battery.Level;
                status.IsCharging = battery.ChargingState == BatteryChargingState.Charging;
            }
            else
            {
                var extPower = powerSource as IExternalPower;
                if (extPower != null)
                {
                    status.PowerSource = Brimeto.Ems.Definition.PowerSourceType.External;
                    status.State = extPower.State.ToString();

                    var powerInterface = sensor.GetInterface<ISsiPower>();
                    if (powerInterface != null)
                    {
                        // If several internal batteries are reported, the loop keeps the level of
                        // the last one.
                        var powerSources = powerInterface.GetPowerSources<IInternalBattery>().Cast<IPowerSource>();
                        foreach (var pwr in powerSources)
                        {
                            var b = pwr as IBattery;
                            if (b != null)
                            {
                                status.PowerPercent = b.Level;
                            }
                        }
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// The Begin/End configuration read is wrapped in a task with FromAsync. A continuation
        /// then maps the result into a GNSSRadio and completes tcs, and the caller awaits tcs.Task
        /// instead of the raw read.
        /// </summary>
        public Task<GNSSRadio> GetRadioParamters()
        {
            try
            {
                if (IsReady)
                {
                    var tcs = new TaskCompletionSource<GNSSRadio>();
                    var errorCorrectionInterface = sensor.GetInterface<ISsiRadioConfigurationGnss>();
                    Task<IRadioConfigurationGnss>.Factory.FromAsync(errorCorrectionInterface.BeginGetRadioConfiguration,
                        errorCorrectionInterface.EndGetRadioConfiguration, TaskCreationOptions.None).ContinueWith(t =>
                    {
                        // A read that faulted or was canceled gives a default GNSSRadio instead of
                        // an exception.
                        if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                        {
                            // The radio returned here, keyed by the configuration type's name,
                            // carries Has* flags that decide which of the optional configuration
                            // interfaces below are read.
                            GetInternalRadioRelatedParameters(t.Result.Type.ToString(), out var radio, out var powers, out var speeds, out var sensitivities);
                            if (radio.HasPower)
                            {
                                var power = t.Result as IRadioConfigurationOutputPower;
                                radio.Power = power.OutputPower;
                            }

                            if (radio.HasSpeed)
                            {
                                var speed = t.Result as IRadioConfigurationAirLinkSpeed;
                                radio.Speed = speed.Speed;
                            }

                            if (radio.HasSensitivity)
                            {
                                var sensitivity = t.Result as IRadioConfigurationSensitivity;
                                radio.Sensitivity = sensitivity.Sensitivity.ToString();
                            }

                            if (radio.HasScrambler)
                            {
                                var scrambler = t.Result as IRadioConfigurationScrambler;
                                radio.Scrambler = scrambler.ScramblerOn;
                            }
                            if (radio.HasFec)
                            {
                                var fec = t.Result as IRadioConfigurationForwardErrorCorrection;
                                radio.Fec = fec.ErrorCorrectionOn;
                            }

                            tcs.TrySetResult(radio);
                        }
                        else
                        {
                            tcs.TrySetResult(new GNSSRadio());
                        }
                    });
                    return tcs.Task;
                }
                // When the sensor is not ready, an already completed task with a default radio is
                // returned, so no sensor call is made.
                return Task.FromResult(new GNSSRadio());
            }
            catch (Exception ex)
            {
                Log.Logger(this).Error("Get internal raido parameters failed " + ex.Message);
                return Task.FromResult(new GNSSRadio());
            }
        }

        /// <summary>
        /// Matches enum names without regard to case. An unknown name leaves the default value, so
        /// "xyz" gives the member whose value is zero.
        /// </summary>
        RadioProtocolType GetRadioProtocolType(string protocol)
        {
            RadioProtocolType type;
            System.Enum.TryParse(protocol, true, out type);
            return type;
        }

        public IEnumerable<string> ListSupportedRadioModes()
        {
            try
            {
                if (IsReady)
                {
                    // The sensor is queried here, but the string mapping is lazy and runs each
                    // time the caller enumerates the result.
                    return sensor.GetInterface<ISsiRadioConfigurationGnss>().ListSupportedRadioModes().Select(x => x.ToString());
                }
                return new List<string>();
            }
            catch(Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
                return new List<string>();
            }
        }

        /// <summary>
        /// Builds a configuration object for a protocol name through GetRadioProtocolType, so an
        /// unknown name falls back to the default protocol. Returns null when the sensor is not
        /// ready or creation throws.
        /// </summary>
        IRadioConfigurationGnss GetRadioConfigurationGnss(string protocol)
        {
            try
            {
                if (IsReady)
                {
                    var ssi = sensor.GetInterface<ISsiRadioConfigurationGnss>();
                    var type = GetRadioProtocolType(protocol);
                    return ssi.CreateRadioConfiguration(type);
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.Logger(this).Error(ex.ToString());
                return null;
            }
        }
    }
}
