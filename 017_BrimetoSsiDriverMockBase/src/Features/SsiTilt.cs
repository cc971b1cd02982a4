/*
 * Reads tilt from the mock sensor's simulator and passes on its tilt-change events. Raw
 * tilt-changed events go out only while the base class has activated them. Tilt-state-changed
 * events fire whenever the reported state differs from the last one seen, whether or not
 * activation is on.
 */
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon.Interfaces.Tilt;
using Brimeto.Ssi.Interfaces.Tilt;

namespace Brimeto.Ssi.Driver.MockBase.Features
{
    public class SsiTilt : SsiTiltBase
    {
        private readonly MockSensorBase _sensor;
        private bool _tiltFeatureActive;
        private TiltState _lastTiltState;

        public SsiTilt(MockSensorBase sensor)
        {
            _sensor = sensor;
            _tiltFeatureActive = false;
            // The subscription is made here and not removed anywhere in this class, so the
            // simulator keeps a reference to this object.
            _sensor.Simulator.TiltChanged += SensorOnTiltChanged;
        }

        public override IEnumerable<TiltState> ListSupportedTiltStates()
        {
            yield return TiltState.Normal;
            yield return TiltState.HighTilt;
        }

        public override LevelTilt GetTilt()
        {
            _sensor.ThrowSensorErrors();
            return _sensor.Simulator.GetTilt();
        }

        protected override void ActivateTiltStateChangedEvents()
        {
            _tiltFeatureActive = true;
        }
        
        protected override void DeactivateTiltStateChangedEvents()
        {
            _tiltFeatureActive = false;
        }
        
        private void SensorOnTiltChanged(object sender, TiltChangedEventArgs e)
        {
            if (_tiltFeatureActive)
            {
                OnTiltChanged(e);
            }

            // _lastTiltState starts at the enum's default value, so a first event in that state
            // raises no state change; the field is updated only after the event has been raised.
            if (e.Tilt.State == _lastTiltState) return;
            OnTiltStateChanged(new TiltStateChangedEventArgs(e.Tilt.State));
            _lastTiltState = e.Tilt.State;
        }
    }
}
