/*
 * Mock joystick feature that checks a requested turn, raises any pending sensor error, and then
 * forwards the turn's speeds or preset to the sensor's simulator. Start and stop move TurningState
 * through Starting to Running or through Stopping to Stopped. When the simulator call throws, they
 * put back the state that held before the call and rethrow.
 */
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon.Interfaces.Joystick;
using Brimeto.Ssi.Interfaces.Joystick;

namespace Brimeto.Ssi.Driver.MockBase.Features
{
    public class SsiJoystick : SsiJoystickBase
    {
        #region Construction

        public SsiJoystick(MockSensorBase sensor)
        {
            _sensor = sensor;
        }

        #endregion

        #region SsiJoystickBase implementations

        /// <summary>
        /// Both turn types are reported, in this order, on each enumeration.
        /// </summary>
        public override IEnumerable<JoystickTurnType> ListSupportedTurnTypes()
        {
            yield return JoystickTurnType.PresetDirection;
            yield return JoystickTurnType.VariableDirection;
        }

        public override IJoystickTurn CreateTurn(JoystickTurnType turnType)
        {
            if (!this.IsSupported(turnType)) throw new System.ArgumentException("Unsupported turn type. Use ListSupportedTurnTypes() to get supported types.", "Turn type");
            // Both turns are built with the same argument 1.0; a type that passes the support
            // check but is neither of these two reaches the ArgumentOutOfRangeException below.
            if (turnType == JoystickTurnType.VariableDirection) return new JoystickTurnVariableDirection(1.0);
            if (turnType == JoystickTurnType.PresetDirection) return new JoystickTurnPresetDirection(1.0);
            throw new System.ArgumentOutOfRangeException(turnType.ToString());
        }

        public override void StartJoystick(IJoystickTurn turn)
        {
            if (turn == null) throw new System.ArgumentNullException("turn");
            if (this.IsSupported(turn.Type) == false) throw new System.ArgumentException("Given joystick turn is not supported.", "turn");

            // Sensor errors are raised before TurningState is touched, so such a failure leaves
            // the state as it was.
            _sensor.ThrowSensorErrors();
            try
            {
                TurningState = TurningState.Starting;
                StartTurn(turn);
            }
            catch
            {
                TurningState = TurningState.Stopped;
                throw;
            }
            TurningState = TurningState.Running;
        }

        public override void StopJoystick()
        {
            _sensor.ThrowSensorErrors();
            try
            {
                TurningState = TurningState.Stopping;
                _sensor.Simulator.StopJoystick();
                TurningState = TurningState.Stopped;
            }
            catch
            {
                // A failed stop goes back to Running, the state a stop is expected to start from.
                TurningState = TurningState.Running;
                throw;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// A turn whose Type matches neither case is ignored here, and StartJoystick then still
        /// sets Running.
        /// </summary>
        private void StartTurn(IJoystickTurn turn)
        {
            // Starting Preset vs Variable direction turns
            switch (turn.Type)
            {
                case JoystickTurnType.VariableDirection:
                    {
                        var speedTurn = (IJoystickTurnVariableDirection)turn;

                        _sensor.Simulator.StartJoystick(speedTurn.HorizontalSpeed, speedTurn.VerticalSpeed);
                    }
                    break;
                case JoystickTurnType.PresetDirection:
                    {
                        var presetTurn = (IJoystickTurnPresetDirection)turn;
                        // Speed is scaled by 100 and truncated toward zero, so a speed of 0.257 is
                        // sent as 25.
                        _sensor.Simulator.StartJoystick(presetTurn.Preset, (int)(presetTurn.Speed * 100));
                    }
                    break;
            }
        }
        #endregion

        #region Fields

        private readonly MockSensorBase _sensor;

        #endregion
    }
}
