/*
 * Drives the instrument's joystick turning through the sensor object it is given. A turn object is
 * created with the instrument's maximum joystick speed, StartJoystick converts it into horizontal
 * and vertical values and starts motion, and StopJoystick halts the servo. Both start and stop
 * check the connection and busy state first. The private _previousState field is shared by start
 * and stop, and in each finally block it decides whether TurningState ends as InProgress or Idle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Extensions;
using Brimeto.Ssi.DriverCommon.Interfaces.Joystick;
using Brimeto.Ssi.Interfaces.Joystick;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class SsiJoystick : SsiJoystickBase
    {
        private readonly XSeriesSensorImpl _sensor;
        /// <summary>
        /// Last settled turning state. It is set to InProgress only after a successful start and to
        /// Idle only after a successful stop, so a failed call leaves it unchanged and the finally
        /// blocks restore the state from before that call.
        /// </summary>
        private TurningState _previousState;

        public SsiJoystick(XSeriesSensorImpl xSeriesSensorImpl)
        {
            _sensor = xSeriesSensorImpl;

        }

        public override IJoystickTurn CreateTurn(JoystickTurnType turnType)
        {
            switch (turnType)
            {
                case JoystickTurnType.Variable:
                    return new JoystickTurnVariableDirection(_sensor.Instrument.MaximumJoystickSpeed());
                case JoystickTurnType.Preset:
                    return new JoystickTurnPresetDirection(_sensor.Instrument.MaximumJoystickSpeed());
                default:
                    throw new System.ArgumentOutOfRangeException("turnType", turnType, null);
            }
        }

        public override IEnumerable<JoystickTurnType> ListSupportedTurnTypes()
        {
            yield return JoystickTurnType.Preset;
            yield return JoystickTurnType.Variable;
        }

        public override void StartJoystick(IJoystickTurn turn)
        {
            if (turn == null) {
                throw new System.ArgumentNullException();
            }

            _sensor.CheckConnection();
            _sensor.CheckSensorBusy();
            
            double hz;
            double v;
            // Whether the instrument is on face 1 is passed in with the turn, and the mapping
            // fills hz and v, which are then handed to the instrument's StartJoystick.
            MapJoystickTurnToDirection(turn, _sensor.Instrument.IsInstrumentOnFace1(), out hz, out v);

            TurningState = TurningState.Started;
            try
            {
                _sensor.Instrument.StartJoystick(hz, v);
                TurningState = TurningState.InProgress;
                _previousState = TurningState.InProgress;
            }
            catch (Exception e)
            {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), e, "Failed to start joystick.");
            }
            finally
            {
                // Example: a first start that throws leaves _previousState at its earlier value,
                // so the state falls back to Idle unless an earlier start succeeded without a
                // later successful stop.
                TurningState = _previousState == TurningState.InProgress ? TurningState.InProgress : TurningState.Idle;
            }
        }

        public override void StopJoystick()
        {
            _sensor.CheckConnection();
            _sensor.CheckSensorBusy();

            try {
                TurningState = TurningState.Stopping;
                _sensor.Instrument.StopServo();
                _previousState = TurningState.Idle;
            }
            catch (Exception e) {
                _sensor.LogAndThrowException(ILogger.GetMethodName(), e, "Failed to stop joystick.");
            }
            finally
            {
                // A failed stop after a successful start keeps _previousState at InProgress, so
                // the state returns to InProgress rather than Idle.
                TurningState = _previousState == TurningState.InProgress ? TurningState.InProgress : TurningState.Idle;
            }
        }
    }
}
