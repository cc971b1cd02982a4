/*
 * Holds an in-memory compensator on/off flag for the mock sensor, starting disabled; reading,
 * enabling and disabling each check the sensor's error state first, so an error leaves the flag
 * unchanged.
 */
using Brimeto.Ssi.DriverCommon.Interfaces.Tilt;

namespace Brimeto.Ssi.Driver.MockBase.Features
{
	public class SsiTiltCompensator : SsiTiltCompensatorBase
	{
		private readonly MockSensorBase _sensor;
		private bool _enable;

		public SsiTiltCompensator(MockSensorBase sensor)
		{
			_sensor = sensor;
			_enable = false;
		}

		public override bool IsCompensatorEnabled
		{
			get
			{
				_sensor.ThrowSensorErrors();
				return _enable;
			}
		}

		public override void EnableCompensator()
		{
			_sensor.ThrowSensorErrors();
			_enable = true;
		}

		public override void DisableCompensator()
		{
			_sensor.ThrowSensorErrors();
			_enable = false;
		}
	}
}
