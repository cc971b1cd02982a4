/*
 * Adapts the shared simulator's tilt and electronic bubble data to the bubble interface, starting
 * in the Initialized state. The constructor subscribes to the simulator's tilt and bubble-state
 * events and relays each one to the base class notifications. Starting and stopping the stream
 * moves StreamingState through Starting then Running, or Stopping then Stopped, around the
 * simulator calls.
 */
using Brimeto.Ssi.Driver.MockGnss;
using Brimeto.Ssi.DriverCommon.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.ElectronicBubble;

namespace App.MockGnssDriver
{
  internal class MockElectronicBubble : SsiElectronicBubbleBetaBase
  {
    private readonly MockSensor sensor;

    public MockElectronicBubble(MockSensor sensor)
      : base(SensorCommonState.Initialized)
    {
      this.sensor = sensor;

      sensor.Simulator.NewTiltValues += OnTiltValueChange;
      sensor.Simulator.NewElectronicBubbleState += OnElectronicBubbleStateChange;
    }

    private void OnTiltValueChange(object sender, TiltValuesChangedEventArgs e)
    {
      OnTiltValuesChanged(e.TiltValues);
    }

    private void OnElectronicBubbleStateChange(object sender, ElectronicBubbleStateChangedEventArgs e)
    {
      OnElectronicBubbleStateChanged(e.ElectronicBubbleState);
    }

    public override TiltValues GetTiltValues()
    {
      sensor.ThrowSensorErrors();

      return sensor.Simulator.GetTiltValues();
    }

    public override void StartStreamingTiltValues()
    {
      sensor.ThrowSensorErrors();

      // Starting is set before the simulator call, so an exception thrown there leaves the state
      // at Starting rather than Running.
      StreamingState = StreamingState.Starting;
      sensor.Simulator.StartStreaming();
      StreamingState = StreamingState.Running;
    }

    public override void StopStreamingTiltValues()
    {
      sensor.ThrowSensorErrors();

      StreamingState = StreamingState.Stopping;
      sensor.Simulator.StopStreaming();
      StreamingState = StreamingState.Stopped;
    }

    public override void SetCalibrationAgeLimit(int calibrationAgeLimit)
    {
      // The limit goes straight to the simulator's validity duration in days, without a
      // sensor-error check.
      sensor.Simulator.SetCalibrationValidityDurationDays(calibrationAgeLimit);
    }

    public override CalibrationAgeInformation GetCalibrationAgeInformation()
    {
      sensor.ThrowSensorErrors();

      return new CalibrationAgeInformation(sensor.Simulator.GetCalibrationValidityDurationDays(),
                                                           sensor.Simulator.GetTimeLastCalibration());
    }
  }
}
