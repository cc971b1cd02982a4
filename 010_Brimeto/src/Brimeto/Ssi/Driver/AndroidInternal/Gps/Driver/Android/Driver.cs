/*
 * Plugs the Android GPS into the sensor driver framework: it supplies the driver's information
 * record and builds a Sensor that wraps a new SensorImplementation.
 */
using Android.Content;
using GnssBridge;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Connection;
using Brimeto.Ssi.DriverCommon.Gnss;
using Brimeto.Ssi.Interfaces.Portable.Gnss;
using Context = Android.Content.Context;

namespace Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android
{
	#region Driver
	[SensorDriver(typeof(GpsDriverInformation))]
	public class Driver : DriverBase
	{
		/// <summary>
		/// Create new driver instance.
		/// </summary>
		/// <param name="license">The license for the driver.</param>
		private Driver(IApplicationLicense license) : base(license)
		{
		}

		protected override IDriverInformation CreateDriverInformation()
		{
			return new GpsDriverInformation();
		}

		protected override ISensor CreateSensorInternal()
		{
			// Each call creates its own SensorImplementation, so two sensors from this method do
			// not share connection state.
			return new Sensor(this, new SensorImplementation());
		}
	}
	#endregion
}
