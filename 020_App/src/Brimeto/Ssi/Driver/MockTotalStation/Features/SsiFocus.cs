using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;

namespace Brimeto.Ssi.Driver.MockTotalStation.Features
{
    /// <summary>The mock's servo focus: it remembers the slope distance it was last focused to.</summary>
    public class SsiFocus : SsiServoFocusBase
    {
        private readonly MockSensor _sensor;

        public SsiFocus(MockSensor sensor)
        {
            _sensor = sensor;
        }

        public double FocusDistance { get; private set; }

        public override void SetFocusDistance(double slopeDistance)
        {
            _sensor.ThrowSensorErrors();
            MockSimulatorBase.WaitTimeOut(200);
            FocusDistance = slopeDistance;
        }
    }
}
