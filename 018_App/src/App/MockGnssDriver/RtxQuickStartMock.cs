/*
 * Mocks RTX quick-start initialization on top of a simulated sensor. The constructor subscribes to
 * the simulator's positioning events and keeps the most recent coordinate fix. Each operation
 * first raises any pending sensor errors. Initializing and completing are rejected unless the
 * inherited state is the B-available state.
 */
using System;
using Brimeto.Ssi;
using Brimeto.Ssi.Driver.MockGnss;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.RtxQuickStart;

namespace App.MockGnssDriver
{
    internal class RtxQuickStartMock : SsiRtxQuickStartBetaBase
    {
        private readonly MockSensor m_sensor;
        /// <summary>
        /// Starts at 0,0,0 and holds that value until an event carrying coordinates arrives.
        /// </summary>
        private Coordinates m_lastCoordinates;

        public RtxQuickStartMock(MockSensor sensor)
        {
            m_sensor = sensor;

            //If observations are afailable let's store latest coordinates
            m_sensor.Simulator.NewPositioningObservations += (s, e) =>
            {
                var observations = e.GetObservations();
                // Observation sets without a coordinate leave the previous fix in place.
                if (observations.HasObservation<ICoordinateObservation>(ObservationType.Coordinate))
                {
                    m_lastCoordinates = observations
                        .GetObservation<ICoordinateObservation>(ObservationType.Coordinate)
                        .Coordinates;
                }
            };

            m_lastCoordinates = new Coordinates(0, 0, 0);
        }

        public override void InitRtxReferencePosition(Coordinates coordinates)
        {
            if (coordinates == null) throw new ArgumentNullException("Coordinates");

            m_sensor.ThrowSensorErrors();

            // This only validates: the given coordinates are neither stored nor applied, so a call
            // made in the right state returns without effect.
            if (CurrentState != RtxInitializationState.RTX_Init_BRTX_Init_B_Available) throw new NotSupportedModeException("RTX reference position is not initializable");
        }

        public override void CompleteInitialization()
        {
            m_sensor.ThrowSensorErrors();

            if (CurrentState != RtxInitializationState.RTX_Init_BRTX_Init_B_Available) throw new NotSupportedModeException("RTX reference position initialization is not completable.");
        }

        public override void CancelInitRtxReferencePosition()
        {
            // Unlike the other two operations, cancelling has no state check.
            m_sensor.ThrowSensorErrors();
        }
    }
}
