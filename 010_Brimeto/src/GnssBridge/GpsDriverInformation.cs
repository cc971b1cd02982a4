using System;
using Brimeto.Ssi;
using Brimeto.Ssi.DriverCommon;

namespace GnssBridge
{
	/// <summary>
	/// Driver information for the driver.
	/// </summary>
	internal class GpsDriverInformation : IDriverInformation
	{
		/// <summary>Gets the unique identifier of the driver.</summary>
		/// <value>The unique identifier.</value>
		public Guid UniqueId
		{
			// A new Guid is parsed on every read, but it is always the same value, so the driver
			// reports one fixed identity.
			get { return new Guid("B2F617B8-1C82-441D-BC5D-8B82344B66E4"); }
		}

		/// <summary>Gets the name of the display.</summary>
		/// <value>The name of the display.</value>
		public string DisplayName
		{
			get { return "Brimeto Controller GPS"; }
		}

		/// <summary>Gets the driver version.</summary>
		/// <value>The driver version.</value>
		public string Version
		{
			// A fixed string; it is not read from the assembly.
			get { return "2020.1.116.21137"; }
		}

		/// <summary>Gets the copyright message.</summary>
		/// <value>The copyright message.</value>
		public string Copyright
		{
			get { return "Copyright (c) 2020, Brimeto Inc."; }
		}

		/// <summary>Gets the name of the license.</summary>
		/// <value>The name of the license.</value>
		public string LicenseName
		{
			// A fixed name; the license object itself is passed to the Driver constructor.
			get { return "AndroidInternalGPS"; }
		}
	}
}
