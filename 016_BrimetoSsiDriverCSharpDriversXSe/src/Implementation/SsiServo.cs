/*
 * Turns the instrument to given horizontal and vertical angles for the sensor it wraps. Angle
 * parameters are the only supported kind, and no turn-to features are offered. Both TurnTo
 * overloads end in the settings version, which validates the parameter, checks connection and busy
 * state, and calls the instrument's TurnTo. The _cancelRequest flag is shared with CancelTurnTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Servo;
using Brimeto.Ssi.Interfaces.Servo;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class SsiServo : SsiServoBase
    {
        private readonly XSeriesSensorImpl _sensor;
        /// <summary>
        /// Cleared at the start of each TurnTo and read once just before the instrument call. A
        /// cancel therefore counts only if it arrives between those two points; it does not stop a
        /// turn already passed to the instrument.
        /// </summary>
        private bool _cancelRequest;

        public SsiServo(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;            
        }

        public override ITurnToFeature CreateTurnToFeature(TurnToFeatureType turnToFeatureType)
        {
            throw new System.ArgumentException("Turn to feature type is not supported.", "turnToFeatureType");
        }

        public override void TurnTo(ITurnToParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            TurnTo(new TurnToSettings(parameter));
        }

        public override void TurnTo(TurnToSettings turnToSettings)
        {
            _cancelRequest = false;
           
            if (turnToSettings == null)
            {
                throw new ArgumentNullException("turnToSettings");
            }

            // Any parameter that is not an ITurnToParameterAngle, including a null one, is
            // rejected here.
            var parameter = turnToSettings.Parameter as ITurnToParameterAngle;
            if (parameter == null)
            {
                throw new ArgumentException("Unsupported ITurnToParameter.", "turnToSettings");
            }

            _sensor.CheckConnection();
            _sensor.CheckSensorBusy(true);

            try
            {
                if (_cancelRequest)
                {
                    throw new Brimeto.Ssi.OperationCanceledException("Operation has been canceled.");
                }

                TurnToState = TurnToState.InProgress;
                _sensor.Instrument.TurnTo(parameter.Angles.HorizontalAngle, parameter.Angles.VerticalAngle);
            }
            finally
            {
                // Runs on success, cancellation or instrument failure, so the busy flag taken by
                // CheckSensorBusy(true) is released and the state ends Completed.
                TurnToState = TurnToState.Completed;
                _sensor.ReleaseInstrumentBusy();
            }
        }

        public override void CancelTurnTo()
        {
            _sensor.CheckConnection();

            _cancelRequest = true;
        }

        public override System.Collections.Generic.IEnumerable<TurnToParameterType> ListSupportedTurnToParameterTypes()
        {
            yield return TurnToParameterType.Angle;
        }

        public override IEnumerable<TurnToFeatureType> ListSupportedTurnToFeatureTypes(TurnToParameterType turnToParameterType)
        {
            return Enumerable.Empty<TurnToFeatureType>();
        }

        public override ITurnToParameter CreateTurnToParameter(TurnToParameterType turnToParameterType)
        {
            if (turnToParameterType != TurnToParameterType.Angle)
            {
                throw new System.ArgumentException("Unsupported turn to parameter.", "turnToParameterType");
            }
            // Each call returns a new angle parameter built from the same fixed constructor
            // values.
            return new TurnToParameterAngle(0, Math.PI, Math.PI, 2.0 * Math.PI);
        }
    }
}
