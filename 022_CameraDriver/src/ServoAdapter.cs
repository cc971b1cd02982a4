/*
 * Exposes the instrument's turn-to motion through the servo base class by routing requests to the
 * sensor's instrument. Both TurnTo overloads unwrap a parameter and pass it to DoTurnTo. DoTurnTo
 * brackets the move with the sensor's CommandBegin and CommandEnd, casts the parameter by its Type
 * and calls the matching go-to method on the instrument. TurnToState is shared: DoTurnTo sets it
 * around each command, and UpdateTurnToState lets the sensor side set it from whether the servo is
 * running. Callers build parameters with CreateTurnToParameter, which seeds angle parameters with
 * the instrument's limits; no turn-to features are offered.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Servo;
using Brimeto.Ssi.Interfaces.Servo;

namespace CameraDriver
{
    /// <summary>
    /// SubClass - Servo
    /// This class provides the methods for the Servo capabilities of the instrumentS.
    /// </summary>
    internal class ServoAdapter : SsiServoBase
    {
        #region Members

        /// <summary>
        /// Source of the instrument, the connection check and the command bracketing used by the
        /// turn, cancel and parameter-creation paths.
        /// </summary>
        private readonly CameraSensor _sensor;

        #endregion

        #region Constructors

        /// <summary>
        /// SubClass constructor. Associate the sub class to the main class.
        /// </summary>
        /// <param name="sensor">CameraSensor: associate the servo's methods to the sensor's methods</param>
        public ServoAdapter(CameraSensor sensor)
        {
            _sensor = sensor;
        }

        #endregion

        public override ITurnToFeature CreateTurnToFeature(TurnToFeatureType turnToFeatureType)
        {
            // Throws for every feature type, consistent with ListSupportedTurnToFeatureTypes,
            // which yields nothing.
            throw new ArgumentException("CreateTurnToFeature is not supported.", "turnToFeatureType");
        }

        public override void TurnTo(ITurnToParameter parameter)
        {
            // Rejected here so a null reaches the caller as ArgumentNullException, before
            // DoTurnTo's catch block could route it through the sensor's logging.
            if (parameter == null) throw new ArgumentNullException("parameter");

            DoTurnTo(parameter);
        }

        /// <summary>
        /// Sets TurnToState from the servo's running flag, where false gives Idle and true gives
        /// Running; each comparison writes the property only when the value actually changes.
        /// </summary>
        internal void UpdateTurnToState(bool servoRunning)
        {
            if (!servoRunning) // Servo stopped
            {
                if (TurnToState != TurnToState.Idle)
                    TurnToState = TurnToState.Idle;
            }
            else // Servo successfully running for TurnTo
            {
                if (TurnToState != TurnToState.Running)
                    TurnToState = TurnToState.Running;
            }
        }

        public override void TurnTo(TurnToSettings turnToSettings)
        {
            if (turnToSettings == null)
                throw new ArgumentNullException("turnToSettings");

            // The settings object only wraps the parameter; a null parameter is rejected with
            // ArgumentException rather than passed on.
            ITurnToParameter parameter = turnToSettings.Parameter;
            if (parameter != null)
            {
                DoTurnTo(parameter);
            }
            else
            {
                throw new ArgumentException("Unsupported ITurnToParameter.", "turnToSettings");
            }
        }

        public override void CancelTurnTo()
        {
            _sensor.CheckConnected();
            // Cancels by calling the instrument's MoveTsOff after the connection check, without
            // CommandBegin/CommandEnd and without touching TurnToState here.
            _sensor.Instrument.MoveTsOff();
        }

        #region Private Methods

        private void DoTurnTo(ITurnToParameter parameter)
        {
            // CommandBegin is paired with CommandEnd in the finally block, so the command is
            // closed whether the move returns or throws.
            _sensor.CommandBegin("TurnTo");
            try
            {
                // State is reset to Idle before the move and set to Running in finally;
                // UpdateTurnToState can then change it from the servo's reported running flag.
                TurnToState = TurnToState.Idle;

                // Type selects the interface to cast to; a cast that does not match the object's
                // real interface throws inside the try, just as the unsupported-type
                // ArgumentException does.
                switch (parameter.Type)
                {
                    case TurnToParameterType.TurnToAngle:
                        _sensor.Instrument.GoToAngle(((ITurnToParameterAngle)parameter).Angles);
                        break;

                    case TurnToParameterType.TurnToHorizontalAngle:
                        _sensor.Instrument.GotoHorizontalAngle(((ITurnToParameterHorizontalAngle)parameter).HorizontalAngle);
                        break;

                    case TurnToParameterType.TurnToVerticalAngle:
                        _sensor.Instrument.GoToVerticalAngle(((ITurnToParameterVerticalAngle)parameter).VerticalAngle);
                        break;

                    default:
                        throw new ArgumentException("Unsupported ITurnToParameter.", "parameter");
                }

            }
            catch (Exception ex)
            {
                // Every failure, including the ArgumentException from the default case, is handed
                // to the sensor to log and rethrow.
                _sensor.LogAndThrowException(ILogger.GetMethodName(), ex, "", "");
            }
            finally
            {
                TurnToState = TurnToState.Running;
                _sensor.CommandEnd();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// These three types are exactly the ones DoTurnTo and CreateTurnToParameter handle.
        /// </summary>
        public override IEnumerable<TurnToParameterType> ListSupportedTurnToParameterTypes()
        {
            yield return TurnToParameterType.TurnToAngle;
            yield return TurnToParameterType.TurnToHorizontalAngle;
            yield return TurnToParameterType.TurnToVerticalAngle;
        }

        public override IEnumerable<TurnToFeatureType> ListSupportedTurnToFeatureTypes(TurnToParameterType turnToParameterType)
        {
            yield break;
        }

        public override ITurnToParameter CreateTurnToParameter(TurnToParameterType turnToParameterType)
        {
            switch (turnToParameterType)
            {
                case TurnToParameterType.TurnToAngle:
                    // Angle and vertical-angle parameters receive the instrument's vertical and
                    // horizontal limits; the horizontal-angle parameter is built without them.
                    return new TurnToParameterAngle(_sensor.Instrument.minVertical, _sensor.Instrument.maxVertical, _sensor.Instrument.minHorizontal, _sensor.Instrument.maxHorizontal);

                case TurnToParameterType.TurnToHorizontalAngle:
                    return new TurnToParameterHorizontalAngle();

                case TurnToParameterType.TurnToVerticalAngle:
                    return new TurnToParameterVerticalAngle(_sensor.Instrument.minVertical, _sensor.Instrument.maxVertical, _sensor.Instrument.minHorizontal, _sensor.Instrument.maxHorizontal);

                default:
                    throw new ArgumentException("Unknown parameter type.", "turnToParameterType");
            }
        }
        #endregion
    }
}
