/*
 * Adapts a mock GNSS simulator, reached through a MockSensor, to the SsiSatellitesBase satellite
 * interface. The constructor subscribes to the simulator's satellite updates and to the sensor's
 * connection changes. Updates are passed to consumers through OnSatellitesUpdate only while the
 * streaming state is Started, and a disconnect forces the state to Stopped. Mask reads and writes
 * go through the simulator's GetSatelliteSupport and SetSatelliteSupport; a write starts from the
 * current simulator values and overrides only the parameters present in the given mask. Start and
 * stop first surface sensor errors, then move the state through Starting or Stopping around the
 * simulator's resume or pause call.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Driver.MockGnss;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;

namespace App.MockGnssDriver
{
    /// <summary>
    ///     Implementation of the mock Gnss satellites.
    ///     Relays to the underlying mock simulator.
    /// </summary>
    internal class MockSatelliteSource : SsiSatellitesBase
    {
        /// <summary>
        /// Sensor whose Simulator supplies satellite data and mask settings; it is assigned once in
        /// the constructor and used by every member below.
        /// </summary>
        private readonly MockSensor MockSensor;

        #region Constructors / Finalizer

        /// <summary>
        ///     Initializes a new instance of the <see cref="MockSatelliteSource" /> class.
        /// </summary>
        /// <param name="sensor">The sensor.</param>
        public MockSatelliteSource(MockSensor sensor)
        {
            MockSensor = sensor;
            // Subscribing here means updates can arrive from construction onward, but
            // HandleNewSatelliteValues drops them until StartSatelliteStreaming sets Started.
            MockSensor.Simulator.NewSatelliteValues += HandleNewSatelliteValues;
            MockSensor.ConnectionStateChanged += HandleConnectionStateChanged;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Handles the Sensor's Connection State Changed event that occurs when the sensor connects or disconnects.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Only Disconnected is acted on, and this class does not resume streaming when the
            // sensor reconnects; StartSatelliteStreaming has to be called again.
            if (e.ConnectionState == ConnectionState.Disconnected)
            {
                CurrentStreamingState = StreamingState.Stopped;
            }
        }

        /// <summary>
        ///     Handles the simulator's New Satellite Values event thats occurs when satellites data is received.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleNewSatelliteValues(object sender, SatelliteUpdateEventArgs e)
        {
            // Updates that arrive while the state is Starting, Stopping or Stopped are discarded,
            // not buffered, so consumers see nothing from those periods.
            if (CurrentStreamingState == StreamingState.Started)
            {
                OnSatellitesUpdate(e.SatelliteContainer);
            }
        }

        /// <summary>
        ///     Lists the SatelliteMaskParameterType the driver supports.
        /// </summary>
        /// <returns>List of Satellite Mask Parameter Types</returns>
        public override IEnumerable<SatelliteMaskParameterType> ListSupportedSatelliteMaskParameterTypes()
        {
            // These six types match the cases handled by CreateSatelliteMaskParameter and
            // SetSatelliteMask and the six parameters GetSatelliteMask builds.
            yield return SatelliteMaskParameterType.MinimumElevation;
            yield return SatelliteMaskParameterType.TrackGPS;
            yield return SatelliteMaskParameterType.TrackGlonass;
            yield return SatelliteMaskParameterType.TrackGalileo;
            yield return SatelliteMaskParameterType.TrackBeiDou;
            yield return SatelliteMaskParameterType.TrackQZSS;
        }

        /// <summary>
        ///     Creates the default satellite mask parameter given the SatelliteMaskParameterType.
        /// </summary>
        /// <param name="satelliteMaskParameterType">The SatelliteMaskParameterType that defines the returned Parameter Type.</param>
        /// <returns>Mask parameter</returns>
        public override ISatelliteMaskParameter CreateSatelliteMaskParameter(
            SatelliteMaskParameterType satelliteMaskParameterType)
        {
            // Types that IsSupported refuses are rejected before the switch, so the default branch
            // is reached only by a type that passes IsSupported but has no case below.
            if (!IsSupported(satelliteMaskParameterType))
            {
                throw new ArgumentException("Satellite mask parameter type not supported.",
                    "satellite mask parameter type");
            }

            switch (satelliteMaskParameterType)
            {
                case SatelliteMaskParameterType.MinimumElevation:
                {
                    // Built with -10 and 90, the same constructor arguments GetSatelliteMask uses,
                    // and a default minimum elevation of 10.
                    return new SatelliteMaskParameterMinElevation(-10, 90)
                    {
                        MinElevation = 10
                    };
                }

                case SatelliteMaskParameterType.TrackGPS:
                {
                    // Each constellation's default parameter has tracking turned on.
                    return new SatelliteMaskParameterTrackGPS
                    {
                        TrackGPS = true
                    };
                }

                case SatelliteMaskParameterType.TrackGlonass:
                {
                    return new SatelliteMaskParameterTrackGlonass
                    {
                        TrackGlonass = true
                    };
                }

                case SatelliteMaskParameterType.TrackGalileo:
                {
                    return new SatelliteMaskParameterTrackGalileo
                    {
                        TrackGalileo = true
                    };
                }

                case SatelliteMaskParameterType.TrackBeiDou:
                {
                    return new SatelliteMaskParameterTrackBeiDou
                    {
                        TrackBeiDou = true
                    };
                }

                case SatelliteMaskParameterType.TrackQZSS:
                {
                    return new SatelliteMaskParameterTrackQZSS
                    {
                        TrackQZSS = true
                    };
                }
                default:
                {
                    // Returns null rather than throwing, so callers get no parameter for a type
                    // that passed the support check but has no case here.
                    return null;
                }
            }
        }

        /// <summary>
        ///     Gets the satellite mask currently used by the GPS module.
        /// </summary>
        /// <returns>Satellite Mask</returns>
        public override SatelliteMask GetSatelliteMask()
        {
            bool useGps;
            bool useGlonass;
            bool useGalileo;
            bool useBeidou;
            bool useQZSS;
            double minElevation; // in degrees
            double secondValue;
            // Reads all current simulator settings in one call, and the mask below is built from
            // them.
            MockSensor.Simulator.GetSatelliteSupport(out minElevation, out secondValue, out useGps, out useGlonass,
                out useGalileo, out useBeidou, out useQZSS);

            // The result always holds all six parameters, one per supported mask type, so a caller
            // can pass it back to SetSatelliteMask and reproduce the simulator's state.
            var parameters = new List<ISatelliteMaskParameter>
            {
                new SatelliteMaskParameterMinElevation(-10, 90)
                {
                    MinElevation = minElevation
                },
                new SatelliteMaskParameterTrackGPS
                {
                    TrackGPS = useGps
                },
                new SatelliteMaskParameterTrackGlonass
                {
                    TrackGlonass = useGlonass
                },
                new SatelliteMaskParameterTrackGalileo
                {
                    TrackGalileo = useGalileo
                },
                new SatelliteMaskParameterTrackBeiDou
                {
                    TrackBeiDou = useBeidou
                },
                new SatelliteMaskParameterTrackQZSS
                {
                    TrackQZSS = useQZSS
                }
            };
            return new SatelliteMask(parameters);
        }

        /// <summary>
        ///     Sets the satellite mask for the GPS module.
        /// </summary>
        /// <param name="satelliteMask"> Satellite Mask </param>
        public override void SetSatelliteMask(SatelliteMask satelliteMask)
        {
            // A null mask is rejected before the simulator is read or changed.
            if (null == satelliteMask)
            {
                throw new ArgumentNullException("Satellite Mask");
            }
            double minElevation = 0;
            double secondValue;
            var useGps = false;
            var useGlonass = false;
            var useGalileo = false;
            var useBeidou = false;
            var useQZSS = false;
            // Loading the current settings first makes the mask a partial update. For example, a
            // mask holding only TrackGalileo = false keeps the existing minimum elevation and
            // other flags and disables only Galileo.
            MockSensor.Simulator.GetSatelliteSupport(out minElevation, out secondValue, out useGps, out useGlonass,
                out useGalileo, out useBeidou, out useQZSS);

            // If a type appears twice, the later parameter wins. Types outside these six cases
            // leave the settings unchanged.
            foreach (var parameter in satelliteMask.Parameters)
            {
                switch (parameter.Type)
                {
                    case SatelliteMaskParameterType.MinimumElevation:
                        {
                            // The cast relies on a parameter whose Type is MinimumElevation
                            // implementing the matching interface; otherwise an
                            // InvalidCastException is thrown and the simulator is not updated. The
                            // same holds for each case below.
                            minElevation = ((ISatelliteMaskParameterMinElevation)parameter).MinElevation;
                        }
                        break;
                    case SatelliteMaskParameterType.TrackGPS:
                        {
                            useGps = ((ISatelliteMaskParameterTrackGPS)parameter).TrackGPS;
                        }
                        break;
                    case SatelliteMaskParameterType.TrackGlonass:
                        {
                            useGlonass = ((ISatelliteMaskParameterTrackGlonass)parameter).TrackGlonass;
                        }
                        break;
                    case SatelliteMaskParameterType.TrackGalileo:
                        {
                            useGalileo = ((ISatelliteMaskParameterTrackGalileo)parameter).TrackGalileo;
                        }
                        break;
                    case SatelliteMaskParameterType.TrackBeiDou:
                        {
                            useBeidou = ((ISatelliteMaskParameterTrackBeiDou)parameter).TrackBeiDou;
                        }
                        break;
                    case SatelliteMaskParameterType.TrackQZSS:
                        {
                            useQZSS = ((ISatelliteMaskParameterTrackQZSS)parameter).TrackQZSS;
                        }
                        break;
                }
            }

            // Apply the new parameters.
            MockSensor.Simulator.SetSatelliteSupport(minElevation, useGps, useGlonass, useGalileo,
                useBeidou, useQZSS);
        }

        /// <summary>
        ///     Starts the streaming of satellites.
        /// </summary>
        public override void StartSatelliteStreaming()
        {
            // Sensor errors are raised before any state change, so if this throws, the streaming
            // state is unchanged and the simulator is not resumed.
            MockSensor.ThrowSensorErrors();

            // Starting is set before the simulator call and Started only after it returns. If
            // ResumeSatelliteStreaming throws, the state stays Starting, and updates keep being
            // dropped.
            CurrentStreamingState = StreamingState.Starting;
            MockSensor.Simulator.ResumeSatelliteStreaming();
            CurrentStreamingState = StreamingState.Started;
        }

        /// <summary>
        ///     Stops the streaming of satellites.
        /// </summary>
        public override void StopSatelliteStreaming()
        {
            // As in StartSatelliteStreaming, sensor errors are raised first, so a failing sensor
            // leaves the state and the simulator untouched.
            MockSensor.ThrowSensorErrors();

            // Leaving Started before the pause means updates raised while the simulator is pausing
            // are already discarded by HandleNewSatelliteValues.
            CurrentStreamingState = StreamingState.Stopping;
            MockSensor.Simulator.PauseSatelliteStreaming();
            CurrentStreamingState = StreamingState.Stopped;
        }

        /// <summary>
        ///     Sets the satellite enabled.
        /// </summary>
        /// <param name="satellite">The satellite.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public override void SetSatelliteEnabled(ISatellite satellite, bool enabled)
        {
            // Only the null check guards this call; unlike the streaming methods, it does not call
            // ThrowSensorErrors.
            if (null == satellite)
            {
                throw new ArgumentNullException("Satellite");
            }

            // The satellite and the flag are handed straight to the simulator, and this class
            // keeps no per-satellite state of its own.
            MockSensor.Simulator.SetSatelliteEnabled(satellite, enabled);
        }

        /// <summary>
        ///     Resets the satellite tracking.
        /// </summary>
        public override void ResetSatelliteTracking()
        {
            // The only effect here is raising any sensor error as an exception; no simulator or
            // streaming state is changed.
            MockSensor.ThrowSensorErrors();
        }

        /// <summary>
        ///     Lists the SatelliteTypes the driver supports.
        /// </summary>
        /// <returns>List of Satellite Types</returns>
        public override IEnumerable<SatelliteType> ListSupportedSatelliteTypes()
        {
            // Seven types are listed, while the mask has only five constellation flags; GPSWAAS
            // and SBAS have no Track parameter of their own in this class.
            yield return SatelliteType.GPS;
            yield return SatelliteType.GPSWAAS;
            yield return SatelliteType.SBAS;
            yield return SatelliteType.Glonass;
            yield return SatelliteType.Galileo;
            yield return SatelliteType.BeiDou;
            yield return SatelliteType.QZSS;
        }

        #endregion Methods
    }
}
