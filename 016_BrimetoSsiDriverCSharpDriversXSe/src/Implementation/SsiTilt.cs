/*
 * Reads the instrument's level tilt and maps its leveling status plus the tilt magnitude onto the
 * shared TiltState values. A state-change event is raised only when the mapped state differs from
 * the last one read. Streaming relays the sensor's TiltChanged events, guarded by StreamingState
 * so the handler is attached at most once.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data;
using Brimeto.Ssi.DriverCommon.Interfaces.Tilt;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Tilt;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class SsiTilt : SsiTiltBase
    {
        private readonly XSeriesSensorImpl _sensor;

        /// <summary>
        /// Starts at the enum's default value, so a first reading equal to that default raises no
        /// change event.
        /// </summary>
        private TiltState _lastTiltState;

        public SsiTilt(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
        }

        public override IEnumerable<TiltState> ListSupportedTiltStates()
        {
            yield return TiltState.Ok;
            yield return TiltState.None;
            yield return TiltState.Error;
            yield return TiltState.Warning;
        }

        public override LevelTilt GetTilt()
        {
            _sensor.CheckConnection();
            _sensor.Instrument.GetTilt(out double trunnion, out double sighting, out LevelingStatus state);
            LevelTilt levelTilt = new LevelTilt(MapLevelState(state, trunnion, sighting), trunnion, sighting);
            // Runs on every GetTilt call. Streamed events do not pass through here, so the state
            // event only follows polled readings.
            UpdateTiltState(levelTilt.State);
            return levelTilt;
        }

        private void UpdateTiltState(TiltState tiltState)
        {
            if (!Equals(_lastTiltState, tiltState))
            {
                _lastTiltState = tiltState;
                OnTiltStateChanged(new TiltStateChangedEventArgs(_lastTiltState));
            }
        }

        public override void StartStreamingTiltValues()
        {
            try
            {
                _sensor.CheckConnection();

                // Subscribing only from Stopped keeps repeated start calls from attaching the
                // handler twice. A failed connection check throws before the state changes.
                if (StreamingState == StreamingState.Stopped)
                {
                    StreamingState = StreamingState.Starting;

                    _sensor.TiltChanged += SensorOnTiltChanged;

                    StreamingState = StreamingState.Started;
                }
            }
            catch
            {
                // Rolls back a half-started stream so a later start call can try again;
                // StopStreamingTiltValues mirrors this by returning Stopping to Started.
                if (StreamingState == StreamingState.Starting)
                {
                    StreamingState = StreamingState.Stopped;
                }
                throw;
            }
        }

        public override void StopStreamingTiltValues()
        {
            try
            {
                _sensor.CheckConnection();

                if (StreamingState == StreamingState.Started)
                {
                    StreamingState = StreamingState.Stopping;

                    _sensor.TiltChanged -= SensorOnTiltChanged;

                    StreamingState = StreamingState.Stopped;
                }
            }
            catch
            {
                if (StreamingState == StreamingState.Stopping)
                {
                    StreamingState = StreamingState.Started;
                }
                throw;
            }
        }

        private void SensorOnTiltChanged(object sender, TiltChangedEventArgs args)
        {
            OnTiltChanged(args);
        }

        private TiltState MapLevelState(LevelingStatus status, double trunnion, double sighting)
        {
            // Combined tilt magnitude from both axes; for example, trunnion 0.06 and sighting 0.07
            // give about 0.0922.
            double tiltDegreeX = Math.Sqrt(trunnion * trunnion + sighting * sighting);
            switch (status)
            {
                case LevelingStatus.none:
                    return TiltState.None;
                case LevelingStatus.ok:
                    return TiltState.Ok;
                case LevelingStatus.warning:
                    // The limit is 5 degrees expressed in radians, about 0.0873, so the 0.0922
                    // example above turns a warning into Error. Instrument errors map to
                    // OutOfRange instead.
                    if (tiltDegreeX > 5.0f * Math.PI / 180.0f)
                    {
                        return TiltState.Error;
                    }

                    return TiltState.Warning;
                case LevelingStatus.error:
                    return TiltState.OutOfRange;
                default:
                    return TiltState.None;
            }
        }
    }
}
