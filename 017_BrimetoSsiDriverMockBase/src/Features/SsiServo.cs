/*
 * Simulates servo turning for a mock sensor. A turn request becomes settings, the sensor's error
 * state is checked, the simulator turns to the given angles, and a fixed wait stands in for travel
 * time. TurnToState reads TurningTo during the attempt and goes back to Ready whether the turn
 * succeeds or throws. Only angle parameters are supported, and no turn-to feature types are.
 * CancelTurnTo only sets a flag, which TurnTo reads once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon.Interfaces.Servo;
using Brimeto.Ssi.Interfaces.Servo;

namespace Brimeto.Ssi.Driver.MockBase.Features
{
    public class SsiServo : SsiServoBase
    {
        private readonly MockSensorBase _sensor;
        private bool _cancelTurnTo;

        public SsiServo(MockSensorBase sensor)
        {
            _sensor = sensor;
        }

        public override ITurnToFeature CreateTurnToFeature(TurnToFeatureType turnToFeatureType)
        {
            // No feature types are listed as supported, so every request is rejected whatever the
            // type.
            throw new ArgumentException($"Turn to feature type is not supported.", "Turn to feature type");
        }

        public override void TurnTo(ITurnToParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("Parameter");
            }
            // The parameter is wrapped in settings so that both overloads share one code path.
            TurnTo(new TurnToSettings(parameter));
        }

        public override void TurnTo(TurnToSettings turnToSettings)
        {
            // The flag is cleared at the start of each turn, so a CancelTurnTo made before this
            // call has no effect; only a cancel set between this reset and the check below stops
            // the turn.
            _cancelTurnTo = false;
            if (turnToSettings == null)
            {
                throw new ArgumentNullException("Turn to settings.");
            }
            
            _sensor.ThrowSensorErrors();
            
            try
            {
                TurnToState = TurnToState.TurningTo;
                var angleParam = turnToSettings.Parameter as ITurnToParameterAngle;
                // The flag is read only here, before the simulator call, so a cancel that arrives
                // during the turn or the wait is not noticed.
                if (_cancelTurnTo)
                {
                    throw new OperationCanceledException("Operation has been canceled.");
                }
                
                if (angleParam != null)
                {
                    _sensor.Simulator.TurnTo(angleParam.Angles);
                }
                else
                {
                    // Any parameter that is not an angle type ends up here; the finally block
                    // still puts the state back to Ready.
                    throw new ArgumentException($"Unsupported {nameof(ITurnToParameter)}.", "Turn to settings");
                }
                
                // Fixed wait so the turn takes time, as a real servo move would.
                MockSimulatorBase.WaitTimeOut(200);
            }
            finally
            {
                TurnToState = TurnToState.Ready;
            }

        }

        public override void CancelTurnTo()
        {
            _sensor.ThrowSensorErrors(true);
            _cancelTurnTo = true;
        }

        public override IEnumerable<TurnToParameterType> ListSupportedTurnToParameterTypes()
        {
            yield return TurnToParameterType.Angle;
        }

        public override IEnumerable<TurnToFeatureType> ListSupportedTurnToFeatureTypes(
            TurnToParameterType turnToParameterType)
        {
            return Enumerable.Empty<TurnToFeatureType>();
        }

        public override ITurnToParameter CreateTurnToParameter(TurnToParameterType turnToParameterType)
        {
            if (turnToParameterType == TurnToParameterType.Angle)
            {
                return new TurnToParameterAngle(0, Math.PI, Math.PI, 2 * Math.PI);
            }

            throw new ArgumentException("Unsupported turn to parameter.", "turn to parameter type");
        }
    }
}
