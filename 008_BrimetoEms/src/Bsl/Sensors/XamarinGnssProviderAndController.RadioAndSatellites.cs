/*
 * Reports and changes the receiver's internal radio settings and satellite tracking mask through
 * the connected `sensor`, whose calls are guarded by `IsReady` in most methods. Each protocol name
 * is routed to one of two radio configuration interfaces: the four AIRLINK protocols go through
 * `IRadioConfigurationBrimeto`, and any other name goes through `IRadioConfigurationPacificCrest`.
 * The capability flags on `GNSSRadio` built here are meant to be passed back to
 * `SetInternalRadioParameters`, which only writes the fields whose flags are set. Begin/End device
 * calls are wrapped with `Task.Factory.FromAsync`, and a continuation turns their outcome into a
 * result on a `TaskCompletionSource`, so these tasks end with a fallback value instead of
 * faulting. Subscriptions, correction data source types, RTX streams and the in-use radio channel
 * are read synchronously from the same sensor.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Threading.Tasks;

using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Bsi.Sensors;
using static Brimeto.Ems.Cross.Log;

namespace Brimeto.Ems.Bsl.Sensors
{
    partial class XamarinGnssProviderAndController : DisposableObject, IGnssPositionProvider, IGnssInstrumentController, IGnssInstrumentMonitor
    {
        /// <summary>
        /// Fills all four out values in one call: on success it returns early with device data, and
        /// on not-ready, a null configuration or any exception it falls through to empty lists and
        /// a `GNSSRadio` with only default values.
        /// </summary>
        public void GetInternalRadioRelatedParameters(string protocol, out GNSSRadio gnssRadio, out IEnumerable<int> supportedSpeedRates, out IEnumerable<double> supportedPowers, out IEnumerable<string> supportedSensitivities)
        {
            try
            {
                if (IsReady)
                {
                    // `GetRadioConfigurationGnss` may return null, which is handled just below by
                    // falling through to the defaults.
                    var radioConfigurationGnss = GetRadioConfigurationGnss(protocol);

                    if (radioConfigurationGnss != null)
                    {
                        gnssRadio = new GNSSRadio();
                        gnssRadio.Protocol = protocol;
                        // Speed is reported as supported for every protocol that has a
                        // configuration, so callers always get a speed list on this path.
                        gnssRadio.HasSpeed = true;

                        // Airlink protocols use the Brimeto configuration, which reports no
                        // sensitivity modes and has no scrambler or FEC. Every other protocol is
                        // treated as Pacific Crest, which supports both toggles.
                        if (IsBrimetoRadio(protocol))
                        {
                            // If the configuration does not implement this interface, the cast
                            // yields null and the next call throws, which the catch below logs
                            // before the defaults are returned.
                            var radioConfigurationBrimeto = radioConfigurationGnss as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationBrimeto;
                            supportedSpeedRates = radioConfigurationBrimeto.ListSupportedSpeedRates();
                            supportedPowers = radioConfigurationBrimeto.ListSupportedOutputPowerModes();
                            supportedSensitivities = new List<string>();
                            // `HasPower` is true only when the device lists at least one output
                            // power mode; an empty list leaves power unsupported.
                            gnssRadio.HasPower = supportedPowers.Any();
                            gnssRadio.HasSensitivity = false;
                            gnssRadio.HasScrambler = false;
                            gnssRadio.HasFec = false;
                        }
                        else
                        {
                            var radioConfigurationPacificCrest = radioConfigurationGnss as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationPacificCrest;
                            supportedSpeedRates = radioConfigurationPacificCrest.ListSupportedSpeedRates();
                            supportedPowers = radioConfigurationPacificCrest.ListSupportedOutputPowerModes();
                            // Sensitivity modes are turned into their enum names;
                            // `SetInternalRadioParameters` parses these names back with a
                            // case-insensitive `Enum.TryParse`, so the two must stay in step.
                            supportedSensitivities = radioConfigurationPacificCrest.ListSupportedSensitivityModes().Select(x => x.ToString());
                            gnssRadio.HasPower = supportedPowers.Any();
                            // The `Select` is deferred, so `Any` enumerates the device list here,
                            // and the caller's enumeration runs it again.
                            gnssRadio.HasSensitivity = supportedSensitivities.Any();
                            gnssRadio.HasScrambler = true;
                            gnssRadio.HasFec = true;
                        }

                        // Every out parameter has been assigned on this path, so returning here
                        // skips the fallback assignments below.
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // `e.ToString()` logs the type, message and stack trace, unlike the message-only
                // logging in the other methods.
                Log.Logger(this).Error(e.ToString());
            }

            // Fallback for every unsuccessful path: callers get empty sequences and a radio whose
            // `Has*` flags keep their default values rather than null.
            gnssRadio = new GNSSRadio();
            supportedSpeedRates = new List<int>();
            supportedPowers = new List<double>();
            supportedSensitivities = new List<string>();
        }

        /// <summary>
        /// Decides the configuration branch by exact, case-sensitive comparison with the names of
        /// four AIRLINK enum members; a null or any other string returns false and is handled as
        /// `IRadioConfigurationPacificCrest`.
        /// </summary>
        private bool IsBrimetoRadio(string protocol)
        {
            return protocol == Ssi.Interfaces.Gnss.RadioConfigurationGnss.RadioProtocolType.AIRLINK_0_SD.ToString() ||
                   protocol == Ssi.Interfaces.Gnss.RadioConfigurationGnss.RadioProtocolType.AIRLINK_14_SD.ToString() ||
                   protocol == Ssi.Interfaces.Gnss.RadioConfigurationGnss.RadioProtocolType.AIRLINK_19_SD.ToString() ||
                   protocol == Ssi.Interfaces.Gnss.RadioConfigurationGnss.RadioProtocolType.AIRLINK_38_SD.ToString();
        }

        /// <summary>
        /// Builds the same capability flags as `GetInternalRadioRelatedParameters` but without the
        /// lists, returning null when the instrument is not ready or anything throws.
        /// </summary>
        public GNSSRadio GetInternalRadioSupportedItems(string protocol)
        {
            try
            {
                if (IsReady)
                {
                    // The result is used without a null check, so a missing configuration surfaces
                    // as an exception in one of the branches and ends in the catch with a null
                    // return.
                    var radioConfigurationGnss = GetRadioConfigurationGnss(protocol);

                    GNSSRadio gnssRadio = new GNSSRadio();
                    gnssRadio.Protocol = protocol;
                    // As in `GetInternalRadioRelatedParameters`, speed is always flagged as
                    // supported, and `SetInternalRadioParameters` will then always write `Speed`.
                    gnssRadio.HasSpeed = true;

                    if (IsBrimetoRadio(protocol))
                    {
                        var radioConfigurationBrimeto = radioConfigurationGnss as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationBrimeto;
                        var powers = radioConfigurationBrimeto.ListSupportedOutputPowerModes();
                        // Power support is derived from whether the device lists any output power
                        // modes; sensitivity, scrambler and FEC are fixed off for these protocols.
                        gnssRadio.HasPower = powers.Any();
                        gnssRadio.HasSensitivity = false;
                        gnssRadio.HasScrambler = false;
                        gnssRadio.HasFec = false;
                    }
                    else
                    {
                        var radioConfigurationPacificCrest = radioConfigurationGnss as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationPacificCrest;
                        var powers = radioConfigurationPacificCrest.ListSupportedOutputPowerModes();
                        // Only `Any` is used on this sequence, so the names are built just far
                        // enough to see whether one mode exists.
                        var sensitivities = radioConfigurationPacificCrest.ListSupportedSensitivityModes().Select(x => x.ToString());
                        gnssRadio.HasPower = powers.Any();
                        gnssRadio.HasSensitivity = sensitivities.Any();
                        // Scrambler and FEC are flagged on for every non-AIRLINK protocol without
                        // asking the device.
                        gnssRadio.HasScrambler = true;
                        gnssRadio.HasFec = true;
                    }

                    return gnssRadio;
                }

                return null;
            }
            catch (Exception e)
            {
                // Only the message is logged here, so the stack trace of a failed cast or device
                // call is lost.
                Log.Logger(this).Error($"GetInternalRadioSupportedItems {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// Has no `IsReady` check and no try/catch, so device errors propagate to the caller; an
        /// empty list is returned only when no configuration is found.
        /// </summary>
        public IEnumerable<int> ListSupportedSpeedRates(string protocol)
        {
            var radioConfigurationGnss = GetRadioConfigurationGnss(protocol);
            if (radioConfigurationGnss != null)
            {
                if (IsBrimetoRadio(protocol))
                {
                    var radioConfigurationBrimeto = radioConfigurationGnss as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationBrimeto;
                    return radioConfigurationBrimeto.ListSupportedSpeedRates();
                }
                else
                {
                    var radioConfigurationPacificCrest = radioConfigurationGnss as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationPacificCrest;
                    return radioConfigurationPacificCrest.ListSupportedSpeedRates();
                }
            }

            return new List<int>();
        }

        /// <summary>
        /// Same routing as `ListSupportedSpeedRates`: exceptions propagate, and a null
        /// configuration gives an empty list.
        /// </summary>
        public IEnumerable<double> ListSupportedOutputPowerModes(string protocol)
        {
            var radioConfigurationGnss = GetRadioConfigurationGnss(protocol);
            if (radioConfigurationGnss != null)
            {
                if (IsBrimetoRadio(protocol))
                {
                    var radioConfigurationBrimeto = radioConfigurationGnss as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationBrimeto;
                    return radioConfigurationBrimeto.ListSupportedOutputPowerModes();
                }
                else
                {
                    var radioConfigurationPacificCrest = radioConfigurationGnss as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationPacificCrest;
                    return radioConfigurationPacificCrest.ListSupportedOutputPowerModes();
                }
            }

            return new List<double>();
        }

        /// <summary>
        /// Chooses by the runtime type of the configuration rather than by `IsBrimetoRadio`, so any
        /// configuration implementing `IRadioConfigurationPacificCrest` reports its modes and all
        /// others give an empty list.
        /// </summary>
        public IEnumerable<string> ListSupportedSensitivityModes(string protocol)
        {
            var radioConfigurationGnss = GetRadioConfigurationGnss(protocol);
            if (radioConfigurationGnss != null && radioConfigurationGnss is Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationPacificCrest)
            {
                var radioConfigurationPacificCrest = radioConfigurationGnss as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationPacificCrest;
                return radioConfigurationPacificCrest.ListSupportedSensitivityModes().Select(x => x.ToString());
            }

            return new List<string>();
        }


        /// <summary>
        /// Gets Satelite Track
        /// </summary>
        /// <returns>The satellite track.</returns>
        public Task<IReadOnlyList<SatelliteTrack>> GetSatelliteTrack()
        {
            // Created before the `IsReady` check so the not-ready and catch paths can return it
            // empty; the continuation below fills this same list.
            List<SatelliteTrack> trackList = new List<SatelliteTrack>();
            try
            {
                if (IsReady)
                {
                    // The caller receives this source's task, which completes only when the
                    // continuation below sets a result.
                    TaskCompletionSource<IReadOnlyList<SatelliteTrack>> tcs = new TaskCompletionSource<IReadOnlyList<SatelliteTrack>>();

                    var satellites = sensor.GetInterface<Ssi.Interfaces.Gnss.Satellites.ISsiSatellites>();
                    // Wraps the Begin/End pair for the satellite mask into a task; the request is
                    // sent here and the reply is handled in the continuation.
                    var task = Task<Ssi.Interfaces.Gnss.Satellites.SatelliteMask>.Factory
                        .FromAsync(satellites.BeginGetSatelliteMask, satellites.EndGetSatelliteMask, TaskCreationOptions.None);
                    // The continuation runs whatever the outcome of the mask request, so the
                    // returned task is completed on failure as well as on success.
                    task.ContinueWith(t =>
                    {
                        // `IsCompleted` is also true for faulted and canceled tasks, so the
                        // `RanToCompletion` status is what actually selects the success branch.
                        if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                        {
                            // Each mask parameter becomes one `SatelliteTrack`, named after the
                            // parameter's type and carrying whether that constellation or signal
                            // is tracked.
                            foreach (var parameter in t.Result.Parameters)
                            {
                                SatelliteTrack track = new SatelliteTrack();

                                // A parameter type with no case here leaves `track` with its
                                // default `Type` and `IsTrack` values.
                                switch (parameter.Type)
                                {
                                    case Ssi.Interfaces.Gnss.Satellites.SatelliteMaskParameterType.TRACK_GPS:
                                        var parameterTrackGPS = parameter as Ssi.Interfaces.Gnss.Satellites.ISatelliteMaskParameterTrackGPS;
                                        track.Type = parameterTrackGPS.Type.ToString();
                                        track.IsTrack = parameterTrackGPS.TrackGPS;
                                        break;
                                    case Ssi.Interfaces.Gnss.Satellites.SatelliteMaskParameterType.TRACK_GLONASS:
                                        var parameterTrackGLONASS = parameter as Ssi.Interfaces.Gnss.Satellites.ISatelliteMaskParameterTrackGlonass;
                                        track.Type = parameterTrackGLONASS.Type.ToString();
                                        track.IsTrack = parameterTrackGLONASS.TrackGlonass;
                                        break;
                                    case Ssi.Interfaces.Gnss.Satellites.SatelliteMaskParameterType.TRACK_GALILEO:
                                        var parameterTrackGALILEO = parameter as Ssi.Interfaces.Gnss.Satellites.ISatelliteMaskParameterTrackGalileo;
                                        track.Type = parameterTrackGALILEO.Type.ToString();
                                        track.IsTrack = parameterTrackGALILEO.TrackGalileo;
                                        break;
                                    case Ssi.Interfaces.Gnss.Satellites.SatelliteMaskParameterType.TRACK_BEIDOU:
                                        var parameterTrackBeiDou = parameter as Ssi.Interfaces.Gnss.Satellites.ISatelliteMaskParameterTrackBeiDou;
                                        track.Type = parameterTrackBeiDou.Type.ToString();
                                        track.IsTrack = parameterTrackBeiDou.TrackBeiDou;
                                        break;
                                    case Ssi.Interfaces.Gnss.Satellites.SatelliteMaskParameterType.TRACK_QZSS:
                                        var parameterTrackQZSS = parameter as Ssi.Interfaces.Gnss.Satellites.ISatelliteMaskParameterTrackQZSS;
                                        track.Type = parameterTrackQZSS.Type.ToString();
                                        track.IsTrack = parameterTrackQZSS.TrackQZSS;
                                        break;
                                    case Ssi.Interfaces.Gnss.Satellites.SatelliteMaskParameterType.TRACK_L2C:
                                        var parameterTrackL2C = parameter as Ssi.Interfaces.Gnss.Satellites.ISatelliteMaskParameterTrackL2C;
                                        track.Type = parameterTrackL2C.Type.ToString();
                                        track.IsTrack = parameterTrackL2C.TrackL2C;
                                        break;
                                    case Ssi.Interfaces.Gnss.Satellites.SatelliteMaskParameterType.TRACK_L5:
                                        var parameterTrackL5 = parameter as Ssi.Interfaces.Gnss.Satellites.ISatelliteMaskParameterTrackL5;
                                        track.Type = parameterTrackL5.Type.ToString();
                                        track.IsTrack = parameterTrackL5.TrackL5;
                                        break;
                                    case Ssi.Interfaces.Gnss.Satellites.SatelliteMaskParameterType.TRACK_SBAS:
                                        var parameterTrackSBAS = parameter as Ssi.Interfaces.Gnss.Satellites.ISatelliteMaskParameterTrackSBAS;
                                        track.Type = parameterTrackSBAS.Type.ToString();
                                        track.IsTrack = parameterTrackSBAS.TrackSBAS;
                                        break;
                                    case Ssi.Interfaces.Gnss.Satellites.SatelliteMaskParameterType.TRACK_IRNSS:
                                        var parameterTrackIRNSS = parameter as Ssi.Interfaces.Gnss.Satellites.ISatelliteMaskParameterTrackIRNSS;
                                        track.Type = parameterTrackIRNSS.Type.ToString();
                                        track.IsTrack = parameterTrackIRNSS.TrackIRNSS;
                                        break;
                                }

                                // Only `MIN_ELEVATION` is excluded, since it is read by
                                // `GetSatelliteMinElevation`. For example, a mask holding GPS,
                                // GLONASS and MIN_ELEVATION yields two tracks, and any other
                                // unlisted type is added with defaults.
                                if (parameter.Type != Ssi.Interfaces.Gnss.Satellites.SatelliteMaskParameterType.MIN_ELEVATION)
                                {
                                    trackList.Add(track);
                                }
                            }
                            tcs.TrySetResult(trackList);
                        }
                        else
                        {
                            // A faulted or canceled request completes the caller's task with an
                            // empty list rather than an exception.
                            tcs.TrySetResult(new List<SatelliteTrack>());
                        }
                        tcs.TrySetResult(trackList);
                    });
                    // Returned before the device replies; callers must await it to see the filled
                    // list.
                    return tcs.Task;
                }

                // When the instrument is not ready, an already completed task with the empty list
                // is returned.
                return Task.FromResult<IReadOnlyList<SatelliteTrack>>(trackList);
            }
            catch (Exception e)
            {
                // Only exceptions thrown while setting up the request reach this catch; anything
                // thrown inside the continuation does not.
                Log.Logger(this).Error(@"GetSatelliteTrack failed " + e.Message);
                return Task.FromResult<IReadOnlyList<SatelliteTrack>>(trackList);
            }
        }

        /// <summary>
        /// Gets Satelite Minimum Elevation
        /// </summary>
        /// <returns>The min satelite elev.</returns>
        public double GetSatelliteMinElevation()
        {
            // Reads the mask synchronously, unlike `GetSatelliteTrack`; NaN is the result when the
            // instrument is not ready or the mask has no `MIN_ELEVATION` parameter.
            if (IsReady)
            {
                var satellites = sensor.GetInterface<Ssi.Interfaces.Gnss.Satellites.ISsiSatellites>();
                var mask = satellites.GetSatelliteMask();

                //iterate through all parameters looking for min elevation
                foreach (var parameter in mask.Parameters)
                {
                    if (parameter.Type == Ssi.Interfaces.Gnss.Satellites.SatelliteMaskParameterType.MIN_ELEVATION)
                    {
                        // The first `MIN_ELEVATION` parameter found ends the search.
                        return (parameter as Ssi.Interfaces.Gnss.Satellites.ISatelliteMaskParameterMinElevation).MinElevation;
                    }
                }
            }
            return Double.NaN;
        }

        /// <summary>
        /// Creates an RTX correction data source only to ask it which data streams it supports;
        /// there is no readiness check or error handling, so failures propagate to the caller.
        /// </summary>
        public IEnumerable<string> ListSupportedRTXDataStreams()
        {
            var rtkSurveyModule = sensor.GetInterface<Ssi.Interfaces.Gnss.Rtk.ISsiRtkSurvey>();
            var linkParameter = rtkSurveyModule.CreateCorrectionDataSource(Ssi.Interfaces.Gnss.Rtk.CorrectionDataSourceType.RTX);
            var correctionDataSourceRtx = linkParameter as Ssi.Interfaces.Gnss.Rtk.ICorrectionDataSourceRtxViaIpSettings;
            return correctionDataSourceRtx.ListSupportedRTXDataStreams().Select(x => x.ToString());
        }

        /// <summary>
        /// Returns null when the instrument is not ready, an empty list when the subscription
        /// module is missing or an outer exception occurs, and otherwise one entry for each
        /// subscription the device holds.
        /// </summary>
        public IEnumerable<Subscription> GetSubscriptions()
        {
            try
            {
                if (IsReady)
                {
                    List<Subscription> subscriptions = new List<Subscription>();
                    var moduleSubscriptions = sensor.GetInterface<Ssi.Interfaces.Subscriptions.ISsiSubscriptions>();

                    if (moduleSubscriptions == null)
                    {
                        return subscriptions;
                    }

                    // Asks the device which subscription types it supports; each is then checked
                    // one by one.
                    var availableSubscriptions = moduleSubscriptions.ListSupportedSubscriptionTypes();

                    foreach (var type in availableSubscriptions)
                    {
                        // Each type is tried on its own, so one failing lookup is logged as a
                        // warning and skipped without losing the others.
                        try
                        {
                            // `GetSubscription` is only called after `HasSubscription` confirms
                            // one exists for that type.
                            if (moduleSubscriptions.HasSubscription(type))
                            {
                                var subscription = moduleSubscriptions.GetSubscription(type);
                                // The subscription type enum is stored by name, together with its
                                // start, end and option values.
                                subscriptions.Add(new Subscription(subscription.Start, subscription.End, subscription.SubscriptionType.ToString(), subscription.Option));
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Logger(this).Warn(e.ToString());
                        }
                    }

                    return subscriptions;
                }

                return null;
            }
            catch (Exception e)
            {
                Log.Logger(this).Warn(e.ToString());
                return new List<Subscription>();
            }
        }

        public List<string> GetSupportedCorrectionDataSourceType(string linkTypeStr)
        {
            // `Enum.Parse` is case-sensitive here and throws for an unknown name; nothing in this
            // method catches it, so callers must pass an exact `LinkParameterType` name.
            var linkType = (Brimeto.Ssi.Interfaces.Gnss.Rtk.LinkParameterType)Enum.Parse(typeof(Brimeto.Ssi.Interfaces.Gnss.Rtk.LinkParameterType), linkTypeStr);
            var cdsTypes = sensor.GetInterface<Ssi.Interfaces.Gnss.Rtk.ISsiRtkSurvey>().ListSupportedCorrectionDataSourceTypes(linkType);

            return cdsTypes.Select(x => x.ToString()).ToList();
        }

        /// <summary>
        /// Checks only that `sensor` is set, not `IsReady`, then scans the internal radio's
        /// channels and returns the first one marked in use, or null when none is in use or
        /// anything throws.
        /// </summary>
        public RadioChannel GetCurrentRadioChannel()
        {
            try
            {
                if (sensor != null)
                {
                    var linkParameterFromSensor = sensor.GetInterface<Brimeto.Ssi.Interfaces.Gnss.Rtk.ISsiRtkSurvey>().CreateLinkParameter(Brimeto.Ssi.Interfaces.Gnss.Rtk.LinkParameterType.InternalRadioSettings);
                    var linkParameter = linkParameterFromSensor as Brimeto.Ssi.Interfaces.Gnss.Rtk.ILinkParameterInternalRadioSettings;

                    // `ScanForChannels` is called on a freshly created internal radio link
                    // parameter, and its channels are searched in the order returned.
                    var channels = linkParameter.ScanForChannels();

                    foreach (var c in channels)
                    {
                        if (c.InUse)
                        {
                            return new RadioChannel()
                            {
                                RadioChannelId = c.Id,
                                Frequency = c.Frequency,
                                InUse = c.InUse
                            };
                        }
                    }
                }

                return null;
            }
            catch (Exception)
            {
                // Exceptions are swallowed without logging, so a failed scan cannot be told apart
                // from there being no channel in use.
                return null;
            }
        }

        /// <summary>
        /// Builds a new radio configuration for the protocol, writes only the fields whose `Has*`
        /// flags are set, then sends it to the device and returns a task carrying the outcome.
        /// </summary>
        public Task<ReturnCode> SetInternalRadioParameters(GNSSRadio gnssRadio)
        {
            try
            {
                if (IsReady)
                {
                    TaskCompletionSource<ReturnCode> acknowledge = new TaskCompletionSource<ReturnCode>();
                    var radioConfigurationGnss = sensor.GetInterface<Ssi.Interfaces.Gnss.RadioConfigurationGnss.ISsiRadioConfigurationGnss>();
                    // The protocol name is turned into a protocol type by `GetRadioProtocolType`
                    // before the device creates a matching configuration object.
                    var protocol = radioConfigurationGnss.CreateRadioConfiguration(GetRadioProtocolType(gnssRadio.Protocol));

                    if (gnssRadio.HasSensitivity)
                    {
                        Ssi.Interfaces.Gnss.RadioConfigurationGnss.RadioSensitivityMode sensitivityMode;
                        // The name is parsed ignoring case, so names from
                        // `ListSupportedSensitivityModes` round-trip. An unknown name returns
                        // `CorrectorConnectionFailed` at once, and nothing is sent to the device.
                        if (!Enum.TryParse(gnssRadio.Sensitivity, true, out sensitivityMode))
                        {
                            return Task.FromResult<ReturnCode>(ReturnCode.CorrectorConnectionFailed);
                        }

                        (protocol as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationSensitivity).Sensitivity = sensitivityMode;
                    }

                    // Each `Has*` flag must match what the protocol's configuration implements: if
                    // the cast gives null, the assignment throws and the catch returns
                    // `SetConditionsFailed`. Flags built by `GetInternalRadioSupportedItems` keep
                    // these in step.
                    if (gnssRadio.HasPower)
                    {
                        (protocol as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationOutputPower).OutputPower = gnssRadio.Power;
                    }

                    if (gnssRadio.HasSpeed)
                    {
                        (protocol as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationAirLinkSpeed).Speed = gnssRadio.Speed;
                    }

                    // For AIRLINK protocols the capability methods set `HasScrambler` and `HasFec`
                    // false, so these two settings are left as the new configuration created them.
                    if (gnssRadio.HasScrambler)
                    {
                        (protocol as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationScrambler).ScramblerOn = gnssRadio.Scrambler;
                    }

                    if (gnssRadio.HasFec)
                    {
                        (protocol as Ssi.Interfaces.Gnss.RadioConfigurationGnss.IRadioConfigurationForwardErrorCorrection).ErrorCorrectionOn = gnssRadio.Fec;
                    }

                    // The configured object is passed as the argument of the Begin call; no device
                    // change is made until this request is sent.
                    var task = Task.Factory.FromAsync(
                        radioConfigurationGnss.BeginSetRadioConfiguration, radioConfigurationGnss.EndSetRadioConfiguration,
                        protocol, TaskCreationOptions.None);

                    // Any result other than `RanToCompletion`, including a fault, is reported as
                    // `SetConditionsFailed` instead of faulting the returned task.
                    task.ContinueWith(t =>
                    {
                        if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                        {
                            acknowledge.TrySetResult(ReturnCode.Succeeded);
                        }
                        else
                        {
                            acknowledge.TrySetResult(ReturnCode.SetConditionsFailed);
                        }
                    });

                    // Returned before the device acknowledges; awaiting it gives `Succeeded` or
                    // `SetConditionsFailed`.
                    return acknowledge.Task;
                }

                // When the instrument is not ready, `InstrumentNotAvailable` is returned without
                // building a configuration.
                return Task.FromResult<ReturnCode>(ReturnCode.InstrumentNotAvailable);
            }
            catch (Exception e)
            {
                // Catches failures while building or sending the configuration, such as a null
                // cast for an unsupported setting, and reports them as `SetConditionsFailed`.
                Log.Logger(this).Error(@"set internal raido parameters failed " + e.Message);
                return Task.FromResult<ReturnCode>(ReturnCode.SetConditionsFailed);
            }
        }


    }
}
