using System;

namespace MockScanner
{
	/// <summary>
	/// Provides information about the SSi Mock Scanner assembly and its version.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = false)]
	internal class VersionAttribute : System.Attribute
	{
		/// <summary>
		/// The version.
		/// </summary>
		private System.String _version;

		/// <summary>
		/// Initializes the information about a version of this SSi Mock Scanner-assembly.
		/// </summary>
		/// <param name="version">The version.</param>
		public VersionAttribute(System.String version)
		{
			// A null version is rejected here, so Version is never null once the attribute is
			// constructed.
			if (version == null)
		    {
		        throw new System.ArgumentNullException("version");
		    }

			Version = version;
		}

		/// <summary>
		/// The version of this SSi Mock Scanner-assembly.
		/// </summary>
		public System.String Version
		{
			get { return _version; }
			// The setter is private, so the version is fixed at construction and cannot change
			// afterwards.
			private set { _version = value; }
		}
	}

	/// <summary>
	/// These are constants, so their values are compiled into every place that uses them; changing
	/// one requires rebuilding those users.
	/// </summary>
	internal static class BuildInfo
	{
	    /// <summary>
	    /// The name of the company which developed the SSi Mock scanner driver.
	    /// </summary>
	    internal const System.String Company = "Brimeto Inc.";

	    /// <summary>
	    /// The name of the product for which the SSi Mock Scanner driver assembly is provided.
	    /// </summary>
	    internal const System.String ProductName = "Brimeto Precision SDK";

	    /// <summary>
	    /// Copyright information for the SSi Mock Scanner driver.
	    /// </summary>
	    internal const System.String Copyright = "Copyright (c) 2020, Brimeto Inc.";

	    /// <summary>
	    /// The product version of the SSi Mock Scanner driver.
	    /// </summary>
	    internal const System.String ProductVersion = "2020.1.116.21137";

	    /// <summary>
	    /// The file version of the SSi Mock Scanner driver.
	    /// </summary>
	    internal const System.String FileVersion = "2020.1.116.21137";
	}
}
