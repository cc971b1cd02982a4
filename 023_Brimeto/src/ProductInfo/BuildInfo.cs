namespace ProductInfo
{
	/// <summary>
	/// A static class which stores attribute information
	/// </summary>
	static internal class BuildInfo
	{
		/// <summary>
		/// stores the company name 
		/// </summary>
	    internal const string CompanyName = "Brimeto Inc.";
		/// <summary>
		/// The Assembly product description.
		/// </summary>
		internal const string ProductName = "Brimeto Precision SDK";
		/// <summary>
		/// The Assembly copyright notice.
		/// </summary>
		internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";
		/// <summary>
		/// The Assembly product version.
		/// </summary>
		internal const string ProductVersion = "2020.1.116.21137";

		/// <summary>
		/// The Assembly file version.
		/// </summary>
		internal const string FileVersion = "2020.1.116.21137";
	}
}
