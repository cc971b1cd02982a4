/*
 * Forwards positioning observations from the Android sensor into the common positioning feature,
 * and gates them on a streaming state that this class drives. StartPositioning and StopPositioning
 * wrap the sensor calls with Starting then Running and Stopping then Stopped transitions.
 * Observations pass through only while the state is Running. A disconnect reported by the sensor
 * forces the state to Stopped, so later observations are dropped until positioning is started
 * again.
 */
using System;
using System.Collections.Generic;
using Android.Locations;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android;
using Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android.Features;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Logging;
using StreamingState = Brimeto.Ssi.Interfaces.StreamingState;

namespace GnssBridge
{
    class AndroidPositioning : SsiPositioningBase
    {
        private readonly Sensor _sensor;
        public AndroidPositioning(Sensor sensor) :base(sensor)
        {
            _sensor = sensor;
            // These handlers are attached before any start call, so the state checks inside them
            // keep out observations that arrive early.
            _sensor.Positioning.NewPositioningObservations += OnAndroidLocationReceived;
            _sensor.ConnectionStateChanged += OnConnectionStateChanged;
        }

        private void OnConnectionStateChanged(object sender, Brimeto.Ssi.Connection.ConnectionStateChangedEventArgs e)
        {
			// Other connection states leave the streaming state unchanged.
			if(e.ConnectionState == Brimeto.Ssi.Connection.ConnectionState.Disconnected)
				CurrentStreamingState = StreamingState.Stopped;
        }

        private void OnAndroidLocationReceived(object sender, PositioningObservationEventArgs e)
        {
            if (CurrentStreamingState == StreamingState.Running)
                OnNewPositioningObservations(sender, e);
        }

        public override IEnumerable<PositioningParameterType> ListSupportedPositioningParameterTypes()
        {
            yield break;
        }

        public override IPositioningParameter CreatePositioningParameter(PositioningParameterType positioningParameterType)
        {
            // With no advertised types, a type that fails this check throws; a type that passes
            // gets null, because no parameter object is built.
            if (!IsSupported(positioningParameterType))
            {
                throw new ArgumentException("Given positioning parameter type is not supported.", "positioning parameter type");
            }
            return null;
        }

        public override void StartPositioning(PositioningSettings settings)
        {
            // Only a null check is made, and the settings are not passed to the sensor.
            if (settings == null)
            {
                throw new ArgumentNullException("Settings");
            }

			CurrentStreamingState = StreamingState.Starting;
            _sensor.Positioning.StartPositioning();
			// Running is set only after the sensor call returns, so if that call throws, the state
			// stays at Starting.
			CurrentStreamingState = StreamingState.Running;
        }

        public override void StopPositioning()
        {
            CurrentStreamingState = StreamingState.Stopping;
            _sensor.Positioning.StopPositioning();
            CurrentStreamingState = StreamingState.Stopped;
        }
    }
}
