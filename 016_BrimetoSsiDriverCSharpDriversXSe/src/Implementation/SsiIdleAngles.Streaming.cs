/*
 * Forwards the sensor's idle-angle events to this object's subscribers while streaming is on.
 * CurrentStreamingState steps through Starting to Started, and Stopping to Stopped, around each
 * subscription change.
 */
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal partial class SsiIdleAngles
    {
        /// <summary>Streams the angles the sensor's poll loop reads, as SsiTilt streams the tilt.</summary>
        protected override void StartStreamingIdleAnglesSynchronized()
        {
            // Runs before any state change, so if it throws, the state stays as it was.
            _sensor.CheckConnection();
            CurrentStreamingState = StreamingState.Starting;
            _sensor.IdleAnglesChanged += SensorOnIdleAnglesChanged;
            CurrentStreamingState = StreamingState.Started;
        }

        protected override void StopStreamingIdleAnglesSynchronized()
        {
            CurrentStreamingState = StreamingState.Stopping;
            _sensor.IdleAnglesChanged -= SensorOnIdleAnglesChanged;
            CurrentStreamingState = StreamingState.Stopped;
        }

        private void SensorOnIdleAnglesChanged(object sender, IdleAnglesEventArgs e)
        {
            OnIdleAnglesChanged(this, e);
        }
    }
}
