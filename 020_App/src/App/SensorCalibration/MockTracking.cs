/*
 * Connects the mock sensor's simulator to the tracking base class. The constructor subscribes to
 * the simulator's tracking observation event and forwards each event to OnNewTrackingObservations.
 * StartTracking checks for sensor errors, fetches the configured target through the "Target"
 * targets interface and requires a prism finelock target. It then sets the simulator timer from
 * the mode, starts simulator tracking and moves TrackingState from Idle to Locking, and any
 * failure sets Stopped and rethrows. StopTracking moves through Stopping to Stopped and restores
 * Locking on failure, and the overloads without a mode use Slow.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi;
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.Driver.MockTotalStation;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace App.SensorCalibration
{
    /// <summary>
    /// first implementation of Tracking related functions in MockSensor
    /// </summary>
    internal class MockTracking : SsiTrackingBase
    {
        private readonly MockSensor mSensor;


        public MockTracking(MockSensor sensor) 
        {
            this.mSensor = sensor;
            // Without this subscription, simulator observations never reach
            // OnNewTrackingObservations.
            mSensor.Simulator.TrackingObservations += _OnTrackingObservations;
        }
        private void _OnTrackingObservations(object sender, TrackingObservationsEventArgs e)
        {
            OnNewTrackingObservations(e);
        }
        /// <summary>
        /// list all supported tracking modes
        /// </summary>
        /// <returns>Slow, Normal, Fast</returns>
        public override IEnumerable<TrackingMode> ListSupportedTrackingModes()
        {
            yield return TrackingMode.Slow;
            yield return TrackingMode.Normal;
            yield return TrackingMode.Fast;
        }

        public override bool IsTargetSupported(ITarget target)
        {
            // StartTracking(speed) calls this overload, so the target check always runs with Slow
            // whatever speed was requested.
            return IsTargetSupported(target, TrackingMode.Slow);
        }

        public override bool IsTargetSupported(ITarget target, TrackingMode speed)
        {
            // The mode is checked before the target, so an unsupported mode with a null target
            // throws ArgumentException rather than ArgumentNullException.
            if (!IsSupported(speed))
            {
                throw new ArgumentException("Given tracking mode is not supported", "speed");
            }

            if (target == null)
            {
                throw new ArgumentNullException("Target");
            }

            // A non-finelock target returns false instead of throwing, and StartTracking turns
            // that false into TargetNotSupportedException.
            if (!(target is IPrismFinelockTarget))
            {
                return false;
            }
            switch (speed)
            {
                case TrackingMode.Slow:
                    return true;
                case TrackingMode.Normal:
                    return true;
                case TrackingMode.Fast:
                    return true;
                default:
                    throw new ArgumentException("Tracking speed is unknown.", "speed");	
            }
        }

        /// <summary>
        /// To each tracking mode a timer set value is assigned
        /// </summary>
        /// <param name="speed"></param>
        /// <returns></returns>
        private double GetTimerSetting(TrackingMode speed)
        {
            // Slower modes get larger timer values: Slow's 500 is twice Normal's 250 and four
            // times Fast's 125, and each value converts exactly in the int cast.
            switch (speed)
            {
                case TrackingMode.Slow:
                    return 500;
                case TrackingMode.Normal:
                    return 250;
                case TrackingMode.Fast:
                    return 125;
                default:
                    throw new ArgumentException("Tracking mode unknown.", "speed");
            }
        }

        public override void StartTracking()
        {
            StartTracking(TrackingMode.Slow);
        }

        public override void StartTracking(TrackingMode speed)
        {
            // The error check sits outside the try, so a sensor error leaves TrackingState
            // unchanged instead of setting Stopped.
            mSensor.ThrowSensorErrors();
            try
            {
                TrackingState = TrackingState.Idle;

                ITarget target = mSensor.GetInterface<ISsiTargets>(new InterfaceType<ISsiTargets>("Target")).GetTarget();
                if (target == null)
                {
                    throw new NoTargetConfiguredException();
                }

                if (!IsTargetSupported(target))
                {
                    throw new TargetNotSupportedException();
                }

                // The timer is set before simulator tracking starts; for example, Fast passes 125.
                mSensor.Simulator.SetInstrumentTimer((int)GetTimerSetting(speed));

                mSensor.Simulator.StartTracking();

                // Locking is reached only when the target lookup, target check, timer and
                // simulator start all succeed.
                TrackingState = TrackingState.Locking;

            }
            catch
            {
                // Every failure in the try, including NoTargetConfiguredException and
                // TargetNotSupportedException, leaves Stopped, and the bare throw keeps the
                // original exception.
                TrackingState = TrackingState.Stopped;
                throw;
            }

        }

        public override void StopTracking()
        {
            // Like the start path, this check runs outside the try, so its exceptions do not
            // change TrackingState.
            mSensor.ThrowSensorErrors(true);
            try
            {
                TrackingState = TrackingState.Stopping;
                mSensor.Simulator.StopTracking();
                TrackingState = TrackingState.Stopped;
            }
            catch
            {
                // When the simulator fails to stop, tracking is treated as still running and the
                // state returns to Locking.
                TrackingState = TrackingState.Locking;
                throw;
            }
        }
    }
}
