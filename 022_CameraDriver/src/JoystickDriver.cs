/*
 * Connects the joystick base class to a camera sensor's instrument. It offers preset and value
 * turns, builds the matching turn object for each, and sends start and stop commands through the
 * sensor. Each start or stop is wrapped in the sensor's CommandBegin and CommandEnd, and
 * CommandEnd sits in a finally block so it runs whether or not the command fails. The inherited
 * TurningState moves through Starting/Turning or Stopping/Stopped around each instrument command.
 * UpdateTurningState lets outside code set it from reported joystick activity.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Joystick;
using Brimeto.Ssi.Interfaces.Joystick;

namespace CameraDriver
{
    internal class JoystickDriver : SsiJoystickBase
    {
        /// <summary>
        /// Shared by every method: it supplies the instrument, the command bracketing, the
        /// connection check and the logging.
        /// </summary>
        private readonly CameraSensor sensor;

        public JoystickDriver(CameraSensor sensor)
        {
            this.sensor = sensor;
        }

        public override IEnumerable<JoystickTurnType> ListSupportedTurnTypes()
        {
            yield return JoystickTurnType.ByPreset;
            yield return JoystickTurnType.ByValue;
        }

        public override IJoystickTurn CreateTurn(JoystickTurnType turnType)
        {
            bool supported = this.IsSupported(turnType);
            if (!supported)
            {
                throw new ArgumentException("Unsupported turn type. Use ListAllTurnTypes() to get supported types.", "turnType");
            }
            // ByValue gives a variable-direction turn and ByPreset a preset-direction turn, both
            // built from the instrument's interface name. Any other type that passes IsSupported
            // falls through to the out-of-range throw.
            if (turnType != JoystickTurnType.ByValue)
            {
                if (turnType != JoystickTurnType.ByPreset)
                {
                    throw new ArgumentOutOfRangeException(turnType.ToString());
                }
                return new JoystickTurnPresetDirection(this.sensor.Instrument.InterfaceName);
            }
            else
            {
                return new JoystickTurnVariableDirection(this.sensor.Instrument.InterfaceName);
            }
        }

        public override void StartJoystick(IJoystickTurn turn)
        {
            if (turn == null)
            {
                throw new ArgumentNullException("turn");
            }
            if (!base.IsSupported(turn.Type))
            {
                throw new ArgumentException("Unsupported turn parameter", "turn");
            }
            // CommandBegin runs before the try, so if it throws, CommandEnd is not called.
            this.sensor.CommandBegin("StartJoystick");
            try
            {
                double horizontalSpeed;
                double verticalSpeed;
                // The turn is turned into horizontal and vertical speeds, scaled by the
                // instrument's maximal joystick omega.
                SsiJoystickBase.MapJoystickTurnToDirection(turn, this.sensor.Instrument.GetMaximalJoystickTurnOmega(), out horizontalSpeed, out verticalSpeed);
                // The state stays Starting while command 1001 is being sent, and becomes Turning
                // only after the send returns.
                this.TurningState = TurningState.Starting;
                this.sensor.Instrument.SendCommand_1001_SingleClickWayOfStart(horizontalSpeed, verticalSpeed);
                this.TurningState = TurningState.Turning;
            }
            catch (NotConnectedException ex)
            {
                // On any failure to start, the state goes back to Stopped before the error is
                // logged.
                this.TurningState = TurningState.Stopped;
                this.sensor.LogAndThrowException(ILogger.GetMethodName("StartJoystick"), ex, "", new object[]
                {
                    ""
                });
            }
            catch (Exception exception)
            {
                this.TurningState = TurningState.Stopped;
                this.sensor.LogAndThrowException(ILogger.GetMethodName("StartJoystick"), exception, "", new object[]
                {
                    ""
                });
            }
            finally
            {
                this.sensor.CommandEnd();
            }
        }

        /// <summary>
        /// The state is assigned only when it differs from the target, so a repeated report with
        /// the same activity leaves it untouched.
        /// </summary>
        internal void UpdateTurningState(bool joystickRunning)
        {
            if (joystickRunning)
            {
                if (this.TurningState != TurningState.Turning)
                {
                    this.TurningState = TurningState.Turning;
                }
            }
            else
            {
                if (this.TurningState != TurningState.Stopped)
                {
                    this.TurningState = TurningState.Stopped;
                }
            }
        }

        public override void StopJoystick()
        {
            // This connection check runs outside the try, so a failure here skips both the logging
            // and CommandEnd.
            this.sensor.CheckConnected();
            this.sensor.CommandBegin("StopJoystick");
            try
            {
                // The value is true whenever the state is anything but Stopped. A joystick that is
                // already Stopped gets command 600 (stop horizontal axis motor); a Turning,
                // Starting or Stopping one gets command 1002.
                bool turningState = this.TurningState != TurningState.Stopped;
                this.TurningState = TurningState.Stopping;
                if (!turningState)
                {
                    this.sensor.Instrument.SendCommand_600_StopHorizontalAxisMotor();
                }
                else
                {
                    this.sensor.Instrument.SendCommand_1002_SingleClickWayOfStop();
                }
                this.TurningState = TurningState.Stopped;
            }
            catch (NotConnectedException ex)
            {
                this.TurningState = TurningState.Stopped;
                this.sensor.LogAndThrowException(ILogger.GetMethodName("StopJoystick"), ex, "", new object[]
                {
                    ""
                });
            }
            catch (Exception exception)
            {
                // A non-connection failure leaves the state at Turning, while a lost connection
                // (127) sets it to Stopped.
                this.TurningState = TurningState.Turning;
                this.sensor.LogAndThrowException(ILogger.GetMethodName("StopJoystick"), exception, "", new object[]
                {
                    ""
                });
            }
            finally
            {
                this.sensor.CommandEnd();
            }
        }
    }
}
