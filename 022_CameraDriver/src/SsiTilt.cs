/*
 * Keeps a two-axis tilt reading and a streaming state for a camera sensor, and raises tilt events.
 * Each public command is wrapped in sensor.CommandBegin and CommandEnd, with CommandEnd in a
 * finally block so it runs on success and on failure. GetTilt reads one value on demand.
 * StartStreamingTiltValues and StopStreamingTiltValues move StreamingState through Starting or
 * Stopping to Running or Stopped, and reset it if the instrument call throws. UpdateStreamingState
 * and UpdateTilt are internal entry points that set the state and the stored tilt without issuing
 * any sensor command.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Tilt;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Tilt;

namespace CameraDriver
{
    /// <summary>
    ///     Implements the ISsiTilt interface for the SXSeriesSensor.
    /// </summary>
    internal class SsiTilt : SsiTiltBase
    {
        private readonly CameraSensor sensor;

        /// <summary>
        /// Starts as Ok with both axes at zero, so a first update with any other state counts as a
        /// state change.
        /// </summary>
        private LevelTilt currentTilt;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SsiTilt" /> class.
        /// </summary>
        /// <param name="sensor">
        ///     The sensor.
        /// </param>
        public SsiTilt(CameraSensor sensor)
        {
            this.sensor = sensor;
            currentTilt = new LevelTilt(TiltState.Ok, 0, 0);
        }

        /// <summary>
        ///     Gets the list of tilt states available in each driver.
        /// </summary>
        /// <returns> An IEnumerable of TiltState. </returns>
        public override IEnumerable<TiltState> ListSupportedTiltStates()
        {
            yield return TiltState.Under;
            yield return TiltState.Over;
            yield return TiltState.Ok;
            yield return TiltState.CompensatorOff;
        }

        /// <summary>
        ///     Returns the current value of all tilt sensors as a two-axis value.
        /// </summary>
        /// <returns>
        ///     <see cref="LevelTilt" />
        /// </returns>
        public override LevelTilt GetTilt()
        {
            sensor.CommandBegin("GetTilt");
            try
            {
                // While streaming is Running, the two instrument calls around the read are
                // skipped; these are the same calls the start and stop methods make, so a one-off
                // read leaves streaming as it was.
                var startedPolling = StreamingState == StreamingState.Running;

                if (!startedPolling)
                {
                    sensor.Instrument.bl();
                }

                var tilt = sensor.Instrument.bk();

                if (!startedPolling)
                {
                    sensor.Instrument.bm();
                }

                return SallyCameraDriver.bo(tilt);
            }
            finally
            {
                sensor.CommandEnd();
            }
        }

        /// <summary>
        ///     Starts streaming tilt values.
        /// </summary>
        public override void StartStreamingTiltValues()
        {
            sensor.CommandBegin("StartStreamingTiltValues");

            try
            {
                // Acts only from Stopped; a call while Starting, Running or Stopping changes
                // nothing but is still bracketed as a command.
                if (StreamingState == StreamingState.Stopped)
                {
                    StreamingState = StreamingState.Starting;
                    sensor.Instrument.bl();
                    StreamingState = StreamingState.Running;
                }
            }
            catch (Exception ex)
            {
                // Going back to Stopped lets a later call retry the start.
                StreamingState = StreamingState.Stopped;
                sensor.LogAndThrowException(
                    ILogger.GetMethodName(),
                    new SsiException("Start streaming tilt values failed.", 0, ex));
            }
            finally
            {
                sensor.CommandEnd();
            }
        }

        /// <summary>
        ///     Stops streaming tilt values.
        /// </summary>
        public override void StopStreamingTiltValues()
        {
            sensor.CommandBegin("StopStreamingTiltValues");

            try
            {
                // The current state is not checked, so stopping while already Stopped still calls
                // the instrument.
                StreamingState = StreamingState.Stopping;
                sensor.Instrument.bm();
                StreamingState = StreamingState.Stopped;
            }
            catch (Exception ex)
            {
                // On failure the state is set to Running, whatever it was before the call.
                StreamingState = StreamingState.Running;
                sensor.LogAndThrowException(
                    ILogger.GetMethodName(),
                    new SsiException("Stop streaming tilt values failed.", 0, ex));
            }
            finally
            {
                sensor.CommandEnd();
            }
        }

        /// <summary>
        /// Handles two transitions: true while Stopped gives Running, and false while Running gives
        /// Stopped; Starting and Stopping are left unchanged.
        /// </summary>
        internal void UpdateStreamingState(bool tiltRunning)
        {
            if (tiltRunning && StreamingState == StreamingState.Stopped)
            {
                StreamingState = StreamingState.Running;
            }

            if (!tiltRunning &&
                (StreamingState == StreamingState.Running || StreamingState == StreamingState.Running))
            {
                StreamingState = StreamingState.Stopped;
            }
        }

        internal void UpdateTilt(TiltState state, double trunnion, double sighting)
        {
            var oldTilt = currentTilt;

            // Compares the incoming state with the stored one before it is overwritten: Ok
            // followed by Over gives true, Over followed by Over gives false.
            var tiltHasChanged = oldTilt != null && !(currentTilt.State == state);

            currentTilt = new LevelTilt(state, trunnion, sighting);

            // TiltChanged fires on every update while streaming, even when the values are the
            // same; TiltStateChanged below fires only on a state change, whether or not streaming
            // is running.
            if (StreamingState == StreamingState.Running)
            {
                OnTiltChanged(new TiltChangedEventArgs(currentTilt));
            }

            if (tiltHasChanged)
            {
                OnTiltStateChanged(new TiltStateChangedEventArgs(state));
            }
        }
    }
}
