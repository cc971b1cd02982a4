/*
 * Simulates a total station's measuring, searching, face change and tracking on top of
 * MockSimulatorBase, using the base's randomized idle angles and distance. The base instrument
 * timer drives OnInstrumentTimerTicks, which raises the idle-angle, tracking and tick events on
 * each tick; these events use lock-free add and remove accessors over private delegate fields. The
 * shared _activeTracking flag decides whether a tick also produces tracking observations. Each
 * operation that turns, measures or searches therefore snapshots that flag, stops tracking, does
 * its work, and restarts tracking only if it was on. Searches step IdleAngles across a grid and
 * poll _stopSearch, which only StopSearch sets and only ResetSearch clears.
 */
using System;
using System.Linq;
using System.Threading;
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search;
using Brimeto.Ssi.Interfaces.Joystick;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Search;

namespace Brimeto.Ssi.Driver.MockTotalStation
{
    public class MockSimulator : MockSimulatorBase 
    {
        /// <summary>
        /// Cancel request polled after every search step; because it is private, no code outside
        /// this class can change it.
        /// </summary>
        private bool _stopSearch;
        /// <summary>
        /// Read on every timer tick, so while it is true each tick also raises
        /// TrackingObservations.
        /// </summary>
        private bool _activeTracking;
        /// <summary>
        /// Private delegate fields backing the public events below; raising them directly from the
        /// tick handler avoids going through the custom accessors.
        /// </summary>
        event EventHandler<IdleAnglesEventArgs> _idleAnglesChanged;
        event EventHandler<TrackingObservationsEventArgs> _trackingObservations;

        public MockSimulator()
        {}

