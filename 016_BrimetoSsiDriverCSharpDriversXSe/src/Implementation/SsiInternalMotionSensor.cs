using System.Collections.Generic;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data;
using Brimeto.Ssi.DriverCommon.Interfaces.Observation;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.InternalMotionSensor;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.TotalStation.InternalMotionSensor;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    /// <summary>
    /// Forwards motion-sensor position updates as motion observations, dropping repeated values.
    /// </summary>
    internal class SsiInternalMotionSensor : SsiInternalMotionSensorBase
    {
        private readonly XSeriesSensorImpl _sensor;
        private PositionInfo _lastMotionData;

        public SsiInternalMotionSensor(XSeriesSensorImpl sensor)
        {
            _sensor = sensor;
        }

        public override void StartStreaming()
        {
            try
            {
                _sensor.CheckConnection();

                // Only a stopped stream attaches the handler, so repeated starts never subscribe
                // twice.
                if (StreamingState == StreamingState.Stopped)
                {
                    StreamingState = StreamingState.Starting;

                    _sensor.PositionChanged += SensorOnPositionChanged;

                    StreamingState = StreamingState.Started;
                }
            }
            catch
            {
                StreamingState = StreamingState.Stopped;
                throw;
            }
        }

        public override void StopStreaming()
        {
            try
            {
                _sensor.CheckConnection();

                if (StreamingState == StreamingState.Started)
                {
                    StreamingState = StreamingState.Stopping;

                    _sensor.PositionChanged -= SensorOnPositionChanged;
                    // Reset after unsubscribing so the first update of the next stream compares
                    // against an empty value.
                    _lastMotionData = new PositionInfo();

                    StreamingState = StreamingState.Stopped;
                }
            }
            catch
            {
                StreamingState = StreamingState.Started;
                throw;
            }
        }

        private void SensorOnPositionChanged(object sender, PositionInfo positionInfo)
        {
            // An update equal to the previous one is skipped, so unchanged positions raise no
            // event.
            if (Equals(positionInfo, _lastMotionData))
            {
                return;
            }

            OnNewMotionObservations(this, new MotionObservationEventArgs(MapPositionInfoToObservation(positionInfo)));
            // Stored after raising, so a handler that throws leaves the previous value in place.
            _lastMotionData = positionInfo;
        }

        private IObservationContainer MapPositionInfoToObservation(PositionInfo positionInfo)
        {
            return new ObservationContainer(new List<IObservation> {
                new MotionObservation(
                    positionInfo.Orientation,
                    positionInfo.MoveX,
                    positionInfo.MoveY,
                    positionInfo.DeltaAltitude,
                    positionInfo.Confidence)
            });
        }
    }
}
