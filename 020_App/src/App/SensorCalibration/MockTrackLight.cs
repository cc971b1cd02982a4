/*
 * Simulates a sensor track light whose state lives only in a private field, starting at Rough.
 * Reads and writes both check the sensor for pending errors and wait a simulated delay before
 * returning or storing the state. ListSupportedTrackLightStates lists only Off and Rough, and
 * SetTrackLightState rejects any state the base IsSupported check refuses.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.Driver.MockTotalStation;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace App.SensorCalibration
{
    /// <summary>
    /// first Implementation of TrackLight related functions in MockSensor
    /// </summary>
    internal class MockTrackLight : SsiTrackLightBase
    {
        private readonly MockSensor mSensor;

        /// <summary>
        /// Starts at Rough, one of the two listed states, so a get before any set already returns a
        /// listed value.
        /// </summary>
        private TrackLightState mTrackLight = TrackLightState.Rough;

        public MockTrackLight(MockSensor sensor)
        {
            this.mSensor = sensor;
        }

        /// <summary>
        /// List supported states
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<TrackLightState> ListSupportedTrackLightStates()
        {
            yield return TrackLightState.Off;
            yield return TrackLightState.Rough;
        }

        /// <summary>
        /// Checks which state is configured
        /// </summary>
        /// <returns></returns>
        public override TrackLightState GetTrackLightState()
        {
            mSensor.ThrowSensorErrors();
            MockSimulatorBase.WaitTimeOut(200);
            return mTrackLight;
        }
        
        /// <summary>
        /// Set TrackLight to a state
        /// </summary>
        /// <param name="state"></param>
        public override void SetTrackLightState(TrackLightState state)
        {
            // The support check comes before the sensor error check, so an unsupported state
            // raises ArgumentException even while the sensor reports errors.
            if (!IsSupported(state))
            {
                throw new ArgumentException("Given tracklight state is not supported.", "state");
            }
            mSensor.ThrowSensorErrors();
            //simulate delay
            MockSimulatorBase.WaitTimeOut(500);
            // The field changes only after the error check and the delay both pass, so a thrown
            // sensor error keeps the previous state.
            mTrackLight = state;
        }
    }
}
