using Brimeto.Ems.Definition;

namespace App.Services.Poco
{
	/// <summary>
	/// Base station setup: its antenna, height, index and site name, type and geographic position.
	/// </summary>
	public class BaseConfig
	{
		/// <summary>
		///     Gets or sets the antenna of base
		/// </summary>
		public Antenna Antenna { get; set; }

		/// <summary>
		///     Gets or sets the real height of base
		/// </summary>
		public double AntennaRealHeight { get; set; }

		/// <summary>
		///     Gets or sets the index of base in joint/datasets
		/// </summary>
		public int BaseIndex { get; set; }

		/// <summary>
		///     Gets or sets the name of site
		/// </summary>
		public string BaseSiteName { get; set; }

		/// <summary>
		///     Gets or sets the type of site
		/// </summary>
		public CoordinateType BaseSiteType { get; set; }

		/// <summary>
		/// Base position; this type adds no unit or range check to these values.
		/// </summary>
		public double Longitude { get; set; }
		public double Latitude { get; set; }
		public double Height { get; set; }
	}
}
