/*
 * Abstract total-station driver for the Android bridge that adds only sensor creation to
 * ProxyDriver, passing license, library name and dependencies straight to it.
 */
using System.Collections.Generic;

using Brimeto.Ssi.DriverProxy.Common.Android.Bridge;
using Brimeto.Ssi.Interfaces;
using TotalStationTargets;
using ISensor = Brimeto.Ssi.ISensor;

namespace Brimeto.Ssi.DriverProxy.TotalStation.Android.Bridge
{
	public abstract class ProxyTotalStationDriver : ProxyDriver
	{
		#region constructors ------------------------------------------------------------

		protected ProxyTotalStationDriver(IApplicationLicense license, string libraryName, IEnumerable<string> dependencies)
			: base(license, libraryName, dependencies)
		{
		}

		#endregion

		#region protected methods

		protected override ISensor CreateSensorInternal()
		{
			// The id is assigned by the object initializer, which runs after the constructor, so
			// the sensor's constructor cannot see it.
			return new InterfaceProvidingSensor(_driverProxy) { BrimetoId = base.GetBrimetoId() };
		}
		#endregion
	}
}
