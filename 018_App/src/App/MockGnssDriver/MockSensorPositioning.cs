using System;
using System.Collections.Generic;
using Brimeto.Ssi.Driver.MockGnss;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Connection = Brimeto.Ssi.Connection;

namespace App.MockGnssDriver
{
    class MockSensorPositioning : SsiPositioningBase
    {
        private readonly MockSensor _sensor;

        public MockSensorPositioning(MockSensor sensor) : base(sensor)
        {
            _sensor = sensor;
            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
            // on the android the event will be already fired in the connecting state so subscribe asap
            _sensor.Simulator.NewPositioningObservations += OnSimulatorOnNewPositioningObservations;
            _sensor.ConnectionStateChanged += OnConnectionStateChanged;
        }

        /// <summary>
        /// Any state other than Connected leaves CurrentStreamingState unchanged, so a disconnect
        /// does not reset it here.
        /// </summary>
        private void OnConnectionStateChanged(object sender, Connection.ConnectionStateChangedEventArgs e)
        {
            // workaround for android! Presently only SsiGnssEngine is subscribing to streaming state event so nothing to inform here
            // Since we short cut some internal code we need to set CurrentStreamingState so any additional call to CurrentStreamingState does not assert
            if (e.ConnectionState == Connection.ConnectionState.Connected)
                CurrentStreamingState = StreamingState.Ready;
        }
        
        /// <summary>
        /// Simulator updates are forwarded only while CurrentStreamingState is Streaming; in Ready,
        /// Starting or Stopping they are dropped, not queued.
        /// </summary>
        private void OnSimulatorOnNewPositioningObservations(object sender, PositioningObservationEventArgs e)
        {
            // This code is needed to fulfill the contract that we do not send events when we are not in streaming state
            if (CurrentStreamingState != StreamingState.Streaming)
                return;

            OnNewPositioningObservations(sender, e);
        }

        public override IEnumerable<PositioningParameterType> ListSupportedPositioningParameterTypes()
        {
            yield return PositioningParameterType.kPPT_MotionState;

        }

        /// <summary>
        /// Unsupported types throw before the switch; returning null is reached only by a supported
        /// type without a case.
        /// </summary>
        public override IPositioningParameter CreatePositioningParameter(PositioningParameterType positioningParameterType)
        {
            if (IsSupported(positioningParameterType) == false)
            {
                throw new ArgumentException("Given positioning parameter type is not supported.", "positioning parameter type");
            }

            switch (positioningParameterType)
            {
                case PositioningParameterType.kPPT_MotionState:
                    // Motion state always offers only the dynamic option, whatever the simulator
                    // does.
                    return new PositioningParameterMotionState(new [] {MotionState.kMotionStateDynamic});
                
            }

            return null;
        }

        public override void StartPositioning(PositioningSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("Settings");
            }
            
            // Pending sensor errors surface before any state change, so a failed call leaves the
            // streaming state as it was.
            _sensor.ThrowSensorErrors();

            // Starting is set before the simulator call; if Simulator.StartPositioning throws, the
            // state stays Starting and never reaches Streaming.
            CurrentStreamingState = StreamingState.Starting;

            _sensor.Simulator.StartPositioning();

            CurrentStreamingState = StreamingState.Streaming;
        }

        public override void StopPositioning()
        {
            _sensor.ThrowSensorErrors();

            // Once Stopping is set, incoming observations are already dropped before the simulator
            // itself stops.
            CurrentStreamingState = StreamingState.Stopping;

            _sensor.Simulator.StopPositioning();

            // Stopping returns to Ready, the same state set on connect, so positioning can be
            // started again.
            CurrentStreamingState = StreamingState.Ready;

        }
    }
}