        public event EventHandler<IdleAnglesEventArgs> IdleAnglesChanged
        {
               add
               {
                // Optimistic lock-free subscribe: read the current delegate and combine it with
                // the new handler. The swap succeeds only if the field still holds what was read;
                // if another thread changed it in between, CompareExchange returns that newer
                // value and the loop retries.
                var handler = _idleAnglesChanged;
                EventHandler<IdleAnglesEventArgs> oldHandler;
                do
                {
                    oldHandler = handler;
                    var newHandler = Delegate.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref _idleAnglesChanged,
                        (EventHandler<IdleAnglesEventArgs>) newHandler, oldHandler);
                } while (handler != oldHandler);
                }
               remove
               {
                // Same compare-and-swap retry as add, using Delegate.Remove; removing the last
                // handler leaves the field null, which the tick handler's null checks rely on.
                var handler = _idleAnglesChanged;
                EventHandler<IdleAnglesEventArgs> oldHandler;
                do
                {
                    oldHandler = handler;
                    var newHandler = Delegate.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref _idleAnglesChanged,
                        (EventHandler<IdleAnglesEventArgs>)newHandler, oldHandler);
                } while (handler != oldHandler);
            }
        }

        /// <summary>
        /// Uses the same lock-free accessor pattern as IdleAnglesChanged.
        /// </summary>
        public event EventHandler<TrackingObservationsEventArgs> TrackingObservations
        {
            add
            {
                var handler = _trackingObservations;
                EventHandler<TrackingObservationsEventArgs> oldHandler;
                do
                {
                    oldHandler = handler;
                    var newHandler = Delegate.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref _trackingObservations,
                        (EventHandler<TrackingObservationsEventArgs>)newHandler, oldHandler);
                } while (handler != oldHandler);
            }
            remove
            {
                var handler = _trackingObservations;
                EventHandler<TrackingObservationsEventArgs> oldHandler;
                do
                {
                    oldHandler = handler;
                    var newHandler = Delegate.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref _trackingObservations,
                        (EventHandler<TrackingObservationsEventArgs>)newHandler, oldHandler);
                } while (handler != oldHandler);
            }
        }
        private event EventHandler<EventArgs> _timerTicks;

        /// <summary>
        /// Raised last in every tick, after the idle-angle and tracking events.
        /// </summary>
        public event EventHandler<EventArgs> TimerTicks
        {
            add
            {
                var handler = _timerTicks;
                EventHandler<EventArgs> oldHandler;
                do
                {
                    oldHandler = handler;
                    var newHandler = Delegate.Combine(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref _timerTicks,
                        (EventHandler<EventArgs>)newHandler, oldHandler);
                } while (handler != oldHandler);
            }
            remove
            {
                var handler = _timerTicks;
                EventHandler<EventArgs> oldHandler;
                do
                {
                    oldHandler = handler;
                    var newHandler = Delegate.Remove(oldHandler, value);
                    handler = Interlocked.CompareExchange(ref _timerTicks,
                        (EventHandler<EventArgs>)newHandler, oldHandler);
                } while (handler != oldHandler);
            }
        }

        /// <summary>
        /// The randomized idle angles as an instrument reads them: the horizontal circle from 0 to 2π, so
        /// a sight 0.4 deg left of the circle's zero reads 359.6 deg.
        /// </summary>
        private SphericalAngles GetCircleReading()
        {
            var angles = GetRandomizedIdleAngles();
            // The % operator keeps the dividend's sign, so a negative angle needs the added 2π.
            // For example, 7.0 rad gives 0.717, while -0.1 gives -0.1 and then 6.183.
            var horizontal = angles.HorizontalAngle % (2 * Math.PI);
            return new SphericalAngles(horizontal < 0 ? horizontal + 2 * Math.PI : horizontal, angles.VerticalAngle);
        }

        public IObservationContainer Measure(MeasurementSettings settings)
        {
            // Snapshot taken before StopTracking clears the field, so tracking can be restored at
            // the end.
            var activeTracking = _activeTracking;
            if (activeTracking)
            {
                StopTracking();
            }
            IsBusy = true;
            // Suspending the timer stops idle, tracking and tick events from firing while the
            // observation is built.
            SuspendInstrumentTimer();

            var angObs = new AngleObservation(GetCircleReading());
            var obsCollection = new System.Collections.Generic.List<IObservation>{angObs};
            // Angles-only measurement returns just the angle observation; every other measurement
            // type also gets a randomized distance, added after the angle.
            if (settings.MeasurementType != MeasurementType.MeasureAngles)
            {
                var distObs = new DistanceObservation(GetRandomizedDistance());
                obsCollection.Add(distObs);
            }
            IsBusy = false;
            ResumeInstrumentTimer();
            if (activeTracking)
            {
                StartTracking();
            }
            return new ObservationContainer(obsCollection.ToArray());
        }
  
        public override void StartJoystick(DirectionPreset turn, int speed)
        {
            var activeTracking = _activeTracking;
            // Reading the field here matches the snapshot just taken; the snapshot is what decides
            // the restart after the base joystick call.
            if (_activeTracking)
            {
                StopTracking();
            }
            
            base.StartJoystick(turn, speed);

            if (activeTracking)
            {
                StartTracking();
            }
        }

        public override void StartJoystick(double horizontalSpeed, double verticalSpeed)
        {
            var activeTracking = _activeTracking;
            if (_activeTracking)
            {
                StopTracking();
            }

            base.StartJoystick(horizontalSpeed, verticalSpeed);

            if (activeTracking)
            {
                StartTracking();
            }
        }

        /// <summary>
        /// Toggle between face 1 and 2
        /// </summary>
        public void ChangeFace()
        {
            var activeTracking = _activeTracking;
            if (_activeTracking)
            {
                StopTracking();
            }
            var angles = GetRandomizedIdleAngles();
            // Face change mirrors the zenith angle and turns the horizontal angle half a
            // revolution. For example, vertical 1.4 becomes 4.883, and horizontal 5.0 becomes
            // 8.14, which is passed to TurnTo without wrapping.
            var targetVerticalAngle = 2 * Math.PI - angles.VerticalAngle;
            var targetHorzAngle = angles.HorizontalAngle + Math.PI;
            TurnTo(new SphericalAngles(targetHorzAngle, targetVerticalAngle));

            if (activeTracking)
            {
                StartTracking();
            }
        }

        /// <summary>
        /// Perform tracking
        /// </summary>
        public void StartTracking()
        {
            // The flag is set only after the wait, so tracking events start with the first tick
            // after it.
            WaitTimeOut(200);
            _activeTracking = true;
        }

        /// <summary>
        /// Stop tracking
        /// </summary>
        public void StopTracking()
        {
            // Cleared before the wait, so ticks during the wait already stop producing tracking
            // events.
            _activeTracking = false;
            WaitTimeOut(200);
        }

 
        /// <summary>
        /// Aborts a running search
        /// </summary>
        public void StopSearch()
        {
            _stopSearch = true;
        }

  
        public string Search(SearchParameterRelativeAngles searchParameter)
        {
            var activeTracking = _activeTracking;
            if (activeTracking)
            {
                StopTracking();
            }
            IsBusy = true;
            // The grid is centred on the current idle angles and reaches ± the search parameter on
            // each axis.
            var anglesIdle = GetRandomizedIdleAngles();

            var minimumHorizontalAngle = anglesIdle.HorizontalAngle - searchParameter.HorizontalAngle;
            var minimumVerticalAngle = anglesIdle.VerticalAngle - searchParameter.VerticalAngle;

            var maximumHorizontalAngle = anglesIdle.HorizontalAngle + searchParameter.HorizontalAngle;
            var maximumVerticalAngle = anglesIdle.VerticalAngle + searchParameter.VerticalAngle;

            // The window is split into 10 steps, giving about 11 positions per axis. For example,
            // ±0.5 rad steps by 0.1. Steps are at least 0.01, so a ±0.003 window visits only its
            // minimum, because min + 0.01 already exceeds max.
            var stepHorizontalAngle = 2 * searchParameter.HorizontalAngle / 10.0;
            stepHorizontalAngle = Math.Max(0.01, stepHorizontalAngle);
            var stepVerticalAngle = 2 * searchParameter.VerticalAngle / 10.0;
            stepVerticalAngle = Math.Max(0.01, stepVerticalAngle);

            for (double horizontalAngle = minimumHorizontalAngle; 
                horizontalAngle <= maximumHorizontalAngle; 
                horizontalAngle += stepHorizontalAngle)
            {
                for (double verticalAngle = minimumVerticalAngle;
                    verticalAngle <= maximumVerticalAngle;
                    verticalAngle += stepVerticalAngle)
                {
                    // Each visited position becomes the live idle angles, followed by a wait. An
                    // 11 by 11 grid therefore costs 121 waits unless it is cancelled.
                    IdleAngles = new SphericalAngles(horizontalAngle, verticalAngle);
                    WaitTimeOut(200);                    
                    // Cancelling leaves IsBusy false and restarts tracking that was stopped on
                    // entry, but it returns without resetting the stop flag.
                    if (_stopSearch)
                    {
                        IsBusy = false;
                        if (activeTracking)
                        {
                            StartTracking();
                        }
                        return "Search canceled";
                    }
                }

            }
            IsBusy = false;
            if (activeTracking)
            {
                StartTracking();
            }
            // An empty string means the grid finished without cancellation.
            return "";
        }

        public string SearchHorizontal(SearchParameterHorizontalAngle searchParameter)
        {
            var activeTracking = _activeTracking;
            if (activeTracking)
            {
                StopTracking();
            }
            IsBusy = true;
            var anglesIdle = GetRandomizedIdleAngles();

            var minimumHorizontalAngle = anglesIdle.HorizontalAngle - searchParameter.HorizontalAngle;
            var maximumHorizontalAngle = anglesIdle.HorizontalAngle + searchParameter.HorizontalAngle;

            // Step size and wait per step follow Search, but only the horizontal axis is swept.
            var stepHorizontalAngle = 2 * searchParameter.HorizontalAngle / 10.0;
            stepHorizontalAngle = Math.Max(0.01, stepHorizontalAngle);


            for (double horizontalAngle = minimumHorizontalAngle;
                horizontalAngle <= maximumHorizontalAngle;
                horizontalAngle += stepHorizontalAngle)
            {
                // The vertical angle is forced to 0 at every step, whatever it was before.
                IdleAngles = new SphericalAngles(horizontalAngle, 0);
                WaitTimeOut(200);
                if (_stopSearch)
                {
                    IsBusy = false;
                    if (activeTracking)
                    {
                        StartTracking();
                    }
                    return "Search canceled";
                }
            }
            IsBusy = false;
            if (activeTracking)
            {
                StartTracking();
            }
            return "";
        }
        public void ResetSearch()
        {
            // Must be called after a cancelled search; otherwise the next Search or
            // SearchHorizontal returns "Search canceled" after its first position.
            _stopSearch = false;
        }

        protected override void OnInstrumentTimerTicks()
        {
            // One circle reading is shared by the idle event and the tracking container, so both
            // report the same angles on a tick.
            var angleObservation = new AngleObservation(GetCircleReading());

            _idleAnglesChanged?.Invoke(this, new IdleAnglesEventArgs(angleObservation.Angles));

            if (_activeTracking && _trackingObservations != null)
            {
                // Tracking distances are drawn uniformly from 100 up to, but not including, 110.
                var distObservation = new DistanceObservation(100 + Rnd.NextDouble() * 10);

                _trackingObservations(this, new TrackingObservationsEventArgs(new ObservationContainer(new IObservation[] { angleObservation, distObservation }), null));
            }
            _timerTicks?.Invoke(this, null);
            // The base tick runs only after this class has raised all three of its events.
            base.OnInstrumentTimerTicks();
        }
    }
}
