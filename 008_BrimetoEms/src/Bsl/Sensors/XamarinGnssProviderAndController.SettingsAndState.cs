/*
 * Configures a GNSS sensor and tracks its state: satellite masks and satellite enabling, the
 * internal antenna height, the external antenna, onboard logging sessions, factory defaults, and
 * connecting and disconnecting. Each operation gets an interface from the sensor object with
 * GetInterface. Most asynchronous operations wrap that interface's Begin/End pair in
 * Task.Factory.FromAsync and turn the outcome into a ReturnCode through a TaskCompletionSource.
 * Many operations are gated on IsReady, which is true only when InstrumentStatus is Idle or
 * P2PReady; ConnectSensor sets P2PReady after loading instrument properties and capabilities, and
 * until a status like that is reached the gated calls only return
 * NoInstrumentConnectOrR900NoLicense. Exceptions thrown while an operation is being started are
 * logged and mapped to that operation's failure code rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Bsl.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi;
using Brimeto.Ssi.Core;
using Brimeto.Ssi.Interfaces.Gnss.Antenna;
using Brimeto.Ssi.Interfaces.Gnss.DataLog;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.Interfaces.Power;
using static Brimeto.Ems.Cross.Log;

namespace Brimeto.Ems.Bsl.Sensors
{
    partial class XamarinGnssProviderAndController : DisposableObject, IGnssPositionProvider, IGnssInstrumentController, 
        IGnssInstrumentMonitor
    {
        #region Implemented Interfaces

        /// <summary>
        /// Set the satellite track.
        /// </summary>
        /// <param name="useSatelliteTrack"></param>
        /// <returns></returns>
        public System.Threading.Tasks.Task<ReturnCode> SetSatelliteTrack(IReadOnlyList<SatelliteTrack> useSatelliteTrack)
        {
            // Only exceptions raised while reading and building the mask reach this catch and give
            // SetSatelliteTackFail; the outcome of the send itself is reported through the
            // continuation further down.
            try
            {
                if (IsReady)
                {
                    var tcs = new TaskCompletionSource<ReturnCode>();

                    var satellitesSettings = sensor.GetInterface<ISsiSatellites>();
                    // The cast requires the sensor's Parameters collection to be a List; any other
                    // collection type throws InvalidCastException, which the catch turns into
                    // SetSatelliteTackFail.
                    var SatelliteMaskParametersList = (List<ISatelliteMaskParameter>)satellitesSettings.GetSatelliteMask().Parameters;
                    // Only parameters that match an entry in useSatelliteTrack are added to this
                    // new list, so the mask sent to the sensor holds just those. Parameters of
                    // other types, such as MinElevation, are left out. Example: a current mask of
                    // GPS, GLONASS and MinElevation with input [GPS, IsTrack true] sends a mask
                    // holding only GPS, with TrackGPS true.
                    List<ISatelliteMaskParameter> satelliteMaskParametersList = new List<ISatelliteMaskParameter>();

                    for (int i = 0; i < SatelliteMaskParametersList.Count; i++)
                    {
                        SatelliteTrack sattrack = null;
                        // Every case below does the same steps for one constellation or signal:
                        // find the first track whose Type matches the enum name ignoring case,
                        // skip the parameter if there is none, otherwise cast it to the matching
                        // track interface, copy IsTrack and keep it.
                        switch (SatelliteMaskParametersList[i].Type)
                        {
                            case SatelliteMaskParameterType.GPS:
                                {
                                    // When several entries share a Type, FirstOrDefault takes the
                                    // first one; an entry whose Type is null throws on ToUpper and
                                    // ends in the catch.
                                    sattrack = useSatelliteTrack.FirstOrDefault(tk => tk.Type.ToUpper().Equals(SatelliteMaskParameterType.GPS.ToString(), StringComparison.OrdinalIgnoreCase));
                                    // This continue belongs to the enclosing for loop, so an
                                    // unmatched parameter is dropped from the new list and the
                                    // loop moves on to the next parameter.
                                    if (sattrack == null)
                                        continue;
                                    var GPSParameter = (ISatelliteMaskParameterTrackGPS)SatelliteMaskParametersList[i];
                                    GPSParameter.TrackGPS = sattrack.IsTrack;
                                    satelliteMaskParametersList.Add(GPSParameter);
                                }
                                break;
                            case SatelliteMaskParameterType.GLONASS:
                                {
                                    sattrack = useSatelliteTrack.FirstOrDefault(tk => tk.Type.ToUpper().Equals(SatelliteMaskParameterType.GLONASS.ToString(), StringComparison.OrdinalIgnoreCase));
                                    if (sattrack == null)
                                        continue;
                                    var GLONASSParameter = (ISatelliteMaskParameterTrackGlonass)SatelliteMaskParametersList[i];
                                    GLONASSParameter.TrackGlonass = sattrack.IsTrack;
                                    satelliteMaskParametersList.Add(GLONASSParameter);
                                }
                                break;
                            case SatelliteMaskParameterType.GALILEO:
                                {
                                    sattrack = useSatelliteTrack.FirstOrDefault(tk => tk.Type.ToUpper().Equals(SatelliteMaskParameterType.GALILEO.ToString(), StringComparison.OrdinalIgnoreCase));
                                    if (sattrack == null)
                                        continue;
                                    var GalileoParameter = (ISatelliteMaskParameterTrackGalileo)SatelliteMaskParametersList[i];
                                    GalileoParameter.TrackGalileo = sattrack.IsTrack;
                                    satelliteMaskParametersList.Add(GalileoParameter);
                                }
                                break;
                            case SatelliteMaskParameterType.BEIDOU:
                                {
                                    sattrack = useSatelliteTrack.FirstOrDefault(tk => tk.Type.ToUpper().Equals(SatelliteMaskParameterType.BEIDOU.ToString(), StringComparison.OrdinalIgnoreCase));
                                    if (sattrack == null)
                                        continue;
                                    var BeiDouParameter = (ISatelliteMaskParameterTrackBeiDou)SatelliteMaskParametersList[i];
                                    BeiDouParameter.TrackBeiDou = sattrack.IsTrack;
                                    satelliteMaskParametersList.Add(BeiDouParameter);
                                }
                                break;
                            case SatelliteMaskParameterType.QZSS:
                                {
                                    sattrack = useSatelliteTrack.FirstOrDefault(tk => tk.Type.ToUpper().Equals(SatelliteMaskParameterType.QZSS.ToString(), StringComparison.OrdinalIgnoreCase));
                                    if (sattrack == null)
                                        continue;
                                    var QZSSParameter = (ISatelliteMaskParameterTrackQZSS)SatelliteMaskParametersList[i];
                                    QZSSParameter.TrackQZSS = sattrack.IsTrack;
                                    satelliteMaskParametersList.Add(QZSSParameter);
                                }
                                break;
                            case SatelliteMaskParameterType.L2C:
                                {
                                    sattrack = useSatelliteTrack.FirstOrDefault(tk => tk.Type.ToUpper().Equals(SatelliteMaskParameterType.L2C.ToString(), StringComparison.OrdinalIgnoreCase));
                                    if (sattrack == null)
                                        continue;
                                    var L2CParameter = (ISatelliteMaskParameterTrackL2C)SatelliteMaskParametersList[i];
                                    L2CParameter.TrackL2C = sattrack.IsTrack;
                                    satelliteMaskParametersList.Add(L2CParameter);
                                }
                                break;
                            case SatelliteMaskParameterType.L5:
                                {
                                    sattrack = useSatelliteTrack.FirstOrDefault(tk => tk.Type.ToUpper().Equals(SatelliteMaskParameterType.L5.ToString(), StringComparison.OrdinalIgnoreCase));
                                    if (sattrack == null)
                                        continue;
                                    var L5Parameter = (ISatelliteMaskParameterTrackL5)SatelliteMaskParametersList[i];
                                    L5Parameter.TrackL5 = sattrack.IsTrack;
                                    satelliteMaskParametersList.Add(L5Parameter);
                                }
                                break;
                            case SatelliteMaskParameterType.SBAS:
                                {
                                    sattrack = useSatelliteTrack.FirstOrDefault(tk => tk.Type.ToUpper().Equals(SatelliteMaskParameterType.SBAS.ToString(), StringComparison.OrdinalIgnoreCase));
                                    if (sattrack == null)
                                        continue;
                                    var SBASParameter = (ISatelliteMaskParameterTrackSBAS)SatelliteMaskParametersList[i];
                                    SBASParameter.TrackSBAS = sattrack.IsTrack;
                                    satelliteMaskParametersList.Add(SBASParameter);
                                }
                                break;
                            case SatelliteMaskParameterType.IRNSS:
                                {
                                    sattrack = useSatelliteTrack.FirstOrDefault(tk => tk.Type.ToUpper().Equals(SatelliteMaskParameterType.IRNSS.ToString(), StringComparison.OrdinalIgnoreCase));
                                    if (sattrack == null)
                                        continue;
                                    var IRNSSParameter = (ISatelliteMaskParameterTrackIRNSS)SatelliteMaskParametersList[i];
                                    IRNSSParameter.TrackIRNSS = sattrack.IsTrack;
                                    satelliteMaskParametersList.Add(IRNSSParameter);
                                }
                                break;
                        }
                    }
                    var SatelliteMaskParameters = new SatelliteMask(satelliteMaskParametersList);
                    // The mask is sent through the sensor's Begin/End pair. Only a RanToCompletion
                    // outcome counts as success, so a faulted or canceled send yields
                    // SetSatelliteTackFail.
                    Task.Factory.FromAsync<SatelliteMask>(satellitesSettings.BeginSetSatelliteMask, satellitesSettings.EndSetSatelliteMask, SatelliteMaskParameters, null).ContinueWith(t =>
                    {
                        if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                            tcs.TrySetResult(ReturnCode.Success);
                        else
                            tcs.TrySetResult(ReturnCode.SetSatelliteTackFail);
                    });
                    // The returned task completes when the continuation runs, not when this method
                    // returns.
                    return tcs.Task;
                }
                else
                {
                    // Nothing is sent when InstrumentStatus is neither Idle nor P2PReady.
                    return Task.FromResult(ReturnCode.NoInstrumentConnectOrR900NoLicense);
                }
            }
            catch (Exception exp)
            {
                Logger<XamarinGnssProviderAndController>(this).Error($"SetSatelliteTrack failed {exp.Message}");
                return Task.FromResult(ReturnCode.SetSatelliteTackFail);
            }
        }

        /// <summary>
        /// Set the satellite min elevation.
        /// </summary>
        /// <param name="minElevation"></param>
        /// <returns></returns>
        public System.Threading.Tasks.Task<ReturnCode> SetSatelliteMinElevation(double minElevation)
        {
            try
            {
                if (IsReady)
                {
                    var tcs = new TaskCompletionSource<ReturnCode>();

                    var satellitesSettings = sensor.GetInterface<ISsiSatellites>();
                    // Unlike SetSatelliteTrack, the whole current parameter list is sent back,
                    // with only the MinElevation entry changed.
                    var SatelliteMaskParametersList = (List<ISatelliteMaskParameter>)satellitesSettings.GetSatelliteMask().Parameters;

                    for (int i = 0; i < SatelliteMaskParametersList.Count; i++)
                    {
                        if (SatelliteMaskParametersList[i].Type == SatelliteMaskParameterType.MinElevation)
                        {
                            var MinElevationParameter = (ISatelliteMaskParameterMinElevation)SatelliteMaskParametersList[i];
                            // The bounds come from the sensor and are inclusive: with limits 0 and
                            // 90, 90 is accepted and 95 is not. An out-of-range value sets the
                            // fail result at once. The mask is still sent afterwards, but
                            // TrySetResult keeps the first result, so the caller sees
                            // SetSatelliteMinElevationFail.
                            if (minElevation >= MinElevationParameter.MinElevationMinimum && minElevation <= MinElevationParameter.MinElevationMaximum)
                                MinElevationParameter.MinElevation = minElevation;
                            else
                                tcs.TrySetResult(ReturnCode.SetSatelliteMinElevationFail);
                            // Only the first MinElevation parameter is handled. If the mask has
                            // none, the list is sent back unchanged and the result depends only on
                            // the send.
                            break;
                        }
                    }

                    // Gives Success or SetSatelliteTackFail, unless the range check above has
                    // already set the result.
                    Task.Factory.FromAsync<SatelliteMask>(satellitesSettings.BeginSetSatelliteMask, satellitesSettings.EndSetSatelliteMask, new SatelliteMask(SatelliteMaskParametersList), null, TaskCreationOptions.None).ContinueWith(t =>
                    {
                        if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                            tcs.TrySetResult(ReturnCode.Success);
                        else
                            tcs.TrySetResult(ReturnCode.SetSatelliteTackFail);
                    });

                    return tcs.Task;
                }
                else
                {
                    return Task.FromResult(ReturnCode.NoInstrumentConnectOrR900NoLicense);
                }
            }
            catch (System.Exception exp)
            {
                Logger<XamarinGnssProviderAndController>(this).Error($"SetSatelliteMinElevation failed {exp.Message}");
                return Task.FromResult(ReturnCode.SetSatelliteTackFail);
            }
        }

        /// <summary>
        /// Enable or disable the specified list of SVs for a given satellite type.
        /// </summary>
        /// <param name="SatelliteEnableList"></param>
        /// <param name="enable"></param>
        /// <returns></returns>
        public Task<ReturnCode> SetSatellite(IReadOnlyList<Satellite> SatelliteEnableList, bool enable)
        {
            try
            {
                if (IsReady)
                {
                    // Each satellite is enabled or disabled with a synchronous call, so no
                    // TaskCompletionSource is needed and the result is known when the method
                    // returns.
                    var satellitesSettings = sensor.GetInterface<ISsiSatellites>();

                    // When the class's satellites collection is null, nothing is changed and the
                    // not-ready code is returned.
                    if (satellites != null)
                    {
                        foreach (var sat in satellites)
                        {
                            // Every pair of known and requested satellites is compared. A
                            // duplicate in the request causes repeated calls for the same
                            // satellite.
                            foreach (var satellite in SatelliteEnableList)
                            {
                                if (sat.Number == satellite.No)
                                {
                                    // A satellite matches only when its Number equals No and its
                                    // type name equals SatelliteType ignoring case. For example,
                                    // GPS satellite 5 matches No 5 with "gps", but GLONASS
                                    // satellite 5 does not.
                                    if (sat.SatelliteType.ToString().Equals(satellite.SatelliteType, StringComparison.OrdinalIgnoreCase))
									{
										satellitesSettings.SetSatelliteEnabled(sat, enable);
									}
                                }
                            }
                        }
                        // Success is returned even when no requested entry matched or the request
                        // list was empty.
                        return Task.FromResult(ReturnCode.Success);
                    }
                    else
                    {
                        return Task.FromResult(ReturnCode.NoInstrumentConnectOrR900NoLicense);
                    }
                }
                else
                {
                    return Task.FromResult(ReturnCode.NoInstrumentConnectOrR900NoLicense);
                }
            }
            catch (Exception exp)
            {
                Logger<XamarinGnssProviderAndController>(this).Error($"SetSatellite failed {exp.Message}");
                return Task.FromResult(ReturnCode.SetSatelliteTackFail);
            }
        }

        /// <summary>
        /// Set the device antenna height to the sensor.
        /// </summary>
        /// <param name="antennaHeight"></param>
        /// <param name="measureMethod"></param>
        /// <returns></returns>
        public Task<ReturnCode> SetDeviceAntennaHeight(double antennaHeight, string measureMethod)
        {
            try
            {
                // This method has no IsReady gate and goes straight to the sensor's antenna
                // interface.
                var tcs = new TaskCompletionSource<ReturnCode>();

                var antennaSettings = sensor.GetInterface<ISsiAntenna>();
                // Only the internal antenna's height configuration is changed here; SetAntenna
                // handles the external antenna.
                var internalAntenna = antennaSettings.GetAntenna(AntennaType.Internal);

                MeasurementMethod measurementMethod;
                // The parse ignores case and its result is not checked. An unrecognised name
                // leaves measurementMethod at the enum's default value, and the call carries on
                // with it.
                Enum.TryParse(measureMethod, true, out measurementMethod);

                internalAntenna.HeightConfiguration = new AntennaHeightConfiguration(antennaHeight, measurementMethod);
                // The changed antenna object is written back through the Begin/End pair; a faulted
                // or canceled write gives SetDeviceAntennaheightFail.
                Task.Factory.FromAsync<IAntenna>(antennaSettings.BeginSetAntenna, antennaSettings.EndSetAntenna, internalAntenna, TaskCreationOptions.None).ContinueWith(t =>
                {
                    if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                        tcs.TrySetResult(ReturnCode.Success);
                    else
                        tcs.TrySetResult(ReturnCode.SetDeviceAntennaheightFail);
                });

                return tcs.Task;
            }
            catch (Exception exp)
            {
                Logger<XamarinGnssProviderAndController>(this).Error($"SetDeviceAntennaHeight failed {exp.Message}");
                return Task.FromResult(ReturnCode.SetDeviceAntennaheightFail);
            }
        }

        /// <summary>
        /// Set the antenna to device.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public bool SetAntenna(int id, string serialNumber)
        {
            // Stays false unless an External antenna type is found and written without an
            // exception.
            bool isSuccessful = false;
            try
            {
                var antennaSettings = sensor.GetInterface<ISsiAntenna>();

                // The break means only the first External type in the list is configured. If the
                // sensor lists no External type, nothing is written and false is returned.
                foreach (AntennaType supportedAntennaType in antennaSettings.ListSupportedAntennaTypes())
                {
                    if (supportedAntennaType == AntennaType.External)
                    {
                        var extAntenna = (IAntennaExternal)antennaSettings.GetAntenna(supportedAntennaType);
                        extAntenna.ID = id;
                        extAntenna.SerialNumber = serialNumber;
                        // This write is synchronous, unlike the Begin/End calls elsewhere. If it
                        // throws, ExternalAntennaId is not updated and false is returned.
                        antennaSettings.SetAntenna(extAntenna);
                        // The cached instrument properties receive the new id so that readers of
                        // InstrumentProperties see it. The null check lets this step be skipped
                        // before any connect has filled them.
                        if(InstrumentProperties != null)
                            InstrumentProperties.ExternalAntennaId = id;
                        isSuccessful = true;
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                // Logs the full exception text, stack trace included, and leaves the result false.
                Logger<XamarinGnssProviderAndController>(this).Error($"{exp.ToString()}");
            }

            return isSuccessful;
        }

        /// <summary>
        /// Start the local logging.
        /// </summary>
        /// <param name="sessionName"></param>
        /// <returns></returns>
        public Task<ReturnCode> SetupStaticSession(string sessionName)
        {
            try
            {
                if (IsReady)
                {
                    var tcs = new TaskCompletionSource<ReturnCode>();

                    var localLoggingSettings = sensor.GetInterface<ISsiLocalLogging>();
                    // The name is set before any stop or start, so the start below runs under this
                    // session name.
                    localLoggingSettings.SessionName = sessionName;

                    // A running session is stopped first, and that stop is waited for, so the start
                    // below is issued only after the stop has finished.
                    if (localLoggingSettings.Status == LocalLoggingState.Running)
                        Task.Factory.FromAsync(localLoggingSettings.BeginStop, localLoggingSettings.EndStop, null).Wait();

                    // A failed stop throws and is reported as CreateSessionToDeviceFail; otherwise
                    // the result comes from the start.
                    Task.Factory.FromAsync(localLoggingSettings.BeginStart, localLoggingSettings.EndStart, null, TaskCreationOptions.None).ContinueWith(t =>
                    {
                        if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                            tcs.TrySetResult(ReturnCode.Success);
                        else
                            tcs.TrySetResult(ReturnCode.CreateSessionToDeviceFail);
                    });

                    // The synchronous Wait on the stop blocks the calling thread while a running
                    // session stops; the start itself completes asynchronously through the
                    // continuation.
                    return tcs.Task;
                }
                else
                {
                    return Task.FromResult(ReturnCode.NoInstrumentConnectOrR900NoLicense);
                }
            }
            catch (Exception exp)
            {
                Logger<XamarinGnssProviderAndController>(this).Error($"SetupStaticSession failed {exp.Message}");
                return Task.FromResult(ReturnCode.CreateSessionToDeviceFail);
            }
        }

        /// <summary>
        /// Get a list of session from current device.
        /// </summary>
        /// <returns></returns>
        public Task<IList<SessionConfig>> GetSessionList()
        {
            // Sessions are listed only for the GNSS model. Any other model gets a completed task
            // whose result is null, so callers must check for null.
            if(IsSupportModel == SupportModel.GNSS)
            {
                // InternalGetSessionList runs synchronously on the calling thread, so the task is
                // already complete when it is returned.
                return Task.FromResult<IList<SessionConfig>>(InternalGetSessionList());
            }

            return Task.FromResult<IList<SessionConfig>>(null);
        }

        /// <summary>
        /// Stop the session on current device.
        /// </summary>
        /// <returns></returns>
        public Task<ReturnCode> StopSession()
        {
            try
            {
                if (IsReady)
                {
                    var tcs = new TaskCompletionSource<ReturnCode>();
                    ISsiLocalLogging localLoggingSettings = sensor.GetInterface<ISsiLocalLogging>();
                    // The stop is issued without checking whether a session is running, and Wait
                    // blocks the caller until it ends. A failure comes out of Wait as an exception
                    // and becomes StopCurrentSessionToDeviceFail.
                    Task.Factory.FromAsync(localLoggingSettings.BeginStop, localLoggingSettings.EndStop, null).Wait();
                    // The stop has already finished above, so the returned task is already
                    // complete.
                    tcs.TrySetResult(ReturnCode.Success);
                    return tcs.Task;
                }
                else
                {
                    return Task.FromResult(ReturnCode.NoInstrumentConnectOrR900NoLicense);
                }
            }
            catch (Exception exp)
            {
                Logger<XamarinGnssProviderAndController>(this).Error($"StopSession failed {exp.Message}");
                return Task.FromResult(ReturnCode.StopCurrentSessionToDeviceFail);
            }
        }

        /// <summary>
        /// Delete the session from current device.
        /// </summary>
        /// <param name="sessionName"></param>
        /// <returns></returns>
        public Task<ReturnCode> DeleteSession(string sessionName)
        {
            try
            {
                if (IsReady)
                {
                    var tcs = new TaskCompletionSource<ReturnCode>();
                    ISsiLocalLogging localLoggingSettings = sensor.GetInterface<ISsiLocalLogging>();
                    // A list of the stored sessions is taken here so that Find can be used on it.
                    var storedSessions = localLoggingSettings.StoredSessionsInfo.ToList();
                    // The first stored session whose id starts with sessionName is chosen. For
                    // example, "S1" matches "S1_a" and also "S10", whichever comes first in the
                    // list.
                    var sessionInfo = storedSessions.Find(session => { return session.uniqueSessionId.StartsWith(sessionName); });
                    // When no session matches, nothing is deleted and Success is still returned.
                    if (sessionInfo != null)
                    {
                        // Before the device session is deleted, each data log listed in the
                        // current data log's path is deleted through surveyLogSession. This needs
                        // surveyLogSession and its CurrentDataLog to be set; otherwise the
                        // exception ends in the catch.
                        surveyLogSession.ListDataLog(surveyLogSession.CurrentDataLog.FilePath).ToList().ForEach(fileName => {
                            surveyLogSession.DeleteDataLog(surveyLogSession.CurrentDataLog.FilePath,fileName);
                        });
                        // The device-side delete blocks the caller. A failure comes out of Wait
                        // and gives DeleteSessionToDeviceFail, after the local logs have already
                        // been removed.
                        Task.Factory.FromAsync(localLoggingSettings.BeginDeleteStoredSession, localLoggingSettings.EndDeleteStoredSession, sessionInfo.uniqueSessionId, null).Wait();
                        tcs.TrySetResult(ReturnCode.Success);
                        return tcs.Task;
                    }
                    else
                    {
                        tcs.TrySetResult(ReturnCode.Success);
                        return tcs.Task;
                    }
                }
                else
                {
                    return Task.FromResult(ReturnCode.NoInstrumentConnectOrR900NoLicense);
                }
            }
            catch (Exception exp)
            {
                Logger<XamarinGnssProviderAndController>(this).Error($"DeleteSession failed {exp.Message}");
                return Task.FromResult(ReturnCode.DeleteSessionToDeviceFail);
            }
        }

        /// <summary>
        /// Reset the setting to default.
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public Task<ReturnCode> SetDefault(RestoreDefaultsSettings setting)
        {
            try
            {
                if (IsReady)
                {
                    var tcs = new TaskCompletionSource<ReturnCode>();
                    ISsiDefaults defaultsSettings = sensor.GetInterface<ISsiDefaults>();
                    // Starts from the sensor's customizable default settings and sets the RTK
                    // launcher mode default to BASESTATION before they are applied.
                    DefaultsSettings customizeSettings = defaultsSettings.CustomizeDefaultSettings();
                    customizeSettings.GNSS.SetRTKLauncherModeDefault(GnssConfigurationParameter.RTKLauncherModeDefaultItems.BASESTATION);
					
					// The restore selection in setting is passed along with the customized
					// defaults. Only RanToCompletion counts as success; any other outcome gives
					// SetDeviceDefaultFail.
					Task.Factory.FromAsync<DefaultsSettings, RestoreDefaultsSettings>(defaultsSettings.BeginSetDefaultSettings, defaultsSettings.EndSetDefaultSettings, customizeSettings, setting, TaskCreationOptions.None).ContinueWith(t =>
                        {
                            if (t.IsCompleted && t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                                tcs.TrySetResult(ReturnCode.Success);
                            else
                                tcs.TrySetResult(ReturnCode.SetDeviceDefaultFail);
                        });

                    return tcs.Task;
                }
                else
                {
                    return Task.FromResult(ReturnCode.NoInstrumentConnectOrR900NoLicense);
                }
            }
            catch (Exception exp)
            {
                Logger<XamarinGnssProviderAndController>(this).Error($"SetDefault failed {exp.Message}");
                return Task.FromResult(ReturnCode.SetDeviceDefaultFail);
            }
        }

        /// <summary>
        /// To connect the sensor.
        /// </summary>
        /// <returns></returns>
        public Task<ReturnCode> ConnectSensor()
        {
            try
            {
                var connSensorTask = new TaskCompletionSource<ReturnCode>();

                // The connect runs asynchronously, and the method returns at once with a task that
                // the continuation completes.
                var task = Task.Factory.FromAsync(sensor.BeginConnect, sensor.EndConnect, null);
                task.ContinueWith(ct =>
                {
                    if (ct.IsCompleted && ct.Status == TaskStatus.RanToCompletion)
                    {
                        // On success, properties and capabilities are read first, then
                        // InitAfterConnected runs, and only then does the status become P2PReady.
                        // That status makes IsReady true, so the gated methods start working.
                        InstrumentProperties = GetInstrumentProperty();
                        GnssInstrumentCapabilities = GetGnssInstrumentCapability();
                        InstrumentCapabilities = GetInstrumentCapability();
                        InitAfterConnected();
                        ChangeInstrumentStatus(InstrumentStatus.P2PReady);
                        // Reading PowerStatus queries the sensor and raises OnPowerStatusChanged,
                        // so listeners receive the power state right after connecting; the
                        // returned value is not used here.
                        var statuss = PowerStatus;
						connSensorTask.TrySetResult(ReturnCode.Success);
                    }
                    else
                    {
                        // The failure result is set before the log line is written, so a caller
                        // waiting on the task is released first.
                        connSensorTask.TrySetResult(ReturnCode.ConnectionToDeviceFail);
                        Logger<XamarinGnssProviderAndController>(this).Info($"Connection failed{ct.Exception.InnerException.Message}");
                    }                    
                });

                return connSensorTask.Task;
            }
            catch (System.Exception exception)
            {
                // Only exceptions raised while the connect is being started reach here; they are
                // logged at Info level and mapped to ConnectionToDeviceFail.
                Logger<XamarinGnssProviderAndController>(this).Info($"{exception.Message}");
                return Task.FromResult(ReturnCode.ConnectionToDeviceFail);
            }
        }

        /// <summary>
        /// To disconnect the sensor.
        /// </summary>
        /// <returns></returns>
        public Task<ReturnCode> DisconnectSensor()
        {
            try
            {
                var tcs = new TaskCompletionSource<ReturnCode>();
                Task.Factory.FromAsync(sensor.BeginDisconnect, sensor.EndDisconnect, null).ContinueWith(t =>
                {
                    if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                    {
                        // Clearing positionStarted makes IsPositionOn report false.
                        // InstrumentStatus is not changed here.
                        positionStarted = false;
                        tcs.TrySetResult(ReturnCode.Success);
                    }
                    else
                    {
                        tcs.TrySetResult(ReturnCode.DisconnectionToDeviceFail);
                        Logger<XamarinGnssProviderAndController>(this).Info($"DisconnectSensor{t.Exception.InnerException.Message}");
                    }
                });

                return tcs.Task;
            }
            catch (Exception exception)
            {
                Logger<XamarinGnssProviderAndController>(this).Info($"DisconnectSensor{exception.Message}");
                return Task.FromResult(ReturnCode.DisconnectionToDeviceFail);
            }
        }

        /// <summary>
        /// Cancel the connecting with the sensor.
        /// </summary>
        /// <returns></returns>
        public Task<ReturnCode> CancelConnect()
        {
            try
            {
                // A cancel is sent only while a connect is in progress; in any other state the
                // call does nothing and reports Success.
                if (InstrumentStatus == InstrumentStatus.Connecting)
                {
                    var tcs = new TaskCompletionSource<ReturnCode>();
                    Task.Factory.FromAsync(sensor.BeginCancelConnect, sensor.EndCancelConnect, null).ContinueWith(t =>
                    {
                        if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                            tcs.TrySetResult(ReturnCode.Success);
                        else
                        {
                            tcs.TrySetResult(ReturnCode.DisconnectionToDeviceFail);
                            Logger<XamarinGnssProviderAndController>(this).Info($"CancelConnect{t.Exception.InnerException.Message}");
                        }
                    });

                    // Blocks the caller until the cancel outcome is set, so the returned task is
                    // already complete. A failed cancel yields DisconnectionToDeviceFail.
                    tcs.Task.Wait();
                    return tcs.Task;
                }
                else
                {
                    return Task.FromResult(ReturnCode.Success);
                }
            }
            catch (Exception exception)
            {
                Logger<XamarinGnssProviderAndController>(this).Info($"{exception.Message}");
                return Task.FromResult(ReturnCode.DisconnectionToDeviceFail);
            }
        }

        /// <summary>
        /// Each read queries the sensor's current power source and raises OnPowerStatusChanged with
        /// the result, so reading this property has a side effect.
        /// </summary>
        public PowerStatus PowerStatus
        {
            get
            {
                try
                {
                    ISsiPower ssiPower = sensor.GetInterface<ISsiPower>();
                    var ps = GetPowerStatus(ssiPower.CurrentPowerSource);

                    OnPowerStatusChanged?.Invoke(ps);

                    return ps;
                }
                catch(Exception exp)
                {
                    // On any exception the event is not raised and a default PowerStatus is
                    // returned, so a failed read looks the same as a default status.
                    var s = exp.ToString();

                    return new PowerStatus();
                }
            }
        }

        /// <summary>
        /// SurveyState, Status and LatestValue have private setters, so only this class assigns
        /// them.
        /// </summary>
        public GnssSurveyState SurveyState
        {
            get;
            private set;
        }

        public PositionProviderStatus Status
        {
            get;
            private set;
        }

        public IGnssPositionReading LatestValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Drives IsReady and the branch in CancelConnect; ConnectSensor moves it to P2PReady
        /// through ChangeInstrumentStatus.
        /// </summary>
        public InstrumentStatus InstrumentStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// ConnectSensor fills this after a successful connect; SetAntenna checks it for null
        /// before writing the external antenna id.
        /// </summary>
        public InstrumentProperty InstrumentProperties
        {
            get;
            private set;
        }

        public InstrumentCapability InstrumentCapabilities
        {
            get;
            private set;
        }

        public GnssInstrumentCapability GnssInstrumentCapabilities
        {
            get;
            private set;
        }

        /// <summary>
        /// Public get and set, with no validation here.
        /// </summary>
        public int ReportInterval
        {
            get;
            set;
        }

        public PositionProviderType Provider => PositionProviderType.Xamarin;

        /// <summary>
        /// Mirrors positionStarted, which DisconnectSensor clears.
        /// </summary>
        public bool IsPositionOn => positionStarted;

        public SensorType SensorType => SensorType.BuiltInGNSS;

        #endregion

        /// <summary>
        /// Gate used by most operations in this class. Any other InstrumentStatus, including
        /// Connecting, counts as not ready.
        /// </summary>
        public bool IsReady => InstrumentStatus == InstrumentStatus.Idle || InstrumentStatus == InstrumentStatus.P2PReady;

        public bool IsContinueFastStatic
        {
            get
            {
                // All five conditions must hold. The string comparisons use == and are exact and
                // case-sensitive, so a Logstate of "active" would not count.
                if (surveyLogSession != null && logInfo != null && surveyLogSession.SurveyLogSessionType == SurveyLogSessionType.FastStatic && logInfo.SurveyType == "FastStatic" && logInfo.Logstate == "Active")
                    return true;
                return false;
            }
        }
    }
}
