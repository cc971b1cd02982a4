using Brimeto.Ssi.Interfaces.Portable.Gnss;

namespace Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android
{
	/// <summary>
	/// The sensor implementation's position and satellite sources, which the sensor's features
	/// listen to.
	/// </summary>
	public partial class Sensor
	{
		internal IPositioningSource Positioning
		{
			get { return mSensorImplementation; }
		}

		internal ISatellitesSource Satellite
		{
			get { return mSensorImplementation; }
		}
	}
}
