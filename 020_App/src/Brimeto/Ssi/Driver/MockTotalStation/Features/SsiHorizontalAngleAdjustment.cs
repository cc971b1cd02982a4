/*
 * Passes horizontal angle offset reads and writes through to the mock sensor's simulator, letting
 * the sensor raise its errors before each call so that a failing call never reaches the simulator.
 */
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation;

namespace Brimeto.Ssi.Driver.MockTotalStation.Features
{
    public class SsiHorizontalAngleAdjustment : SsiHorizontalAngleAdjustmentBase
    {
        private readonly MockSensor _sensor;

        public SsiHorizontalAngleAdjustment(MockSensor sensor)
        {
            _sensor = sensor;
        }

	    public override void SetHorizontalAngleOffset(double horizontalAngleOffset)
		{
			_sensor.ThrowSensorErrors();
			_sensor.Simulator.SetHorizontalAngleAdjustment(horizontalAngleOffset);
		}

		public override double GetHorizontalAngleOffset()
		{
			_sensor.ThrowSensorErrors();
			return _sensor.Simulator.GetHorizontalAngleAdjustment();
		}
    }
}
